/*
 * Compares the canvases of a painted object against the reference texture reftx, trying eight
 * flipped or transposed orientations, and turns the sibling Activate component on or off with an
 * accept or deny sound. Each scan runs as a coroutine that waits one frame per reference pixel.
 * Starting a new scan or clearing the painting first stops any scan still running, so only the
 * newest result ever calls Switch.
 */
using UnityEngine;
using System.Collections;

public class PaintingScan : MonoBehaviour
{
	private bool switched;
	public AudioClip soundAccepted;
	
	public AudioClip soundDenied;

    public Texture2D reftx;

	
	void Awake() {
		// Puts the reference texture on the child object named Image.
		transform.Find("Image").renderer.material.mainTexture = reftx;
	}
	

	void NoPainting() {
		StopAllCoroutines();
		switched = false;
		this.GetComponent<Activate>().Switch(false);
	}


	void NewPainting(PaintableObject obj) {
		StopAllCoroutines();
		StartCoroutine(FindMatch(obj.canvases));
	}
	

	void Switch(bool switched) {
		// The accept sound plays only on a false-to-true change, so a repeated match stays silent.
		if(switched && !this.switched) {
			audio.clip = this.soundAccepted;
			audio.Play();
		}

		this.switched = switched;
		this.GetComponent<Activate>().Switch(switched);
	}


	IEnumerator FindMatch(CanvasPlane[] list) {
		foreach(CanvasPlane canvas in list) {
			Texture2D tex = canvas.tex;

			int texW = tex.width;
			int texH = tex.height;
			int refW = reftx.width;
			int refH = reftx.height;

			// Each reference pixel maps to a block of canvas pixels: a 64-wide canvas and an
			// 8-wide reference give 8 canvas columns per reference column, with any remainder
			// truncated.
			int scanAreaX = (int)((float)texW / refW);
			int scanAreaY = (int)((float)texH / refH);

			// Orientations 0 to 3 are unchanged, flipped horizontally, flipped vertically and
			// flipped both ways; 4 to 7 swap x and y, then apply the same flips.
			for(int rotation=0; rotation<8; rotation++) {
				bool notMatching = false;


				for(int srcy=0; srcy<reftx.height && !notMatching; srcy++) {
					for(int srcx=0; srcx<reftx.width && !notMatching; srcx++) {
						// Yielding per pixel means a 16x16 reference takes at least 256 frames for
						// each orientation tried.
						yield return new WaitForEndOfFrame();

						Color findcol = Color.clear;

						switch(rotation) {
							case 0:
								findcol = reftx.GetPixel(srcx,srcy);
								break;
							case 1:
								findcol = reftx.GetPixel(refW - srcx - 1,srcy);
								break;
							case 2:
								findcol = reftx.GetPixel(srcx, refH - srcy - 1);
								break;
							case 3:
								findcol = reftx.GetPixel(refW - srcx - 1,refH - srcy - 1);
								break;
							case 4:
								findcol = reftx.GetPixel(srcy,srcx);
								break;
							case 5:
								findcol = reftx.GetPixel(refH - srcy - 1,srcx);
								break;
							case 6:
								findcol = reftx.GetPixel(srcy,refW - srcx - 1);
								break;
							case 7:
								findcol = reftx.GetPixel(refH - srcy - 1,refW - srcx - 1);
								break;
						}

						bool found = false;
						for(int y=0; y<scanAreaY; y++) {
							for(int x=0; x<scanAreaX; x++) {
								Color texcol = tex.GetPixel(Mathf.Clamp(scanAreaX * srcx + x, 0, texW), Mathf.Clamp(scanAreaY * srcy + y, 0, texH));
								// A reference pixel counts as present if any pixel in its block is
								// within 0.3 on every RGB channel; alpha is ignored.
								float difference = Mathf.Max(Mathf.Abs(findcol.r - texcol.r), Mathf.Abs(findcol.g - texcol.g), Mathf.Abs(findcol.b - texcol.b));
								
								if(difference <= 0.3f) {
									found = true;
									break;
								}
							}
							if(found) break;
						}
						
						if(!found) notMatching = true;
					}
				}
				// we got a match!
				if(!notMatching) {
					this.Switch(true);
					yield break;	
				}
			}
		}
		// All tests failed
		audio.clip = this.soundDenied;
		audio.Play();
		this.Switch(false);
	}
}
