/*
 * Shows a help panel whose page image is picked by a tab button. The four page sprites are cut
 * from one texture the first time OpenHelp runs. PageMove records the chosen page even before
 * then, so the right page appears once the sprites exist.
 */
using UnityEngine;
using UnityEngine.UI;
//-----------------------------------------------------------------------------
// HelpManager
//-----------------------------------------------------------------------------

/// <summary>
/// ヘルプ画面の表示を切り替える。
/// </summary>
public class HelpManager : MonoBehaviour
{
  // パネルのオブジェクト
  [SerializeField]
  private GameObject itsPanel;
  // 表示中のヘルプイメージ
  [SerializeField]
  private Image itsContent;
  // ヘルプイメージのαデータ
  [SerializeField]
  private Texture2D itsAlphaTexture;

  // ヘルプイメージのスプライト
  private Sprite[] itsHelpContents;

  // 表示中のページ
  private int itsCurrentPage;

  //--- private methods ------------------------

  /// <summary>
  /// ページ切り替え用ボタンイベントの登録
  /// </summary>
  private void Start()
  {
    // Hands PageMove to the UiTabButton on the same object, so tab presses arrive here as page
    // indexes.
    GetComponent<UiTabButton>().SetDelegate(PageMove);
  }

  /// <summary>
  /// ページ切り替え
  /// </summary>
  /// <param name="thePage">ページ</param>
  private void PageMove(int thePage)
  {
    // Stored even while no sprites exist, so MakeSprites can later show this page.
    itsCurrentPage = thePage;
    if (null != itsHelpContents)
    {
      // thePage must lie in 0..3, the size of the array built in MakeSprites.
      itsContent.sprite = itsHelpContents[thePage];
    }
  }

  //--- public methods -------------------------

  /// <summary>
  /// ヘルプ画面のオープン
  /// </summary>
  public void OpenHelp()
  {
    if (null == itsHelpContents)
    {
      // Runs once only; later opens reuse the cached sprites.
      MakeSprites();
    }
    itsPanel.SetActive(true);
  }

  /// <summary>
  /// 作成済みテクスチャを 512×512 の領域ごとに切り分けて
  /// 480×430 の領域からスプライトを作る。
  /// </summary>
  private void MakeSprites()
  {
    Texture2D theWholeTexture;
    Vector2 thePivot = new Vector2(0.5F, 0.5F);
    float thePixelsPerUnit = 100F;
    SpriteMeshType theMeshType = SpriteMeshType.FullRect;

    itsHelpContents = new Sprite[4];
    // The one texture built from itsAlphaTexture is shared by all four sprites.
    theWholeTexture = AlphaTextureUtil.MakeWhiteTexture(itsAlphaTexture);
    for (int i = 0; i < 2; i++)
    {
      for (int j = 0; j < 2; j++)
      {
        int theIndex = j * 2 + i;
        // Sprite rects are measured from the texture's bottom-left corner, so j = 0 takes the
        // upper row. For example, i = 1, j = 0 gives index 1 and rect (528, 578, 480, 430), while
        // i = 0, j = 1 gives index 2 at (16, 66).
        Rect theRect = new Rect(i * 512 + 16, 578 - j * 512, 480, 430);
        itsHelpContents[theIndex] =
          Sprite.Create(
            theWholeTexture,
            theRect,
            thePivot,
            thePixelsPerUnit,
            0,
            theMeshType);
      }
    }
    itsContent.sprite = itsHelpContents[itsCurrentPage];
  }

  /// <summary>
  /// ヘルプ画面のクローズ
  /// </summary>
  public void CloseHelp()
  {
    itsPanel.SetActive(false);
  }
}
