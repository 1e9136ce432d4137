/*
 * Bobs its object 0.5 units above and below its start, one cycle every π seconds of real time, and
 * colours its "Inner" child with color.
 */
using UnityEngine;

public class PaintItem : MonoBehaviour 
{
	public Color color;
	Vector3 pos;
	
	void Awake()
	{
		pos = transform.position;
		transform.Find("Inner").renderer.material.color = color;
	}

	void Update()
	{
		transform.position = pos + Vector3.up * Mathf.Sin(Time.realtimeSinceStartup * 2) * 0.5f;
	}
}
