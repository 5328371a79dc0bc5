/*
 * Keeps a row of window-size toggles in step with the screen state that ScreenManager reports, and
 * turns clicks on them into resize, full-screen, fit and reset requests. The toggle array holds
 * the fixed sizes first, then a full-screen entry, then a hidden last entry that shows an
 * unmatched current size. Awake reads the fixed sizes from the toggle labels. Start then polls
 * ScreenManager every frame and calls SetToggles when its check count rises or the full-screen
 * flag changes. SetOperationAvail gates every user request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenSizeSelectorTg : MonoBehaviour
{
	[SerializeField]
	private int itsFitScale = 1;
	[SerializeField]
	private UnityEngine.UI.Toggle[] itsWindowSizeToggle;
	[SerializeField]
	private UnityEngine.UI.Button itsFitWindowButton;
	[SerializeField]
	private bool isSelfAvail;

	private UiToggleSwitcher[] itsToggleSwitcher;
	private UiButtonSwitcher itsFitButtonSwitcher;
	/// <summary>
	/// Selection state for entries 0 to count-2; a selected entry is kept non-interactable so it
	/// cannot be picked again.
	/// </summary>
	private bool[] itsToggleStatus;

	/// <summary>
	/// Index chosen by the last SetToggles; it stays -1 until then, so ResizeWindow accepts any
	/// index at first.
	/// </summary>
	private int itsCurrentEntry = -1;
	private int itsEntryCount;
	private TextProxy itsUnknownText;
	private Vector2Int[] itsWindowSizeTable;
	/// <summary>
	/// True while the last entry is shown because no fixed size matched the current window size.
	/// </summary>
	private bool isUnknownSize;
	private bool isOperationAvail;
	private bool isFullScreen;

	void Awake()
	{
		char[] delimiterChars = {'×', 'x'};

		itsEntryCount = itsWindowSizeToggle.Length;
		itsToggleSwitcher = new UiToggleSwitcher[itsEntryCount];
		itsToggleStatus = new bool[itsEntryCount];
		for (int anEntry = 0; anEntry < itsEntryCount; ++anEntry) {
			itsToggleSwitcher[anEntry] = itsWindowSizeToggle[anEntry].GetComponent<UiToggleSwitcher>();
			itsToggleStatus[anEntry] = false;
		}
		// With 5 toggles only indices 0 to 2 are parsed, since index 3 is full screen and index 4
		// is the unknown entry; fewer than 2 toggles cannot work here.
		itsWindowSizeTable = new Vector2Int[itsEntryCount - 2];
		for (int anEntry = 0; anEntry < itsEntryCount - 2; ++anEntry) {
			Transform aLabel = itsWindowSizeToggle[anEntry].transform.Find("Label");
			// A label such as "1280×720" or "1280x720" splits into "1280" and "720", giving width
			// 1280 and height 720; a label without a number on each side makes int.Parse throw.
			string[] aList = aLabel.GetComponent<TextProxy>().text.Split(delimiterChars);
			int aWidth = int.Parse(aList[0]);
			int aHeight = int.Parse(aList[1]);
			itsWindowSizeTable[anEntry] = new Vector2Int(aWidth, aHeight);
		}
		Transform aLabelUnknown = itsWindowSizeToggle[itsEntryCount - 1].transform.Find("Label");
		itsUnknownText = aLabelUnknown.GetComponent<TextProxy>();
		// The unknown entry starts hidden, on and not clickable; after this only its visibility
		// and label change.
		itsWindowSizeToggle[itsEntryCount - 1].gameObject.SetActive(false);
		SetStatus(itsEntryCount - 1, true);
		SetInteractable(itsEntryCount - 1, false);
	}

	IEnumerator Start() 
	{
		// Starting at -1 makes the first poll refresh whenever the count is zero or more.
		int theCheckCount = -1;

		ScreenManager.SetFitScale(itsFitScale);
		itsFitButtonSwitcher = itsFitWindowButton?.GetComponent<UiButtonSwitcher>();
		SetOperationAvail(isSelfAvail);

		while (true) {
			int aCount = ScreenManager.RefCheckCount();
			if (theCheckCount < aCount) {
				SetToggles();
				theCheckCount = aCount;
			}
			else if (isFullScreen != ScreenManager.RefFullScreen()) {
				SetToggles();
			}
			yield return null;
		}
	}

	public void SetOperationAvail(bool theValue)
	{
		isOperationAvail = theValue;
		for (int anEntry = 0; anEntry < itsEntryCount - 1; ++anEntry) {
			SetInteractable(anEntry, theValue && !itsToggleStatus[anEntry]);
		}
		// The fit button is usable only while an unmatched size is shown and ScreenManager does
		// not report the fit state.
		bool aState = theValue && isUnknownSize && !ScreenManager.GetFitState();
		if (itsFitButtonSwitcher) {
			itsFitButtonSwitcher.SetInteractable(aState);
		}
		else if (itsFitWindowButton) {
			itsFitWindowButton.interactable = aState;
		}
	}

	private void SetToggles()
	{
		Vector2Int aSize = ScreenManager.GetCurrentSize();

		isFullScreen = ScreenManager.RefFullScreen();
		int anEntry;
		// Full screen takes precedence over any size match; otherwise the unknown entry is the
		// fallback when no fixed size equals the current size.
		if (isFullScreen) {
			anEntry = itsEntryCount - 2;
		}
		else {
			anEntry = itsEntryCount - 1;
			for (int i = 0; i < itsEntryCount - 2; ++i) {
				if (itsWindowSizeTable[i] == aSize) {
					anEntry = i;
					break;
				}
			}
		}
		itsCurrentEntry = anEntry;
		// Stops before the unknown entry, so the on-state set in Awake is never changed.
		for (int i = 0; i < itsEntryCount - 1; ++i) {
			itsToggleStatus[i] = (i == itsCurrentEntry);
			SetStatus(i, itsToggleStatus[i]);
			SetInteractable(i, isOperationAvail && !itsToggleStatus[i]);
		}
		if (itsCurrentEntry == itsEntryCount - 1) {
			if (!isUnknownSize) {
				isUnknownSize = true;
				itsWindowSizeToggle[itsEntryCount - 1].gameObject.SetActive(true);
			}
			// A 1000 by 700 window is shown as "1000×700*".
			itsUnknownText.text = aSize[0].ToString() + "×" + aSize[1].ToString() + "*";
			bool aState = isOperationAvail && !ScreenManager.GetFitState();
			if (itsFitButtonSwitcher) {
				itsFitButtonSwitcher.SetInteractable(aState);
			}
			else if (itsFitWindowButton) {
				itsFitWindowButton.interactable = aState;
			}
		}
		else {
			if (isUnknownSize) {
				isUnknownSize = false;
				itsUnknownText.text = "";
				itsWindowSizeToggle[itsEntryCount - 1].gameObject.SetActive(false);
			}
			if (itsFitButtonSwitcher) {
				itsFitButtonSwitcher.SetInteractable(false);
			}
			else if (itsFitWindowButton) {
				itsFitWindowButton.interactable = false;
			}
		}
	}

	public void ResizeWindow(int theIndex)
	{
		// Acts only on a toggle that has just been switched on and differs from the current
		// selection; SetStatus turns it back off, so the shown selection changes only when
		// SetToggles sees the new screen state. Fixed sizes resize the window, the full-screen
		// entry goes full screen, the unknown entry requests nothing, and in the editor the
		// request is only logged.
		if (isOperationAvail && itsWindowSizeToggle[theIndex].isOn && theIndex != itsCurrentEntry) {
			SetStatus(theIndex, false);
			if (Application.isEditor) {
				print("Resize Window " + itsCurrentEntry.ToString() + " to " + theIndex.ToString());
			}
			else {
				if (theIndex < itsEntryCount - 2) {
					ScreenManager.ResizeWindow(itsWindowSizeTable[theIndex]);
				}
				else if (theIndex == itsEntryCount - 2) {
					ScreenManager.FullScreenWindow();
				}
			}
		}
	}
	public void FitWindow()
	{
		if (isOperationAvail) {
			if (Application.isEditor) {
				print("FitWindow");
			}
			else {
				ScreenManager.FitWindow();
			}
		}
	}

	public void ResetWindow()
	{
		if (isOperationAvail) {
			if (Application.isEditor) {
				print("ResetWindow");
			}
			else {
				ScreenManager.ResetWindow();
			}
		}
	}

	/// <summary>
	/// Goes through UiToggleSwitcher when the toggle has one, so its cursor value follows the
	/// interactable state.
	/// </summary>
	private void SetInteractable(int theIndex, bool theValue)
	{
		if (itsToggleSwitcher[theIndex]) {
			itsToggleSwitcher[theIndex].SetInteractable(theValue);
		}
		else {
			itsWindowSizeToggle[theIndex].interactable =  theValue;
		}
	}

	private void SetStatus(int theIndex, bool theValue)
	{
		if (itsToggleSwitcher[theIndex]) {
			itsToggleSwitcher[theIndex].SetIsOn(theValue);
		}
		else {
			// Sets the value without raising the toggle's change event, so its listeners do not
			// run for this update.
			itsWindowSizeToggle[theIndex].SetIsOnWithoutNotify(theValue);
		}
	}
}
