/*
 * Renders an integer as a row of images, each shown filled or empty by its index.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiImageBar2 : MonoBehaviour
{
	public Image[] itsUnitImages;

	private int itsValue;
	private Sprite[] itsSprite;

	void OnEnable()
	{
		// Refresh waits until SetSprite has supplied the sprite pair.
		if (itsSprite != null) {
			RefreshDisplay();
		}
	}

	public void SetValue(int theValue)
	{
		if (theValue != itsValue) {
			itsValue = theValue;
			RefreshDisplay();
		}
	}

	private void RefreshDisplay()
	{
		for (int i = 0; i < itsUnitImages.Length; ++i) {
			// Index i gets sprite 1 when i < value; value 3 over five images gives 1,1,1,0,0.
			itsUnitImages[i].sprite = itsSprite[itsValue <= i ? 0 : 1];
		}
	}

	public void SetSprite(Sprite[] theSprite)
	{
		itsSprite = theSprite;
		RefreshDisplay();
	}
}
