/*
 * Plays the AudioSource on this object as a loop with fade-in and fade-out. PlayAudio and
 * StopAudio set a phase, and the PlaySequence coroutine reads that phase each frame to scale the
 * volume. The coroutine is started only from the OFF phase and sets the phase back to OFF once a
 * fade-out reaches zero, so at most one runs at a time. It also passes each wrap of the playback
 * position to the callback given to SetLoopSignal. Start must run before PlayAudio, because Start
 * fetches the source.
 */
using System.Collections;
using UnityEngine;
using System;

//-----------------------------------------------------------------------------
// LoopAudio.cs
//-----------------------------------------------------------------------------

/// <summary>
/// 効果音のループ再生とフェード制御
/// </summary>
public class LoopAudio : MonoBehaviour
{
  /// <summary>
  /// 位相を表す列挙型
  /// </summary>
  private enum enumLoopAudioPhase
  {
    /// <summary>
    /// Idle, with no coroutine running.
    /// </summary>
    OFF,
    /// <summary>
    /// Fading in. ON is full volume and STOP is fading out; the coroutine keeps running in all
    /// three phases.
    /// </summary>
    START,
    ON,
    STOP,
  };

  /// <summary>
  /// サウンド出力ソース
  /// </summary>
  private AudioSource itsAudioSource;

  /// <summary>
  /// サウンドの基本音量
  /// </summary>
  private float itsBaseVolume;
  /// <summary>
  /// サウンドの音量増減
  /// </summary>
  private float itsVolumeRate;
  /// <summary>
  /// サウンド音量変化量
  /// </summary>
  private float itsVolumeSpeed;
  /// <summary>
  /// 位相
  /// </summary>
  private enumLoopAudioPhase itsPhase;

  /// <summary>
  /// 再生コルーチンの動作中
  /// </summary>
  private bool isActive;

  /// <summary>
  /// ループの頭を検出する
  /// </summary>
  private Action<int> itsLoopSignal;

  /// <summary>
  /// 再生用のオーディオソースと基本音量を取得
  /// </summary>
  private void Start()
  {
    itsAudioSource = GetComponent<AudioSource>();

    // The source's initial volume is kept as the full level, which a rate from 0 to 1 scales.
    itsBaseVolume = itsAudioSource.volume;
  }

  /// <summary>
  /// サウンド再生（フェードイン）
  /// </summary>
  /// <param name="theDelay">フェードインの長さ</param>
  public void PlayAudio(float theDelay)
  {
    switch (itsPhase)
    {
    // Phase OFF
    case enumLoopAudioPhase.OFF:
      // フェードイン
      itsPhase = enumLoopAudioPhase.START;
      if (0f < theDelay)
      {
        itsVolumeRate = 0f;
        // For example, a delay of 0.25 gives a speed of 4, so the rate climbs from 0 to 1 in a
        // quarter second.
        itsVolumeSpeed = 1f / theDelay;
      }
      else
      {
        itsVolumeRate = 1f;
        // With no delay the rate is already 1, and the coroutine's first step pushes it past 1
        // into ON.
        itsVolumeSpeed = 1f;
      }
      itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
      StartCoroutine("PlaySequence");
      break;

    // Phase STOP
    case enumLoopAudioPhase.STOP:
      // フェードアウト中
      itsPhase = enumLoopAudioPhase.START;
      // Restarting during a fade-out keeps the current rate, so the fade-in resumes from the
      // present level without starting a second coroutine.
      if (0f < theDelay)
      {
        itsVolumeSpeed = 1f / theDelay;
      }
      else
      {
        itsVolumeRate = 1f;
        itsVolumeSpeed = 1f;
      }
      itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
      break;
    // In START and ON the sound is already playing, so a repeated call is ignored.
    default:
      break;
    }
  }

  /// <summary>
  /// サウンド停止（フェードアウト）
  /// </summary>
  /// <param name="theDelay">フェードアウトの長さ</param>
  public void StopAudio(float theDelay)
  {
    switch (itsPhase)
    {
    case enumLoopAudioPhase.START:
    case enumLoopAudioPhase.ON:
      // 動作中
      itsPhase = enumLoopAudioPhase.STOP;
      if (0f < theDelay)
      {
        itsVolumeSpeed = 1f / theDelay;
      }
      else
      {
        // With no delay the rate is set to zero, and the coroutine ends on its next step.
        itsVolumeRate = 0f;
        itsVolumeSpeed = 1f;
      }
      // The volume is not changed here; PlaySequence applies the new rate on its next frame.
      break;
    default:
      break;
    }
  }

  /// <summary>
  /// 音量操作とループ検出のコルーチン
  /// </summary>
  private IEnumerator PlaySequence()
  {
    // init local value
    int theLoopCount = 0;
    int theCurrentTime = 0;

    itsAudioSource.Play();
    isActive = true;
    while (isActive)
    {
      // volume 制御
      switch (itsPhase)
      {
      // フェードイン中
      case enumLoopAudioPhase.START:
        itsVolumeRate += itsVolumeSpeed * Time.deltaTime;
        if (1f < itsVolumeRate)
        {
          itsVolumeRate = 1f;
          itsPhase = enumLoopAudioPhase.ON;
        }
        itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
        break;
      // フェードアウト中
      case enumLoopAudioPhase.STOP:
        itsVolumeRate -= itsVolumeSpeed * Time.deltaTime;
        if (itsVolumeRate < 0f)
        {
          itsVolumeRate = 0f;
          // Ending here skips the yield below, so the source stops in the same frame.
          isActive = false;
        }
        itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
        break;
      }

      // ループの判定
      if (isActive)
      {
        int aTime = itsAudioSource.timeSamples;

        // A sample position lower than last frame's means playback went back to the start, which
        // is counted as one loop; the first loop reports 1.
        if (aTime < theCurrentTime)
        {
          theLoopCount++;
          if (null != itsLoopSignal)
          {
            itsLoopSignal(theLoopCount);
          }
        }
        theCurrentTime = aTime;

        yield return null;
      }
    }

    itsAudioSource.Stop();
    // Returning to OFF lets the next PlayAudio start a new coroutine.
    itsPhase = enumLoopAudioPhase.OFF;
  }

  /// <summary>
  /// ループ通知受け取り
  /// </summary>
  /// <param name="theLoopSignal">ループ通知</param>
  public void SetLoopSignal(Action<int> theLoopSignal)
  {
    itsLoopSignal = theLoopSignal;
  }
}
