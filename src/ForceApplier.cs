/*
 * Spins its rigidbody about the y axis at force radians per second, overwriting it every frame. A
 * Switch message reverses the direction while it is on.
 */
using UnityEngine;

public class ForceApplier : MonoBehaviour 
{
	bool switched;
	public float force = 1;

	void Switch(SwitchData sd)
	{
		switched = sd.switched;
	}

	void Update()
	{
		rigidbody.angularVelocity = new Vector3(0f, force * (switched ? -1 : 1), 0f);
	}
}
