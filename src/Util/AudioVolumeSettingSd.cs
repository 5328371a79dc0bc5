/*
 * Links a volume slider to AudioVolumeManager. A slider change sets a target position, and while a
 * test sound loops through LoopAudio, a coroutine moves the applied volume toward that target each
 * frame. Once the mouse is released and the target is reached, it saves the position. The
 * displayed number is the position divided by ten.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
//-----------------------------------------------------------------------------
// AudioVolumeSettingSd
//-----------------------------------------------------------------------------

/// <summary>
/// 音量設定スライダーと AudioVolumeManager の連携
/// </summary>
public class AudioVolumeSettingSd : MonoBehaviour
{
  // 音量設定用のUIスライダー
  [SerializeField]
  private Slider itsAudioVolumeSlider;
  // 起動時に操作可能とするか
  [SerializeField]
  private bool isSelfAvail;
  // 音量の表示
  [SerializeField]
  private TextProxy itsAudioVolumeDisplay;
  // 音量管理
  private AudioVolumeManager itsAudioVolumeManager;
  // サウンドテスト用
  private LoopAudio itsLoopAudio;
  // 目標のスライダー位置
  private float itsTargetPosition;
  // サウンド値変化用
  private float itsCurrentPosition;
  // サウンド入力可否反映
  private bool isOperationAvail;
  // サウンドテスト制御
  private bool isAudioTestOn;

  /// <summary>
  /// コンポーネントの取得
  /// </summary>
  private void Awake()
  {
    // Both components must be on this same GameObject.
    itsAudioVolumeManager = GetComponent<AudioVolumeManager>();
    itsLoopAudio = GetComponent<LoopAudio>();
  }

  /// <summary>
  /// スライダーと表示の初期化
  /// </summary>
  private void Start()
  {
    // 一度はセット
    itsTargetPosition = itsAudioVolumeManager.RefVolumePosition();
    itsCurrentPosition = itsTargetPosition;
    // AudioVolumeManager sets its position in Awake, which runs before this Start, so the slider
    // opens on that value. SetValueWithoutNotify keeps ChangeAudioVolume from firing here.
    itsAudioVolumeSlider.SetValueWithoutNotify(itsCurrentPosition);
    // For example, a position of 730 is shown as 73.
    itsAudioVolumeDisplay.text = (itsCurrentPosition / 10f).ToString("N0");
    SetOperationAvail(isSelfAvail);
  }

  /// <summary>
  /// ボリューム操作の可否を設定
  /// </summary>
  /// <param name="theValue">設定値</param>
  public void SetOperationAvail(bool theValue)
  {
    isOperationAvail = theValue;
    itsAudioVolumeSlider.interactable = theValue;
  }

  /// <summary>
  /// スライダーの移動量を AudioVolumeManager に通知する。
  /// float 値を int に丸めるのはこのクラスでやる。
  /// </summary>
  /// <param name="theValue">スライダー値</param>
  public void ChangeAudioVolume(float theValue)
  {

    // Changes made while operation is disabled are ignored, so the applied volume stays where it
    // is.
    if (isOperationAvail)
    {
      // isAudioTestOn stops a further drag from replaying the sound or starting a second
      // coroutine.
      if (!isAudioTestOn)
      {
        itsLoopAudio.PlayAudio(0.25f);
        isAudioTestOn = true;
        StartCoroutine("AudioTestSequence");
      }
      itsTargetPosition = theValue;
      itsAudioVolumeDisplay.text =
        Mathf.RoundToInt(theValue / 10f).ToString();
    }
  }

  /// <summary>
  /// マウスボタンを離すまで目標位置に少しずつ追従する
  /// </summary>
  /// <returns>IEnumerator</returns>
  private IEnumerator AudioTestSequence()
  {
    // The loop keeps running while the left mouse button is held, even after the target is
    // reached, so further drags are followed without a restart.
    while (Input.GetMouseButton(0) || itsTargetPosition != itsCurrentPosition)
    {
      if (itsTargetPosition != itsCurrentPosition)
      {
        if (itsTargetPosition < itsCurrentPosition)
        {
          // At 4000 position units per second, a full sweep from 1000 to 0 takes a quarter second,
          // about 67 units per frame at 60 fps.
          itsCurrentPosition -= 4000f * Time.deltaTime;
          if (itsCurrentPosition < itsTargetPosition)
          {
            // Snapping to the target makes the inequality test in the loop condition become false.
            itsCurrentPosition = itsTargetPosition;
          }
        }
        else
        {
          itsCurrentPosition += 4000f * Time.deltaTime;
          if (itsTargetPosition < itsCurrentPosition)
          {
            itsCurrentPosition = itsTargetPosition;
          }
        }
        itsAudioVolumeManager.SetVolumePosition(
          Mathf.RoundToInt(itsCurrentPosition));
      }
      yield return null;
    }
    yield return new WaitForSeconds(0.1F);
    // Prefs are written only here, after the drag ends, not on every slider step.
    itsAudioVolumeManager.SavePrefs();
    isAudioTestOn = false;
    // If another drag starts during this 0.5 second fade-out, LoopAudio turns it back into a
    // fade-in.
    itsLoopAudio.StopAudio(0.5F);
  }
}
