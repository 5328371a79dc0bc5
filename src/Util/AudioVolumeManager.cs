using UnityEngine;

/// <summary>
/// AudioListener.volume を対数スケールのポジションで操作する。
/// ポジションはプレファレンスに保存できる。
/// </summary>
//-----------------------------------------------------------------------

public class AudioVolumeManager : MonoBehaviour
{
  //--- inspector items

  /// <summary>
  /// セーブするプレファレンスのキー（セーブしない場合は空にする）
  /// </summary>
  [SerializeField]
  private string itsPrefsKey;
  /// <summary>
  /// ボリュームスライダーの既定値/初期値
  /// </summary>
  [SerializeField]
  private int itsDefaultPosition;

  /// <summary>
  /// ボリューム値
  /// </summary>
  private int itsCurrentPosition;

  //--- methods

  /// <summary>
  /// プレファレンスから初期値を読み込んで音量を設定する。
  /// </summary>
  private void Awake()
  {
    if (0 < itsPrefsKey.Length)
    {
      itsCurrentPosition =
        Mathf.Clamp(PlayerPrefs.GetInt(itsPrefsKey, itsDefaultPosition),
          0, 1000);
    }
    else
    {
      itsCurrentPosition = Mathf.Clamp(itsDefaultPosition, 0, 1000);
    }
    // 一度はセットしておく
    SetAudioVolume(itsCurrentPosition);
  }

  /// <summary>
  /// ボリューム設定
  /// UI操作中はプレファレンスには影響しないように
  /// </summary>
  /// <param name="thePosition">スライダ移動量</param>
  public void SetVolumePosition(int thePosition)
  {
    itsCurrentPosition = Mathf.Clamp(thePosition, 0, 1000);
    SetAudioVolume(itsCurrentPosition);
  }

  /// <summary>
  /// 線形の音量値を対数ポジションに変換して返す。
  /// </summary>
  /// <param name="theLinearPosition">ボリューム設定値</param>
  /// <returns>ボリュームポジション</returns>
  public int LinearToPosition(float theLinearPosition)
  {
    float aResult = Mathf.Log(theLinearPosition * 100f + 1f, 101f);
    return Mathf.RoundToInt(aResult * 1000f);
  }

  /// <summary>
  /// 現在のボリュームポジションを返す。UIのセット時に参照する。
  /// </summary>
  /// <returns>ボリュームポジション</returns>
  public int RefVolumePosition()
  {
    return itsCurrentPosition;
  }

  /// <summary>
  /// プレファレンスに値を保存
  /// </summary>
  public void SavePrefs()
  {
    if (0 < itsPrefsKey.Length)
    {
      PlayerPrefs.SetInt(itsPrefsKey, itsCurrentPosition);
    }
  }

  /// <summary>
  /// スライダー位置から対数スケールの音量設定式に従って音量を設定する。
  /// </summary>
  /// <param name="thePosition">スライダ位置</param>
  private void SetAudioVolume(int thePosition)
  {
    AudioListener.volume =
      Mathf.Clamp01((Mathf.Pow(101f, thePosition * 0.001f) - 1f) / 100f);
  }
}
