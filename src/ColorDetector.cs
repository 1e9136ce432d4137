/*
 * Casts a ray forward against canvases on layer 9. It switches its Activate component on when the
 * hit pixel is within 0.3 of detectColor on every channel. It also stretches a beam to the hit
 * point and pulses the beam's tint. After any change of state, all of this pauses for one second.
 */
using UnityEngine;

public class ColorDetector : MonoBehaviour 
{
	public bool applyMaterialColor = true;
	public Color detectColor;
	Transform beam, indicator;
	float beamProgress;
	float elapsedFromChange;
	bool switched;

	void Awake () 
	{
		beam = transform.Find("Beam");
		indicator = transform.Find("Indicator");

		// Starting at infinity makes the first Update check at once.
		elapsedFromChange = Mathf.Infinity;
	}

	void Update ()
	{
		elapsedFromChange += Time.deltaTime;
		if(elapsedFromChange >= 1f)
		{
			bool sw = false;
			RaycastHit rh;
			// The ray starts ahead of the detector by 0.6 times the indicator's x scale.
			float rayOffset = indicator.localScale.x * 0.6f;
			if(Physics.Raycast(transform.position + transform.forward * rayOffset, transform.forward, out rh, Mathf.Infinity, 1 << 9))
			{

				float d = Vector3.Distance(transform.position, rh.point);
				beam.localScale = new Vector3(Random.Range(0.1f, 0.2f), d / 2, Random.Range(0.1f, 0.2f));
				beam.localPosition = new Vector3(0, 0, d / 2);
				CanvasPlane cp = rh.collider.GetComponent<CanvasPlane>();
				if(cp != null)
				{
					Color c = cp.GetColor(rh.point);
					// Example: with detectColor (1,0,0) and a pixel of (0.8,0.1,0.2), the largest
					// difference is 0.2, which is at most 0.3, so the detector switches on.
					if(Mathf.Max(Mathf.Abs(detectColor.r - c.r), Mathf.Abs(detectColor.g - c.g), Mathf.Abs(detectColor.b - c.b)) <= 0.3f)
					{
						sw = true;
					}
				}
			}
			// Activate gets the state on every checked frame, not only when it changes.
			GetComponent<Activate>().Switch(sw);

			if(switched != sw)
			{
				elapsedFromChange = 0;
			}
			switched = sw;

			if(sw) {
				audio.pitch = 1.1f;
			}else{
				audio.pitch = 0.75f;
			}

			beamProgress += Time.deltaTime * (sw ? 2 : 1);
			// b runs from 0.1 to 0.3. |sin| repeats every 0.5 of beamProgress, so the beam pulses
			// every 0.25 s when on and every 0.5 s when off.
			float b = 0.1f + Mathf.Abs(Mathf.Sin(beamProgress*Mathf.PI*2)*0.2f);
			if(applyMaterialColor)
				beam.renderer.material.SetColor("_TintColor", new Color(detectColor.r*b, detectColor.g*b, detectColor.b*b));
		}
	}
}
