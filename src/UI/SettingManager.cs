/*
 * Opens and closes a record panel and a setting panel, where the setting panel shows either an
 * audio sub-window or a window-size sub-window. Start must run first, because the Open and Close
 * methods use the sub-window references it looks up.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
//-----------------------------------------------------------------------------
// SettingManager
//-----------------------------------------------------------------------------

/// <summary>
/// 設定画面の表示切替
/// </summary>
public class SettingManager : MonoBehaviour
{
  // 設定画面のパネル
  [SerializeField]
  private GameObject itsSettingPanel;
  // 記録画面のパネル
  [SerializeField]
  private GameObject itsRecordPanel;

  // 音量設定サブ画面のオブジェクト
  private GameObject itsAudioWindow;
  // 画面サイズ設定サブ画面のオブジェクト
  private GameObject itsWinSizeWindow;

  //--- private methods ------------------------

  /// <summary>
  /// サブ画面オブジェクトの参照値を取得
  /// </summary>
  void Start()
  {
    // サブ画面オブジェクトはパネルの子なので、
    // パネルオブジェクトからたどる。
    var theTransform = itsSettingPanel.transform;
    // Transform.Find without a slash searches only direct children and also returns inactive ones,
    // so these windows are found even while the panel is hidden.
    itsAudioWindow = theTransform.Find("AudioWindow").gameObject;
    itsWinSizeWindow = theTransform.Find("WinSizeWindow").gameObject;
  }

  //--- public methods -------------------------

  /// <summary>
  /// 記録画面のオープン
  /// </summary>
  public void OpenRecord()
  {
    itsRecordPanel.SetActive(true);
  }

  /// <summary>
  /// 設定画面のオープン・音量設定サブ画面の起動
  /// </summary>
  public void OpenAudio()
  {
    // The sub-window is switched on before its panel, so it is already active when the panel
    // appears.
    itsAudioWindow.SetActive(true);
    itsSettingPanel.SetActive(true);
  }

  /// <summary>
  /// 設定画面のオープン・画面サイズ設定サブ画面の起動
  /// </summary>
  public void OpenWinSize()
  {
    itsWinSizeWindow.SetActive(true);
    itsSettingPanel.SetActive(true);
  }

  /// <summary>
  /// 記録画面のクローズ
  /// </summary>
  public void CloseRecord()
  {
    itsRecordPanel.SetActive(false);
  }

  /// <summary>
  /// 音量設定サブ画面のクローズ・設定画面のクローズ
  /// </summary>
  public void CloseAudio()
  {
    // Each close hides only its own sub-window and leaves the other sub-window's state as it was.
    itsSettingPanel.SetActive(false);
    itsAudioWindow.SetActive(false);
  }

  /// <summary>
  /// 画面サイズ設定サブ画面のクローズ・設定画面のクローズ
  /// </summary>
  public void CloseWinSize()
  {
    itsSettingPanel.SetActive(false);
    itsWinSizeWindow.SetActive(false);
  }
}
