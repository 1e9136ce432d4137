/*
 * Slides the object between offPos and onPos with eased motion, and plays its sound whenever the
 * switch state changes.
 */
using UnityEngine;

public class SlidePlatform : MonoBehaviour
{
	public float animSpeed = 1f;

	public Vector3 offPos;
	public Vector3 onPos;

	float pos {
		set {
			// SmoothStep eases both ends, so lerp 0.5 gives the midpoint.
			transform.position = Vector3.Lerp(offPos, onPos, Mathf.SmoothStep(0,1,value));
		}
	}
	
	float lerp = 0;
	
	bool switched = false;



	void Update() {
		if(switched && lerp < 1) {
			// With animSpeed 1, a full slide takes one second.
			lerp += Time.deltaTime * animSpeed;
			lerp = Mathf.Clamp01(lerp);
			pos = lerp;
		}
		
		if(!switched && lerp > 0) {
			lerp -= Time.deltaTime * animSpeed;
			lerp = Mathf.Clamp01(lerp);
			pos = lerp;
		}
	}



	void Switch(SwitchData sd) {
		if(switched != sd.switched)	audio.Play();
		switched = sd.switched;
	}
}
