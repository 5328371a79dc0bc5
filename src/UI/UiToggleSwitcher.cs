/*
 * Wraps a Toggle so other code can set its interactable and on states, and passes the matching on
 * or off cursor value to a MouseClickReceiver. Each setter runs Setup when it is needed, so these
 * calls may come before Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiToggleSwitcher : MonoBehaviour
{
	[SerializeField]
	private int itsOnCursor;
	[SerializeField]
	private int itsOffCursor;

	private Toggle itsToggle;
	private MouseClickReceiver itsMouseClickReceiver;

	void Awake()
	{
		if (!itsToggle) {
			Setup();
			if (itsMouseClickReceiver) {
				itsMouseClickReceiver.SetTargetType(itsToggle.interactable ? itsOnCursor : itsOffCursor);
			}
		}
	}

	public void SetInteractable(bool theValue)
	{
		if (!itsToggle) {
			Setup();
		}
		itsToggle.interactable = theValue;
		if (itsMouseClickReceiver) {
			itsMouseClickReceiver.SetTargetType(theValue ? itsOnCursor : itsOffCursor);
		}
	}

	public void SetIsOn(bool theValue)
	{
		if (!itsToggle) {
			Setup();
		}
		// Changes the value without raising the toggle's change event.
		itsToggle.SetIsOnWithoutNotify(theValue);
	}

	public bool RefIsOn()
	{
		return itsToggle.isOn;
	}

	public void Setup()
	{
		itsToggle = GetComponent<Toggle>();
		itsMouseClickReceiver = transform.GetComponent<MouseClickReceiver>();
		// Falls back to the receiver on the child object named Background.
		if (!itsMouseClickReceiver) {
			itsMouseClickReceiver = transform.Find("Background").GetComponent<MouseClickReceiver>();
		}
	}
}
