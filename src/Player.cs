/*
 * Handles the player's per-frame input: a double press to exit, picking up and rotating
 * collectibles, cycling through collected paint colors, and aiming the paint generator. Paints are
 * gathered by trigger contact with PaintItem objects, and the selected color is pushed to the
 * gun's Color renderer and Generator.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour
{
	public AudioSource collectPaint;
	
	public GameObject paint_prefab;
	public GameObject paintGun;

	public Generate paintGenerator;
	public CanvasPlane screenPaint;


	GameObject pickedObject;
	float exitTimeout;
	int paintIndex = 0;
	List<Color> paints;


	void Awake() {
		paints = new List<Color>();
		// Starting at infinity means the first exit press never counts as a double press.
		exitTimeout = float.PositiveInfinity;
	}


	public void Update() {
		exitTimeout += Time.deltaTime;
		if(Input.GetButtonDown("ExitButton")) {
			// A second press within 0.5 seconds loads Lobby; a slower press only restarts the
			// timer.
			if(exitTimeout < 0.5f) {
				Application.LoadLevel("Lobby");
			} else {
				exitTimeout = 0;
			}
		}


		if(Input.GetButtonDown("Fire2")) {
			if(pickedObject == null) {
				// Takes the first Collectible hit, makes it weightless and parents it 2.5 units
				// ahead and 0.2 up.
				foreach(RaycastHit hit in Physics.SphereCastAll(transform.position, 1.5f, transform.forward, 2f)) {
					if(hit.transform.tag == "Collectible") {
						pickedObject = hit.transform.gameObject;
						pickedObject.rigidbody.useGravity = false;
						pickedObject.rigidbody.Sleep();
						pickedObject.rigidbody.isKinematic = false;
						pickedObject.transform.position = transform.position + transform.forward * 2.5f + transform.up * 0.2f;
						pickedObject.transform.parent = transform;
						pickedObject.GetComponent<PaintableObject>().isHeld = true;
						break;
					}
				}
			} else {
				pickedObject.GetComponent<PaintableObject>().isHeld = false;
				pickedObject.transform.parent = null;
				pickedObject.rigidbody.useGravity = true;
				pickedObject = null;
			}
		}

		if(pickedObject != null) {
			pickedObject.transform.RotateAroundLocal(Vector3.up, -Input.GetAxis("ManipulateX") * Time.deltaTime * 4f);
			pickedObject.transform.RotateAroundLocal(Vector3.right, Input.GetAxis("ManipulateY") * Time.deltaTime * 4f);

			// Drops the object if it drifts more than 0.5 units from the hold point, such as when
			// it is pushed away by a collision.
			if(Vector3.Distance(transform.position + transform.forward * 2.5f + transform.up * 0.2f, pickedObject.transform.position) > 0.5f) {
				pickedObject.GetComponent<PaintableObject>().isHeld = false;
				pickedObject.transform.parent = null;
				pickedObject.rigidbody.useGravity = true;
				pickedObject = null;
			}			
		}






		if(paints.Count != 0) {	
			if(Input.GetButtonDown("SwitchLeft")) {
				paintIndex--;
			}
			if(Input.GetButtonDown("SwitchRight")) {
				paintIndex++;
			}
			// Wraps both ways: with 3 paints, index -1 becomes 2 and index 3 becomes 0 through the
			// modulo.
			if(paintIndex < 0) {
				paintIndex = paints.Count - 1;
			}
			paintIndex %= paints.Count;

			SwitchColor(paintIndex);
		}


		// Writes eight white pixels at random positions on screenPaint every frame.
		for(int i=0; i<8; i++) {
			screenPaint.tex.SetPixel(Random.Range(0, screenPaint.texW), Random.Range(0, screenPaint.texH), Color.white);
		}
		screenPaint.ChangedTex();

		paintGenerator.externIntensity = Input.GetAxis("PaintStrength");
		
		RaycastHit screenHit;

		// The mask 1 << 9 limits the ray to layer 9; the Target child follows the hit point.
		if(Physics.Raycast(paintGenerator.transform.position, paintGenerator.transform.forward, out screenHit, Mathf.Infinity, 1 << 9)) {
			transform.Find("Target").position = screenHit.point;
		}
	}
	

	void OnTriggerEnter(Collider c) {
		if(c.GetComponent<PaintItem>() != null) {
			paints.Add(c.GetComponent<PaintItem>().color);
			paintGun.SetActive(true);
			// Only the first paint is selected automatically; later pickups keep the current
			// index.
			if(paints.Count == 1) {
				SwitchColor(0);
			}
			collectPaint.Play();
			GameObject.Destroy(c.gameObject);
		}
	}


	void SwitchColor(int index) {
		Color col = paints[index];

		paintGun.transform.Find("Color").renderer.material.color = col;
		paintGun.transform.Find("Generator").GetComponent<Generate>().paintColor = col;
	}
}
