/*
 * Builds new RGBA32 textures without mipmaps whose transparency comes from the red channel of a
 * separate mask texture. The red value is inverted, so red 0 gives full opacity and red 255 full
 * transparency. MakeWhiteTexture pairs that alpha with plain white, and ApplyAlpha keeps the base
 * texture's colours. Both read pixels on the CPU side, so their inputs must be readable textures.
 */
using System.Buffers;
using UnityEngine;
using UnityEngine.Assertions;
//-----------------------------------------------------------------------------
// AlphaTextureUtil.cs
//-----------------------------------------------------------------------------

/// <summary>
/// RGB A8 テクスチャ処理用クラス
/// </summary>
public class AlphaTextureUtil
{
  //--- public methods -------------------------

  /// <summary>
  /// αチャネルだけからホワイトテクスチャを作成する。
  /// </summary>
  /// <param name="theAlphaTexture">αチャネルのみのテクスチャ</param>
  /// <returns>白マスクテクスチャ</returns>
  public static Texture2D MakeWhiteTexture(Texture2D theAlphaTexture)
  {
    var theTextureFormat = TextureFormat.RGBA32;
    var thePixels = theAlphaTexture.GetPixels32();
    var theLength = thePixels.Length;

    var theWhiteTexture =
      new Texture2D(theAlphaTexture.width, theAlphaTexture.height,
        theTextureFormat, false);

    var theWhite = new Color32(255, 255, 255, 255);
    for (int i = 0; i < theLength; i++)
    {
      // Example: mask red 64 gives alpha 191. The same Color32 is reused for every pixel, and only
      // its alpha changes.
      theWhite.a = (byte)(255 - thePixels[i].r);
      thePixels[i] = theWhite;
    }
    theWhiteTexture.SetPixels32(thePixels);
    theWhiteTexture.Apply();
    return theWhiteTexture;
  }

  /// <summary>
  /// RGB 24bit のテクスチャに αチャネルデータを結合して ARGB 32bit の
  /// テクスチャを作る。基本テクスチャとαテクスチャは同じサイズであること。
  /// </summary>
  /// <param name="theBaseTexture">基本テクスチャ</param>
  /// <param name="theAlphaTexture">αチャネルのみのテクスチャ</param>
  /// <returns>ARGB 32bit テクスチャ・エラーの時は null を返す</returns>
  public static Texture2D ApplyAlpha(
    Texture2D theBaseTexture,
    Texture2D theAlphaTexture)
  {
    var theTextureFormat = TextureFormat.RGBA32;
    var thePixels = theBaseTexture.GetPixels32();
    var theAlphas = theAlphaTexture.GetPixels32();
    var theLength = thePixels.Length;
    // Only the pixel counts are compared. On a mismatch the texture built below is destroyed and
    // null is returned, so callers must check the result.
    bool isGood = theAlphas.Length == theLength;

    var theARGBTexture =
      new Texture2D(theBaseTexture.width, theBaseTexture.height,
        theTextureFormat, false);

    if (isGood)
    {
      for (int i = 0; i < theLength; i++)
      {
        thePixels[i].a = (byte)(255 - theAlphas[i].r);
      }

      theARGBTexture.SetPixels32(thePixels);
      theARGBTexture.Apply();
    }
    else
    {
      Object.Destroy(theARGBTexture);
      theARGBTexture = null;
    }

    return theARGBTexture;
  }
}
