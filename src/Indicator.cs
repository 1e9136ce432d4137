using System.Collections;
using UnityEngine;

/// <summary>
/// This forwards a switch signal to its receivers after a delay set separately for on and off.
/// </summary>
public class Indicator : MonoBehaviour 
{
	// Function:
	// When switched with signal, tell the connected receivers 
	// to perform their duties for how long the signal lingers.
	public GameObject[] receivers;
	public float delayOn, delayOff;

	void Switch(SwitchData sd)
	{
		// A new signal cancels any pending one, so only the latest reaches the receivers.
		StopAllCoroutines();
		StartCoroutine(PerformSwitch(sd));
	}

	IEnumerator PerformSwitch(SwitchData sd)
	{
		if(sd.switched)
		{
			// With a zero delay, the signal is sent at once and no sound plays.
			if(delayOn != 0)
			{
				yield return new WaitForSeconds(delayOn);
				audio.Play();
			}
		}
		else
		{
			if(delayOff != 0)
			{
				yield return new WaitForSeconds(delayOff);
				audio.Play();
			}
		}
		
		foreach(GameObject g in receivers)
		{
			g.SendMessage("Switch", sd);
		}
		renderer.material.color = sd.color;
	}
}
