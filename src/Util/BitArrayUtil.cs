/*
 * Treats a byte array as a flat bit string in which position p lives in byte p/8 at bit p%8,
 * counted from the least significant bit. SetInt and GetInt build on SetBit and GetBit to store
 * unsigned fields of a chosen width, with the most significant bit at the lowest position. Any
 * position past the end of the array throws IndexOutOfRangeException.
 */
using System;
using System.Buffers;
using UnityEngine;
using UnityEngine.Assertions;
//-----------------------------------------------------------------------------
// BitArrayUtil.cs
//-----------------------------------------------------------------------------

/// <summary>
/// バイト配列に対するビット単位の処理
/// </summary>
public static class BitArrayUtil
{
  // 組み込み型でないものは readonly を付けるほうがよい
  private static readonly byte[] itsBitTableP = { 1, 2, 4, 8, 16, 32, 64, 128 };
  /// <summary>
  /// Each entry is the complement of the matching single-bit mask, so ANDing with it clears just
  /// that bit and keeps the other seven.
  /// </summary>
  private static readonly byte[] itsBitTableN = { 254, 253, 251, 247, 239, 223, 191, 127 };

  //--- public methods -------------------------

  /// <summary>
  /// バイト配列の指定位置に、指定値を設定する。
  /// </summary>
  /// <param name="theByteArray">バイト配列</param>
  /// <param name="thePosition">指定位置</param>
  /// <param name="theValue">指定値</param>
  public static void SetBit(
    byte[] theByteArray,
    int thePosition,
    bool theValue)
  {
    int aByteIndex = thePosition / 8;
    int aBitPosition = thePosition % 8;

    if (aByteIndex < theByteArray.Length)
    {
      if (theValue)
      {
        theByteArray[aByteIndex] |= itsBitTableP[aBitPosition];
      }
      else
      {
        theByteArray[aByteIndex] &= itsBitTableN[aBitPosition];
      }
    }
    else
    {
      throw new IndexOutOfRangeException("Set position out of range.");
    }
  }

  /// <summary>
  /// バイト配列から指定位置の１ビットを取り出して返す。
  /// </summary>
  /// <param name="theByteArray">バイト配列</param>
  /// <param name="thePosition">指定位置</param>
  /// <returns>指定値</returns>
  public static bool GetBit(
    byte[] theByteArray,
    int thePosition)
  {
    bool theValue = false;

    var theByteIndex = thePosition / 8;
    var theBitPosition = thePosition % 8;

    if (theByteIndex < theByteArray.Length)
    {
      theValue = 0 < (theByteArray[theByteIndex] & itsBitTableP[theBitPosition]);
    }
    else
    {
      throw new IndexOutOfRangeException("Get position out of range.");
    }
    return theValue;
  }

  /// <summary>
  /// 整数値を指定された長さでバイト配列格納する。
  /// </summary>
  /// <param name="theByteArray">バイト配列</param>
  /// <param name="thePosition">指定位置</param>
  /// <param name="theLength">long 以下の長さ</param>
  /// <param name="theValue">整数値</param>
  public static void SetInt(
    byte[] theByteArray,
    int thePosition,
    int theLength,
    int theValue)
  {
    // Bits are written from the field's last position backward, lowest bit first, so an end
    // position past the array throws before any bit changes. Example: with length 3, value 5 sets
    // bits p and p+2 and clears p+1. Value 9 keeps only its low three bits and stores 1.
    int aPosition = thePosition + theLength - 1;
    int aValue = theValue;

    for (int i = 0; i < theLength; i++)
    {
      SetBit(theByteArray, aPosition - i, (0 < aValue % 2));
      aValue /= 2;
    }
  }

  /// <summary>
  /// バイト配列に格納された整数を指定された長さで取り出す。
  /// </summary>
  /// <param name="theByteArray">バイト配列</param>
  /// <param name="thePosition">指定位置</param>
  /// <param name="theLength">long 以下の長さ</param>
  /// <returns>整数値</returns>
  public static int GetInt(
    byte[] theByteArray,
    int thePosition,
    int theLength)
  {
    int aResult = 0;

    for (int i = 0; i < theLength; i++)
    {
      // Shifting left before adding each bit reads the field back in the order SetInt wrote it, so
      // bits 1,0,1 give 5.
      aResult *= 2;
      if (GetBit(theByteArray, thePosition + i))
      {
        aResult++;
      }
    }
    return aResult;
  }
}
