/*
 * Fills in every sprite of the record panel and of the setting panel's audio and window-size
 * windows from the sprite providers, looking up each child by a fixed name or path, and then
 * removes itself. Because this happens in Awake, the images are set before Start methods run on
 * scene objects. It works even while the panels are inactive, since Transform.Find also returns
 * inactive children.
 */
using UnityEngine;
using UnityEngine.UI;
//-----------------------------------------------------------------------------
// SettingSpriteSetup
//-----------------------------------------------------------------------------

/// <summary>
/// 設定画面のスプライト設定
/// </summary>
public class SettingSpriteSetup : MonoBehaviour
{
  void Awake()
  {
    // Each sprite set is fetched once here and shared by all the lookups below.
    var theGameDigit = GameSpriteProvider.GetUiDigitsD();
    var theButtonSprites = DialogSpriteProvider.GetButtons();
    var theLabelSprites = DialogSpriteProvider.GetUiLabel();
    var theFrames = DialogSpriteProvider.GetFrame();
    var theDot = GameSpriteProvider.GetUiDotD();
    var thePlane = DialogSpriteProvider.GetPlane();

    var theRecordPanel = transform.Find("RecordPanel");
    var theSettingPanel = transform.Find("SettingPanel");
    // Both windows are children of SettingPanel, not of this object, so they are reached through
    // it.
    var theAudioWindow = theSettingPanel.Find("AudioWindow");
    var theWinsizeWindow = theSettingPanel.Find("WinSizeWindow");

    //--- 記録パネル

    // 記録パネル背景
    theRecordPanel.GetComponent<Image>().sprite = thePlane;

    // 記録数値表示用設定
    theRecordPanel.Find("RecordDisplay1").GetComponent<NumberDisplay>().
      SetDigitSprites(theGameDigit);
    // All eight record displays get the same digit set. If a display is missing from the
    // hierarchy, Find returns null and the GetComponent call throws.
    theRecordPanel.Find("RecordDisplay2").GetComponent<NumberDisplay>().
      SetDigitSprites(theGameDigit);
    theRecordPanel.Find("RecordDisplay3").GetComponent<NumberDisplay>().
      SetDigitSprites(theGameDigit);
    theRecordPanel.Find("RecordDisplay4").GetComponent<NumberDisplay>().
      SetDigitSprites(theGameDigit);
    theRecordPanel.Find("RecordDisplay5").GetComponent<NumberDisplay>().
      SetDigitSprites(theGameDigit);
    theRecordPanel.Find("RecordDisplay6").GetComponent<NumberDisplay>().
      SetDigitSprites(theGameDigit);
    theRecordPanel.Find("RecordDisplay7").GetComponent<NumberDisplay>().
      SetDigitSprites(theGameDigit);
    theRecordPanel.Find("RecordDisplay8").GetComponent<NumberDisplay>().
      SetDigitSprites(theGameDigit);

    // The slash path reaches the Dot child inside each record display.
    theRecordPanel.Find("RecordDisplay1/Dot").GetComponent<Image>().sprite =
      theDot;
    theRecordPanel.Find("RecordDisplay2/Dot").GetComponent<Image>().sprite =
      theDot;
    theRecordPanel.Find("RecordDisplay3/Dot").GetComponent<Image>().sprite =
      theDot;
    theRecordPanel.Find("RecordDisplay4/Dot").GetComponent<Image>().sprite =
      theDot;
    theRecordPanel.Find("RecordDisplay5/Dot").GetComponent<Image>().sprite =
      theDot;
    theRecordPanel.Find("RecordDisplay6/Dot").GetComponent<Image>().sprite =
      theDot;
    theRecordPanel.Find("RecordDisplay7/Dot").GetComponent<Image>().sprite =
      theDot;
    theRecordPanel.Find("RecordDisplay8/Dot").GetComponent<Image>().sprite =
      theDot;
    theRecordPanel.Find("RecordPrev").GetComponent<Image>().sprite =
      GameSpriteProvider.GetRecordPrev();
    theRecordPanel.Find("RecordFrame").GetComponent<Image>().sprite =
      GameSpriteProvider.GetRecordFrame();
    theRecordPanel.Find("RecordLabel").GetComponent<Image>().sprite =
      GameSpriteProvider.GetRecordLabel();

    // The record panel's close button and both windows' close buttons all use offset 0 of the same
    // button set.
    UiSpriteUtil.SetupButtonS(
      theRecordPanel.Find("CloseButton"),
      theButtonSprites,
      0);

    //--- 設定パネル

    // 設定パネル背景
    theSettingPanel.GetComponent<Image>().sprite = thePlane;

    //--- 音量設定ウィンドウ

    theAudioWindow.GetComponent<Image>().sprite = theFrames[0];
    // Label index 0 goes to the audio window and index 1 to the window-size window, while both
    // windows use the frame theFrames[0].
    theAudioWindow.Find("AudioLabel").GetComponent<Image>().sprite =
      theLabelSprites[0];

    var theSlider = theAudioWindow.Find("AudioSlider");
    UiSpriteUtil.SetupSliderT(theSlider, DialogSpriteProvider.GetSlider());

    UiSpriteUtil.SetupButtonS(
      theAudioWindow.Find("CloseButton"),
      theButtonSprites,
      0);

    //--- 画面サイズ設定ウィンドウ

    theWinsizeWindow.GetComponent<Image>().sprite = theFrames[0];
    theWinsizeWindow.Find("WinSizeLabel").GetComponent<Image>().sprite =
      theLabelSprites[1];

    UiSpriteUtil.SetupButtonS(
      theWinsizeWindow.Find("CloseButton"),
      theButtonSprites,
      0);

    var theToggleSprites = DialogSpriteProvider.GetToggle();
    // The toggle sprites are applied to the window-size window as a whole, not to a named child.
    UiSpriteUtil.SetupTogglesT(theWinsizeWindow, theToggleSprites);

    // Only this component is destroyed, not its GameObject, so the configured hierarchy stays in
    // place.
    Destroy(this);
  }
}
