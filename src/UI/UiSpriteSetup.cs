/*
 * Assigns sprites to the game screen's try-count bar, timer digits and dot, six buttons and two
 * marks by looking up named children, then removes itself. Running in Awake puts the sprites in
 * place before Start methods run.
 */
using UnityEngine;
using UnityEngine.UI;
//-----------------------------------------------------------------------------
// UiSpriteSetup
//-----------------------------------------------------------------------------

/// <summary>
/// ゲーム画面のスプライト設定
/// </summary>
public class UiSpriteSetup : MonoBehaviour
{
  void Awake()
  {
    var theGameDigit = GameSpriteProvider.GetUiDigitsN();
    var theGameButton = GameSpriteProvider.GetUiButtons();

    var theTransform = transform;

    // The timer transform is kept in a variable because both its digit display and its Dot child
    // are set through it.
    var theTimerDisplay = theTransform.Find("TimerDisplay");

    theTransform.Find("TryCountDisplay").GetComponent<UiImageBar2>()
      .SetSprite(
        GameSpriteProvider.GetTryCount());

    theTimerDisplay.GetComponent<NumberDisplay>().
      SetDigitSprites(theGameDigit);
    theTimerDisplay.Find("Dot").GetComponent<Image>().sprite =
      GameSpriteProvider.GetUiDotN();

    // ボタンのスプライト設定
    UiSpriteUtil.SetupButtonS(
      theTransform.Find("StartButton"),
      theGameButton,
      0);
    // Each button takes a different offset into the same button sprite set; the start button uses
    // 0.
    UiSpriteUtil.SetupButtonS(
      theTransform.Find("QuitButton"),
      theGameButton,
      0x14);
    UiSpriteUtil.SetupButtonS(
      theTransform.Find("HelpButton"),
      theGameButton,
      0x10);
    UiSpriteUtil.SetupButtonS(
      theTransform.Find("RecordButton"),
      theGameButton,
      4);
    UiSpriteUtil.SetupButtonS(
      theTransform.Find("AudioButton"),
      theGameButton,
      0x0c);
    UiSpriteUtil.SetupButtonS(
      theTransform.Find("WinSizeButton"),
      theGameButton,
      0x08);

    theTransform.Find("TimeOutDisp").GetComponent<Image>().sprite =
      GameSpriteProvider.GetTimeOut();
    theTransform.Find("RecordUpMark").GetComponent<Image>().sprite =
      GameSpriteProvider.GetRecordUp();

    // Only this component is destroyed, so the configured children stay in place.
    Destroy(this);
  }
}
