/*
 * Sends SetColor with onColor or offColor, depending on the switch state.
 */
using UnityEngine;

public class SwitchColor : MonoBehaviour
{
	public Color offColor;
	public Color onColor;

	void Switch(SwitchData sd) {
		SendMessage("SetColor", sd.switched ? onColor : offColor);
	}
}
