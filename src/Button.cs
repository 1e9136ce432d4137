/*
 * Works as a pressure button: any collider staying in its trigger presses it, and the button
 * releases once trigger-stay messages stop for 0.07 seconds. Each state goes to the Activate
 * component, and the SwitchData colour that Activate sends back tints the presser and the base.
 */
using UnityEngine;

public class Button : MonoBehaviour 
{
	public AudioSource onSound, offSound;

	bool switched;
	float reset;

	void Awake()
	{
		// Set variables first
		Switch(false);
	}
	
	void FixedUpdate()
	{
		// Wait for the stay message, then close as soon as the message pauses
		reset -= Time.deltaTime;
		// OnTriggerStay refills reset on every physics step, so reset only drops below zero after
		// contact has ended.
		if(reset < 0 && switched)
			Switch(false);
	}

	void Switch(bool switched)
	{
		// The off sound plays only on a real on-to-off change, so the Switch(false) call in Awake
		// stays silent.
		if(!switched && this.switched)
			offSound.Play();

		transform.GetComponent<Activate>().Switch(switched);
		this.switched = switched;
		reset = 0.07f;
		transform.Find("ButtonPresser").localPosition = new Vector3(0, switched ? -0.02f : 0.25f, 0);
	}

	void Switch(SwitchData sd)
	{
		transform.Find("ButtonPresser").renderer.material.color = sd.color;
		transform.Find("ButtonBase").renderer.material.color = sd.color;
	}

	void OnTriggerStay(Collider c)
	{
		reset = 0.07f;
		if(!switched) 
		{
			onSound.Play();
			Switch(true);
		}
	}

}
