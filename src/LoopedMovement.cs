/*
 * Moves and rotates its object at constant per-axis speeds. Position is kept in its own fields and
 * wraps between each axis's min and max. Rotation accumulates without limit. FetchTransform
 * reloads the stored values from the transform; without it, the next Update would snap an object
 * moved from outside back to the stored position.
 */
using UnityEngine;

public class LoopedMovement : MonoBehaviour 
{
	public float xSpeed;
	public float ySpeed;
	public float zSpeed;
	public float rotxSpeed;
	public float rotySpeed;
	public float rotzSpeed;
	public int minX;
	public int maxX;
	public int minY;
	public int maxY;
	public int minZ;
	public int maxZ;
	float x,y,z;
	float rotx, roty, rotz;

	void Awake()
	{
		FetchTransform();
	}

	public void FetchTransform()
	{
		x = transform.position.x;
		y = transform.position.y;
		z = transform.position.z;
		rotx = transform.eulerAngles.x;
		roty = transform.eulerAngles.y;
		rotz = transform.eulerAngles.z;
	}

	void Update()
	{
		x += xSpeed * Time.deltaTime;
		y += ySpeed * Time.deltaTime;
		z += zSpeed * Time.deltaTime;

		rotx += rotxSpeed * Time.deltaTime;
		roty += rotySpeed * Time.deltaTime;
		rotz += rotzSpeed * Time.deltaTime;

		// Wrapping jumps to the opposite bound and drops any overshoot. For example, with bounds
		// -5 and 5, an x of 5.1 becomes -5.
		if(maxX - minX != 0)
		{
			if(x > maxX)
				x = minX;
			if(x < minX)
				x = maxX;
		}
		else
		{
			// With equal bounds, the axis copies the current transform, so its speed has no
			// effect.
			x = transform.position.x;
		}

		if(maxY - minY != 0)
		{
			if(y > maxY)
				y = minY;
			if(y < minY)
				y = maxY;
		}
		else
		{
			y = transform.position.y;
		}
		
		if(maxZ - minZ != 0)
		{
			if(z > maxZ)
				z = minZ;
			if(z < minZ)
				z = maxZ;
		}
		else
		{
			z = transform.position.z;
		}

		transform.position = new Vector3(x,y,z);
		transform.eulerAngles = new Vector3(rotx, roty, rotz);
	}
}
