/*
 * Sets a Button's interactable state and passes the matching on or off cursor value to a
 * MouseClickReceiver on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiButtonSwitcher : MonoBehaviour
{
	[SerializeField]
	private int itsOnCursor;
	[SerializeField]
	private int itsOffCursor;

	private Button itsButton;
	private MouseClickReceiver itsMouseClickReceiver;

	void Awake()
	{
		// Skipped when SetInteractable has already run before Awake, because that call runs Setup
		// itself.
		if (!itsButton) {
			Setup();
			if (itsMouseClickReceiver) {
				itsMouseClickReceiver.SetTargetType(itsButton.interactable ? itsOnCursor : itsOffCursor);
			}
		}
	}

	public void SetInteractable(bool theValue)
	{
		if (!itsButton) {
			Setup();
		}
		itsButton.interactable = theValue;
		if (itsMouseClickReceiver) {
			itsMouseClickReceiver.SetTargetType(theValue ? itsOnCursor : itsOffCursor);
		}
	}

	public void Setup()
	{
		itsButton = GetComponent<Button>();
		itsMouseClickReceiver = GetComponent<MouseClickReceiver>();
	}
}
