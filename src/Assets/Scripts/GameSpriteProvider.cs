/*
 * Cuts one serialized atlas texture into every sprite the game draws and keeps them in static
 * fields, so other scripts fetch them through the static getters without holding a reference to
 * this component. All slicing happens in Awake. Until then the single-sprite getters return null
 * and the arrays hold only null entries. Readers such as GameBeanAction, which takes its sprite in
 * its own Awake, therefore depend on this Awake running first. Every sprite is a pixel rectangle
 * of the texture with a centred pivot.
 */
using UnityEngine;

public class GameSpriteProvider : MonoBehaviour {
    [SerializeField]
    private Texture2D   itsBaseTexture;
    /// <summary>
    /// Twenty-four button sprites laid out as six columns by four rows and indexed column * 4 +
    /// row, as filled by the first loop in Awake.
    /// </summary>
    private static Sprite[]     itsUiButtons  = new Sprite[ 24 ];
    /// <summary>
    /// Twelve glyphs cut from the texture row at y 466; the D array below takes the same columns
    /// from the row at y 418.
    /// </summary>
    private static Sprite[]     itsUiDigitsN  = new Sprite[ 12 ];
    private static Sprite[]     itsUiDigitsD  = new Sprite[ 12 ];
    private static Sprite[]     itsTryCount   = new Sprite[  2 ];
    private static Sprite       itsUiDotN;
    private static Sprite       itsUiDotD;
    private static Sprite       itsTimeOut;
    private static Sprite       itsRecordFrame;
    private static Sprite       itsRecordLabel;
    private static Sprite       itsRecordPrev;
    private static Sprite       itsRecordUp;
    private static Sprite       itsBowl;
    private static Sprite       itsBean;
    private static Sprite       itsFail;
    private static Sprite       itsTitle;

