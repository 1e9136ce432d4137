/*
 * Holds a read-only on/off state and colour, passed in "Switch" messages from switches to
 * receivers.
 */
using UnityEngine;

public class SwitchData
{
	public bool switched { get; private set; }
	public Color color { get; private set; }

	public SwitchData(bool switched, Color color)
	{
		this.switched = switched;
		this.color = color;
	}
}
