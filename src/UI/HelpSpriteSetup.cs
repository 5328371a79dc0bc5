/*
 * Dresses the help dialog when the object wakes: sprites from DialogSpriteProvider go onto the
 * HelpPanel child's background, page line, four page buttons, close button and four page labels,
 * and then the component removes itself.
 */
using UnityEngine;
using UnityEngine.UI;
//-----------------------------------------------------------------------------
// HelpSpriteSetup
//-----------------------------------------------------------------------------

/// <summary>
/// ヘルプ画面のスプライト設定
/// </summary>
public class HelpSpriteSetup : MonoBehaviour
{
  void Awake()
  {
    var theButtonSprites = DialogSpriteProvider.GetButtons();
    var theTabLabels = DialogSpriteProvider.GetTabLabel();
    var theTabLine = DialogSpriteProvider.GetTabLine();

    // Every later lookup goes through this child, so a missing HelpPanel, or a missing named child
    // under it, stops Awake with a null reference exception.
    var theHelpPanel = transform.Find("HelpPanel");

    theHelpPanel.GetComponent<Image>().sprite =
      DialogSpriteProvider.GetPlane();

    theHelpPanel.Find("PageLine").GetComponent<Image>().sprite = theTabLine;

    UiSpriteUtil.SetupButtonS(
      theHelpPanel.Find("PageButton1"),
      theButtonSprites,
      4);
    UiSpriteUtil.SetupButtonS(
      theHelpPanel.Find("PageButton2"),
      theButtonSprites,
      4);
    UiSpriteUtil.SetupButtonS(
      theHelpPanel.Find("PageButton3"),
      theButtonSprites,
      4);
    UiSpriteUtil.SetupButtonS(
      theHelpPanel.Find("PageButton4"),
      theButtonSprites,
      4);

    UiSpriteUtil.SetupButtonS(
      theHelpPanel.Find("CloseButton"),
      theButtonSprites,
      0);

    theHelpPanel.Find("PageLabel1").GetComponent<Image>().sprite =
      theTabLabels[0];
    theHelpPanel.Find("PageLabel2").GetComponent<Image>().sprite =
      theTabLabels[1];
    theHelpPanel.Find("PageLabel3").GetComponent<Image>().sprite =
      theTabLabels[2];
    theHelpPanel.Find("PageLabel4").GetComponent<Image>().sprite =
      theTabLabels[3];

    // Only this component is destroyed, not the GameObject, so the assigned sprites stay on the
    // panel.
    Destroy(this);
  }
}
