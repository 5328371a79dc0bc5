/*
 * Backs the text property with the Text component on this GameObject, fetched on first read or
 * write, then cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextProxyStd : TextProxy
{
	private Text itsTextComponent;

	protected override string GetText()
	{
		if (itsTextComponent is null) {
			itsTextComponent = GetComponent<Text>();
		}
		return itsTextComponent.text;
	}

	protected override void SetText(string theValue)
	{
		if (itsTextComponent is null) {
			itsTextComponent = GetComponent<Text>();
		}
		itsTextComponent.text = theValue;
	}
}
