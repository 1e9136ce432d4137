using UnityEngine;

public class Activate : MonoBehaviour 
{
	// Receivers are invoked by switch
	public GameObject[] receivers;

	// Colors are packaged and sent together with the switch signal
	public Color offColor, onColor;

	/// <summary>
	/// Every receiver must have a Switch(SwitchData) method, since that send requires a receiver.
	/// </summary>
	public void Switch(bool switched)
	{
		// Invoke the receivers
		foreach(GameObject r in receivers)
		{
			r.SendMessage("Switch", new SwitchData(switched, switched?onColor:offColor));
		}
		// Invoke anything available
		gameObject.SendMessage("Switch", new SwitchData(switched, switched ? onColor : offColor), SendMessageOptions.DontRequireReceiver);
	}

	// Method which doesn't hurt anything to have (used on attached receivers)
	public void Switch(SwitchData sd){}
}
