/*
 * Routes a text property to overridable hooks; the base returns an empty string and ignores
 * writes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextProxy : MonoBehaviour
{
	protected virtual string GetText()
	{
		return "";
	}

	protected virtual void SetText(string theValue)
	{
	}

	public string text
	{
		get {
			return GetText();
		}
		set {
			SetText(value);
		}
	}
}
