using UnityEngine;

/// <summary>
/// On-screen button: a tap sends methodName to target while the button is enabled. Its label is
/// the first TextMesh in its children.
/// </summary>
public class GameUIButton : MonoBehaviour {

	public GameObject target;
	public string methodName;
	public bool isEnabled = true;

	private Color enabledColor = Color.white;
	private Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	void OnMouseDown () {
		if (isEnabled)
			target.SendMessage(methodName);
	}

	/// <summary>
	/// A disabled button ignores taps and is greyed out.
	/// </summary>
	public void SetEnabled (bool enable) {
		isEnabled = enable;
		if (renderer)
			renderer.material.color = enable ? enabledColor : disabledColor;
	}

	public void ChangeText (string text) {
		GetComponentInChildren<TextMesh>().text = text;
	}

	public void EnableWithText (string text) {
		SetEnabled(true);
		ChangeText(text);
	}
}