    private void    Awake() {
            Vector2     theUiPivot = new Vector2( 0.5f, 0.5f );
            // Two scales are used: UI pieces at 200 pixels per world unit, and field pieces
            // (try-count marks, bowl, bean, fail and title) at 320, so the 316-pixel bowl is just
            // under one unit wide.
            float       theBeanUnit = 320;
            float       thePixelsPerUnit = 200.0f;
            // FullRect gives each sprite a plain quad over its whole rectangle instead of a tight
            // outline mesh, which nine-slice drawing of the bordered record frame needs.
            SpriteMeshType  theMeshType = SpriteMeshType.FullRect;
            // Left, bottom, right and top borders in pixels, applied only to the record frame so
            // its corners stay fixed when it is stretched.
            Vector4     theDialogBorder = new Vector4( 16, 16, 16, 16 );
            // Row b (0 to 3) sits at y = 194 - 64b, giving 194, 130, 66 and 2 in Unity's bottom-up
            // texture coordinates. Column 0 is a wide 92x60 cell at x 610, and columns 1 to 5 are
            // 60x60 cells from x 706 with a 64-pixel step. For example d = 2, b = 1 fills index 9
            // with rect (770, 130, 60, 60).
            for ( int b = 0; b < 4; b++ ) {
                    int     theBaseY = 194 - b * 64;
                    Rect    theUiRect = new Rect( 610, theBaseY, 92, 60 );
                    itsUiButtons[b] = Sprite.Create( itsBaseTexture, theUiRect, theUiPivot, thePixelsPerUnit, 0, theMeshType );
                    for ( int d = 1; d < 6; d++ ) {
                            theUiRect = new Rect( (d - 1) * 64 + 706, theBaseY, 60, 60 );
                            itsUiButtons[d * 4 + b] = Sprite.Create( itsBaseTexture, theUiRect, theUiPivot, thePixelsPerUnit, 0, theMeshType );
                    }
            }
            // Digit d is a 28x44 cell at x = 322 + 32d, so the last one, d = 11, starts at x 674.
            for ( int d = 0; d < 12; d++ ) {
                    Rect    theUiRect = new Rect( 322 + d * 32, 466, 28, 44 );
                    itsUiDigitsN[d] = Sprite.Create( itsBaseTexture, theUiRect, theUiPivot, thePixelsPerUnit, 0, theMeshType );
                    theUiRect = new Rect( 322 + d * 32, 418, 28, 44 );
                    itsUiDigitsD[d] = Sprite.Create( itsBaseTexture, theUiRect, theUiPivot, thePixelsPerUnit, 0, theMeshType );
            }
            // The try-count marks use the field scale, unlike the other UI pieces.
            itsTryCount[0] = Sprite.Create( itsBaseTexture, new Rect( 34, 482, 28, 28 ), theUiPivot, theBeanUnit, 0, theMeshType );
            itsTryCount[1] = Sprite.Create( itsBaseTexture, new Rect( 66, 482, 28, 28 ), theUiPivot, theBeanUnit, 0, theMeshType );
            itsUiDotN = Sprite.Create( itsBaseTexture, new Rect( 714, 466, 12, 12 ), theUiPivot, thePixelsPerUnit, 0, theMeshType );
            itsUiDotD = Sprite.Create( itsBaseTexture, new Rect( 714, 418, 12, 12 ), theUiPivot, thePixelsPerUnit, 0, theMeshType );
            itsTimeOut = Sprite.Create( itsBaseTexture, new Rect( 738, 466, 92, 44 ), theUiPivot, thePixelsPerUnit, 0, theMeshType );
            // The only sprite created with a border.
            itsRecordFrame = Sprite.Create( itsBaseTexture, new Rect( 978, 466, 44, 44 ), theUiPivot, thePixelsPerUnit, 0, theMeshType, theDialogBorder );
            itsRecordLabel = Sprite.Create( itsBaseTexture, new Rect( 738, 418, 236, 44 ), theUiPivot, thePixelsPerUnit, 0, theMeshType );
            itsRecordPrev = Sprite.Create( itsBaseTexture, new Rect( 978, 418, 44, 44 ), theUiPivot, thePixelsPerUnit, 0, theMeshType );
            itsRecordUp = Sprite.Create( itsBaseTexture, new Rect( 98, 482, 28, 28 ), theUiPivot, thePixelsPerUnit, 0, theMeshType );
            itsBowl  = Sprite.Create( itsBaseTexture, new Rect(   2,   2, 316, 316 ), theUiPivot, theBeanUnit, 0, theMeshType );
            itsBean  = Sprite.Create( itsBaseTexture, new Rect(   2, 482,  28,  28 ), theUiPivot, theBeanUnit, 0, theMeshType );
            itsFail  = Sprite.Create( itsBaseTexture, new Rect(   2, 322, 156, 156 ), theUiPivot, theBeanUnit, 0, theMeshType );
            itsTitle = Sprite.Create( itsBaseTexture, new Rect( 162, 362, 156,  76 ), theUiPivot, theBeanUnit, 0, theMeshType );
    }
    public static Sprite[] GetUiButtons()
    {
        return itsUiButtons;
    }
    public static Sprite[] GetUiDigitsN()
    {
            return itsUiDigitsN;
    }
    public static Sprite[] GetUiDigitsD()
    {
            return itsUiDigitsD;
    }
    public static Sprite[] GetTryCount()
    {
            return itsTryCount;
    }
    public static Sprite GetUiDotN()
    {
            return itsUiDotN;
    }
    public static Sprite GetUiDotD()
    {
            return itsUiDotD;
    }
    public static Sprite GetTimeOut()
    {
            return itsTimeOut;
    }
    public static Sprite GetRecordFrame()
    {
            return itsRecordFrame;
    }
    public static Sprite GetRecordLabel()
    {
            return itsRecordLabel;
    }
    public static Sprite GetRecordPrev()
    {
            return itsRecordPrev;
    }
    public static Sprite GetRecordUp()
    {
            return itsRecordUp;
    }
    public static Sprite GetBowl()
    {
            return itsBowl;
    }
    public static Sprite GetBean()
    {
            return itsBean;
    }
    public static Sprite GetFail()
    {
            return itsFail;
    }
    public static Sprite GetTitle()
    {
            return itsTitle;
    }
}
