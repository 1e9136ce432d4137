/*
 * Loads nextLevelName when an object with a Player component enters its trigger, and turns its
 * "Glow" child to a random y angle each frame.
 */
using UnityEngine;

public class NextLevel : MonoBehaviour 
{
	Transform glow;
	public string nextLevelName;

	void Awake () 
	{
		glow = transform.Find("Glow");
	}

	void Update () 
	{
		glow.localEulerAngles = new Vector3(270, Random.Range(0f, 360f), 0f);
	}

	void OnTriggerEnter (Collider c)
	{
		if(c.gameObject.GetComponent<Player>() != null) 
		{
			Application.LoadLevel(nextLevelName);
		}
	}
}
