/*
 * Static helpers that skin buttons, sliders and toggles from sprite arrays, finding child images
 * by fixed child names under each control.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSpriteUtil
{
	/// <summary>
	/// Reads four sprites from theOffset: normal, highlighted, pressed, disabled; the normal sprite
	/// is also used as selected.
	/// </summary>
	public static void SetupButtonS(Transform theButton, Sprite[] theSprites, int theOffset = 0)
	{
		theButton.GetComponent<Image>().sprite = theSprites[theOffset];
		SpriteState aState = new SpriteState();
		aState.selectedSprite = theSprites[theOffset];
		aState.highlightedSprite = theSprites[theOffset + 1];
		aState.pressedSprite = theSprites[theOffset + 2];
		aState.disabledSprite = theSprites[theOffset + 3];
		theButton.GetComponent<Button>().spriteState = aState;
	}
	
	public static void SetupSliderT(Transform theSlider, Sprite[] theSprites)
	{
		// Sprites 0, 1 and 2 go to background, fill and handle; each named child path must exist.
		theSlider.Find("Background").GetComponent<Image>().sprite = theSprites[0];
		theSlider.Find("Fill Area").Find("Fill").GetComponent<Image>().sprite = theSprites[1];
		theSlider.Find("Handle Slide Area").Find("Handle").GetComponent<Image>().sprite = theSprites[2];
	}
	
	public static void SetupTogglesT(Transform theGroup, Sprite[] theSprites)
	{
		// Passing true includes inactive toggles too.
		foreach (var aToggle in theGroup.GetComponentsInChildren<Toggle>(true)) {
			SetupToggleT(aToggle.transform, theSprites);
		}
	}
	
	public static void SetupToggleT(Transform theToggle, Sprite[] theSprites)
	{
		Transform aBg = theToggle.Find("Background");
		aBg.GetComponent<Image>().sprite = theSprites[0];
		aBg.Find("Checkmark").GetComponent<Image>().sprite = theSprites[1];
	}
}
