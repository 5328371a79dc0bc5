/*
 * Keeps a fixed number of scores in descending order, with 0 marking an empty slot. TestScore
 * places a positive score and remembers where it landed, and GetUpdate reports that position until
 * the next TestScore call. LoadByteArray and MakeByteArray convert the table to and from a packed
 * bit string through BitArrayUtil, and both sides must use the same bit width per record.
 */
using System;
using System.Buffers;
using UnityEngine;
using UnityEngine.Assertions;
//-----------------------------------------------------------------------------
// HighScoreTable.cs
//-----------------------------------------------------------------------------

/// <summary>
/// ハイスコア管理 記録はビット単位でバイト配列に格納する
/// </summary>
public class HighScoreTable
{
  // ハイスコアテーブル
  private int[] itsTable;
  // ハイスコアの長さ
  private int itsLength;
  // 更新フラグ
  private bool itsUpdateFlag;
  // 重複フラグ
  private bool itsDuplicateFlag;
  // 更新位置
  private int itsUpdateIndex = -1;

  //--- インスタンス生成・コンストラクタ -------

  /// <summary>
  /// ハイスコアテーブルの作成
  /// </summary>
  /// <param name="theLength">テーブルの長さ</param>
  public HighScoreTable(int theLength)
  {
    itsLength = theLength;
    itsTable = new int[theLength];
    ClearTable();
  }


  /// <summary>
  /// ハイスコアテーブルの参照値
  /// </summary>
  public int this[int theIndex] => itsTable[theIndex];

  //--- public methods -------------------------

  /// <summary>
  /// ハイスコアテーブルを参照して、さしかえがあれば更新する。
  /// </summary>
  /// <param name="theValue">評価値</param>
  /// <returns>true ならさしかえた</returns>
  public bool TestScore(int theValue)
  {
    // 前回の更新情報をクリア
    itsUpdateIndex = -1;
    itsUpdateFlag = false;
    itsDuplicateFlag = false;

    if (0 < theValue)
    {
      for (int i = 0; i < itsLength; i++)
      {
        // The first slot not above the new score is its place. Example: with the table 50,30,10,
        // score 40 gives index 1. Score 30 also gives index 1 but is a duplicate, so the table
        // stays unchanged while the method still returns true.
        if (itsTable[i] <= theValue)
        {
          itsUpdateIndex = i;
          itsUpdateFlag = true;
          itsDuplicateFlag = (itsTable[i] == theValue);
          break;
        }
      }

      if (itsUpdateFlag && !itsDuplicateFlag)
      {
        if (itsUpdateIndex < itsLength - 1)
        {
          // Each entry from the hit onward moves down one slot and the last score falls off, so
          // 50,30,10 becomes 50,40,30.
          for (int i = itsLength - 1; itsUpdateIndex < i; i--)
          {
            itsTable[i] = itsTable[i - 1];
          }
        }
        itsTable[itsUpdateIndex] = theValue;
      }
    }
    return itsUpdateFlag;
  }

  /// <summary>
  /// 直前の更新位置と重複の有無を返す
  /// </summary>
  /// <returns>更新位置と重複フラグ</returns>
  public (int index, bool duplicate) GetUpdate()
    => (itsUpdateIndex, itsDuplicateFlag);

  /// <summary>
  /// ハイスコアテーブルの参照値
  /// </summary>
  ///
  /// <returns>記録値</returns>
  public int GetRecord(int theIndex)
  {
    return itsTable[theIndex];
  }

  /// <summary>
  /// ハイスコアテーブルを初期化する。
  /// </summary>
  public void ClearTable()
  {
    // テーブルを 0 で初期化
    Array.Fill(itsTable, 0);
  }

  /// <summary>
  /// バイト配列から読み込む。
  /// </summary>
  /// <param name="theByteArray">バイト配列</param>
  /// <param name="theUnitLength">１レコードのビット長さ</param>
  public void LoadByteArray(byte[] theByteArray, int theUnitLength)
  {
    if (theByteArray == null)
    {
      ClearTable();
      return;
    }

    // Only whole records count: 5 bytes with 12-bit records give 40 / 12 = 3 records, and the
    // slots beyond that are set to 0.
    int aRecordCount = theByteArray.Length * 8 / theUnitLength;
    for (int i = 0; i < itsLength; i++)
    {
      if (i < aRecordCount)
      {
        itsTable[i] = BitArrayUtil.GetInt(theByteArray, i * theUnitLength, theUnitLength);
        // A record that is not strictly below the one before it is set to 0. A zeroed predecessor
        // then also clears every later non-negative record.
        if (0 < i && itsTable[i - 1] <= itsTable[i])
        {
          itsTable[i] = 0;
        }
      }
      else
      {
        itsTable[i] = 0;
      }
    }
  }

  /// <summary>
  /// バイト配列に記録する。
  /// </summary>
  /// <returns>記録したバイト配列</returns>
  public byte[] MakeByteArray(int theUnitLength)
  {
    // The size rounds up to whole bytes, so 3 records of 10 bits need (30 + 7) / 8 = 4 bytes, and
    // the unused trailing bits stay 0.
    byte[] aByteArray = new byte[(itsLength * theUnitLength + 7) / 8];

    for (int i = 0; i < itsLength; i++)
    {
      BitArrayUtil.SetInt(aByteArray, i * theUnitLength, theUnitLength, itsTable[i]);
    }
    return aByteArray;
  }
}
