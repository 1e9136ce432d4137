/*
 * While noise is set, each frame moves the main texture to a random offset at 0.4 scale, showing a
 * jumping crop. Otherwise it shows the full texture unshifted.
 */
using System;
using UnityEngine;

public class Noise : MonoBehaviour 
{
	public bool noise = false;

	void Update()
	{
		if(noise)
		{
			renderer.material.mainTextureOffset = new Vector2(UnityEngine.Random.Range(0f,1f), UnityEngine.Random.Range(0f,1f));
			renderer.material.mainTextureScale = new Vector2(0.4f, 0.4f);
		}
		else
		{
			renderer.material.mainTextureOffset = new Vector2(0f,0f);
			renderer.material.mainTextureScale = new Vector2(1f,1f);
		}
	}
}
