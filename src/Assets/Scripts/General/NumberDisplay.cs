/*
 * Shows an integer with one Image per digit slot, taking sprites from a table where indices 0 to 9
 * are digits, 10 is a bar that also serves as the minus sign, and 11 is blank. Slot 0 is the ones
 * place. Digits are first built into itsDigitIndex and then copied onto the images by
 * TransferSprites. A phase (number, blank or bar) records what should be shown, so a value set
 * before Awake is drawn when Awake runs. An optional dependent object is shown or hidden along
 * with the display. Blink alternates blank and number for a given count of cycles using a
 * coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NumberDisplay : MonoBehaviour
{
	//12文字分の画像を設定しておくためのスプライト配列
	[SerializeField]
	private Sprite[] itsDigitSprites = new Sprite[12];
	[SerializeField]
	private Image[] itsDigitImages;
	[SerializeField]
	private GameObject itsDependentObject = null;
	[SerializeField]
	private bool itsLeftMode = false;

	[SerializeField]
	private int itsDisplayZero = 1;

	private int itsValue = 0;
	private int itsDigitLength;
	private int itsBlinkCount = 0;
	/// <summary>
	/// Holds 10 entries, so itsDigitImages may have at most 10 slots.
	/// </summary>
	private int[] itsDigitIndex = new int[10];

	//////////////////////////////////////////////////
	
	private bool itsActiveFlag = false;

	//表示フェーズ
	private enumNumberDisplayPhase itsPhase = enumNumberDisplayPhase.INIT;

	////////////////////
	
	private Coroutine itsBlinkSequence = null;

	/////////////////////////////////////////////
	//MonoBehaviour

	private void Awake()
	{
		itsDigitLength = itsDigitImages.Length;

		//////////////////////////////////////////////////

		itsActiveFlag = true;

		// Before Awake, itsActiveFlag is false, so SetValue, ResetValue and CancelValue only
		// record the phase and value; here the recorded phase is drawn, and a display that was
		// never set starts blank.
		if(itsPhase == enumNumberDisplayPhase.INIT)
		{
			ResetValue();
			return;
		}

		switch(itsPhase)
		{
		case enumNumberDisplayPhase.NUMBER:
			SetSprites();
			break;
		case enumNumberDisplayPhase.BLANK:
			FillSprites(11);
			break;
		case enumNumberDisplayPhase.BAR:
			FillSprites(10);
			break;
		}
		TransferSprites();
		if(itsDependentObject){ itsDependentObject.SetActive(true); }
	}

	//点滅中に無効化されたときは、点滅を止めて数字表示に戻す
	private void OnDisable()
	{
		// Restores the number so a display disabled mid-blink does not stay blank when re-enabled.
		if(0 < itsBlinkCount)
		{
			StopCoroutine(itsBlinkSequence);
			SetSprites();
			TransferSprites();
			itsBlinkCount = 0;
		}
	}

	/////////////////////////////////////////////
	
	public void SetValue(int theValue)
	{
		if(0 < itsBlinkCount)
		{
			itsBlinkCount = 0;
			StopCoroutine(itsBlinkSequence);
		}

		// Skips redrawing when the same value is already shown as a number.
		if(theValue != itsValue || itsPhase != enumNumberDisplayPhase.NUMBER)
		{
			itsValue = theValue;
			if(itsActiveFlag)
			{
				SetSprites();
				TransferSprites();
				if(itsDependentObject){ itsDependentObject.SetActive(true); }
			}
			itsPhase = enumNumberDisplayPhase.NUMBER;
		}
	}

	public void ResetValue()
	{
		if(0 < itsBlinkCount)
		{
			itsBlinkCount = 0;
			StopCoroutine(itsBlinkSequence);
		}

		if(itsPhase != enumNumberDisplayPhase.BLANK)
		{
			itsValue = 0;

			if(itsActiveFlag)
			{
				FillSprites(11);
				TransferSprites();
			}
			// The dependent object is hidden even before Awake, unlike the drawing above it.
			if(itsDependentObject){ itsDependentObject.SetActive(false); }
			itsPhase = enumNumberDisplayPhase.BLANK;
		}
	}

	/// <summary>
	/// theLength is the number of bar slots counted from slot 0; the remaining slots are blank, and
	/// the default of 99 fills every slot.
	/// </summary>
	public void CancelValue(int theLength=99)
	{
		if(0 < itsBlinkCount)
		{
			itsBlinkCount = 0;
			StopCoroutine(itsBlinkSequence);
		}

		if(itsPhase != enumNumberDisplayPhase.BAR)
		{
			itsValue = 0;

			if(itsActiveFlag)
			{
				//非表示用バーを表示させる
				FillSprites(10, theLength);
				TransferSprites();
				if(itsDependentObject){ itsDependentObject.SetActive(true); }
			}
			itsPhase = enumNumberDisplayPhase.BAR;
		}
	}

	//

	//スプライトを設定するパート
	//valueの値に応じて、規定数分のスプライトを充てていく
	private void SetSprites()
	{
		//表示桁数固定タイプと、空白部分詰めタイプのスプライト設定に分ける
		if(itsLeftMode)
		{
			SetSpritesL();
		}else
		{
			SetSpritesR();
		}
	}

	//表示桁数固定タイプ
	private void SetSpritesR()
	{
		// Example with 3 slots, itsDisplayZero 1 and value -7: slot 0 gets 7, slot 1 is past the
		// digits so it gets the minus bar 10, and slot 2 gets blank 11. Value 5 with
		// itsDisplayZero 2 gives 5, 0, blank. Digits beyond the slot count are dropped, and a
		// negative value that fills every slot shows no minus.
		int theCurrent = Mathf.Abs(itsValue);
		int i;
		bool isBlankFlag = false;
		bool isMinusFlag = (itsValue < 0);
		for(i = 0; i < itsDigitLength; i++)
		{
			//10の位以上にゼロが充てられてしまうので、ゼロサプレス
			if(theCurrent == 0 && itsDisplayZero <= i){ isBlankFlag = true; }
			if(isBlankFlag)
			{
				if(isMinusFlag)
				{
					itsDigitIndex[i] = 10;
					isMinusFlag = false;
				}else{
					itsDigitIndex[i] = 11;
				}
			}else{
				itsDigitIndex[i] = theCurrent % 10;
			}
			theCurrent = theCurrent / 10;
		}
	}

	//空白部分詰めタイプ
	private void SetSpritesL()
	{
		//桁詰めにマイナス記号が割り込んでいる可能性があるので、キャパ+1の配列を用意
		int[] theIndex = new int[itsDigitLength + 1];

		//桁詰めスプライト数の初期値はキャパ
		int theSpriteLength = itsDigitLength;
		// Example with 4 slots and value -25: theIndex becomes 5, 2, then minus 10, giving a
		// length of 3 and a blank count of 1, so the slots hold 11, 5, 2, 10 and the number is
		// pushed toward the high-index end.
		int theBlankLength = 0;

		//ローカルコピーを作成して分解する
		int theValue = Mathf.Abs(itsValue);
		int i;
		for(i = 0; i < itsDigitLength; i++)
		{
			theIndex[i] = theValue % 10;
			theValue = theValue / 10;

			//ちゃんと入ったときは、桁数の初期値を短縮
			if(theValue == 0)
			{
				theSpriteLength = i + 1;
				break;
			}
		}

		//マイナス割り込み対策と桁数更新
		if(itsValue < 0)
		{
			// theIndex has one extra element so this write fits even when the digits fill every
			// slot; the clamp below then leaves no blanks, and the minus is not copied.
			theIndex[theSpriteLength] = 10;
			theSpriteLength++;
		}

		//空白の桁数がマイナスにならないように
		theBlankLength = Mathf.Max(itsDigitLength - theSpriteLength, 0);

		for(i = 0; i < theBlankLength; i++)
		{
			itsDigitIndex[i] = 11;
		}
		for(i = theBlankLength; i < itsDigitLength; i++)
		{
			itsDigitIndex[i] = theIndex[i - theBlankLength];
		}
	}

	//全桁を同じスプライトで埋める（theLengthより後ろの桁は空白）
	private void FillSprites(int theValue, int theLength=99)
	{
		for(int i = 0; i < itsDigitLength; i++)
		{
			itsDigitIndex[i] = (i < theLength)? theValue : 11;
		}
	}

	//作りこんだスプライトを実際に表示に反映
	private void TransferSprites()
	{
		for(int i = 0; i < itsDigitLength; i++)
		{
			// Each index picks from itsDigitSprites, so that array needs at least 12 sprites,
			// including any array passed to SetDigitSprites.
			itsDigitImages[i].sprite = itsDigitSprites[itsDigitIndex[i]];
		}
	}

	/////////////////////////////////////////////

	public void Blink(int theBlinkCount)
	{
		// While a blink is running, only the remaining count is replaced and the same coroutine
		// continues; a new coroutine starts only when none is running.
		if(0 < itsBlinkCount)
		{
			itsBlinkCount = theBlinkCount;
		}else{
			itsBlinkCount = theBlinkCount;
			if(0 < itsBlinkCount){ itsBlinkSequence = StartCoroutine(BlinkSequence()); }
		}
	}

	private IEnumerator BlinkSequence()
	{
		while(0 < itsBlinkCount)
		{
			// Each cycle shows the number for 0.3 s and then blank for 0.2 s, so Blink(3) lasts
			// about 1.5 s and ends on the number.
			yield return new WaitForSeconds(0.3f);
			//スプライトを通常表示から数字無し表示に切り替える
			FillSprites(11, 99);
			TransferSprites();
			yield return new WaitForSeconds(0.2f);
			SetSprites();
			TransferSprites();
			itsBlinkCount--;
		}
	}

	public void SetColor(Color theColor)
	{
		foreach(Image theImage in itsDigitImages)
		{
			theImage.color = theColor;
		}
	}

	//数字のスプライトを差し替える
	public void SetDigitSprites(Sprite[] theSprites)
	{
		itsDigitSprites = theSprites;
		// Redraws only when the object is active in the hierarchy.
		if(gameObject.activeInHierarchy){ TransferSprites(); }
	}

	private enum enumNumberDisplayPhase
	{
		INIT = 0,
		NUMBER = 1,
		BLANK = 2,
		BAR = 3,
	}
}
