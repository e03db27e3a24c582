// Stand-in for the NGUI UI library: the button message sender, the tab sprite names and the text
// input field.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	// On click: functionName with this button's object to target (or to this object); nothing when
	// functionName is empty or this component is disabled.
	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName))
			return;
		GameObject receiver = null != target ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIButtonSprite : MonoBehaviour
{
	public string normalSprite;
	public string pressedSprite;
}

public class UIInput : MonoBehaviour
{
	public enum KeyboardType
	{
		Default,
		EmailAddress,
		NumberPad,
	}

	public UILabel label;
	public KeyboardType keyboardType;

	string text = string.Empty;

	// The typed text; setting it shows it on the label.
	public string value
	{
		get { return text; }
		set
		{
			text = value ?? string.Empty;
			if (null != label)
				label.text = text;
		}
	}
}
