/*
 * Creeps its object along z at 0.01 units per second and loads the "Lobby" scene 10 seconds after
 * start.
 */
using UnityEngine;
using System.Collections;

public class Intro : MonoBehaviour 
{
	void Update () 
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + Time.deltaTime*0.01f);
	}

	IEnumerator Start ()
	{
		yield return new WaitForSeconds(10);
		Application.LoadLevel("Lobby");
	}
}
