/*
 * Shows the title sprite and the application version for one second, then removes both the version
 * text and this GameObject.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
//-----------------------------------------------------------------------------
// TitleAction
//-----------------------------------------------------------------------------

/// <summary>
/// タイトル画面の処理
/// </summary>
public class TitleAction : MonoBehaviour
{
  // バージョン番号の表示用
  [SerializeField]
  private Text itsVersionDisplay;

  //--- private methods ------------------------

  /// <summary>
  /// 表示のセットアップとスタートのコルーチンコール
  /// </summary>
  void Start()
  {
    GetComponent<SpriteRenderer>().sprite =
      GameSpriteProvider.GetTitle();

    // The text reads "v" followed by the build's Application.version string.
    itsVersionDisplay.text = "v" + Application.version;

    StartCoroutine(TitleSequence());
  }

  /// <summary>
  /// タイトル表示
  /// 待って終了
  /// </summary>
  private IEnumerator TitleSequence()
  {
    // 表示したまま待つ
    yield return new WaitForSeconds(1.0F);

    // オブジェクトを消去
    Destroy(itsVersionDisplay.gameObject);
    // The version text has already been destroyed through its own reference before this object is
    // removed.
    Destroy(this.gameObject);
  }
}
