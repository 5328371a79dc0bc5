/*
 * Keeps one tab selected: its button is non-interactable, and a delegate receives the index on
 * each change.
 */
using UnityEngine;

public class UiTabButton : MonoBehaviour
{
	[SerializeField]
	private UiButtonSwitcher[] itsTabButton;
	[SerializeField]
	private int itsInitTab;
	private int itsCurrentTab;
	private int itsTabCount;
	private System.Action<int> itsSelectSignal;

	void Awake()
	{
		itsTabCount = itsTabButton.Length;
		itsCurrentTab = itsInitTab;
	}

	void Start()
	{
		for (int i = 0; i < itsTabCount; ++i) {
			itsTabButton[i].SetInteractable(i != itsCurrentTab);
		}
	}

	public void TabClick(int theTab)
	{
		if (theTab != itsCurrentTab) {
			itsTabButton[itsCurrentTab].SetInteractable(true);
			itsTabButton[theTab].SetInteractable(false);
			itsCurrentTab = theTab;
			// SetDelegate must be called before any click that changes tab, or Invoke throws on
			// the null delegate.
			itsSelectSignal.Invoke(itsCurrentTab);
		}
	}

	public void SetDelegate(System.Action<int> theSelectSignal)
	{
		itsSelectSignal = theSelectSignal;
		// Fires at once so the new listener learns the current tab.
		itsSelectSignal.Invoke(itsCurrentTab);
	}
}
