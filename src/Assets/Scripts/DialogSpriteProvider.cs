/*
 * Cuts one serialized texture into UI sprites during Awake and stores them in static arrays and
 * fields, which the static getters hand to other code. Because the storage is static, getters
 * return empty slots (null) until some instance's Awake has run, and a later instance's Awake
 * replaces the sprites for every caller.
 */
using UnityEngine;

public class DialogSpriteProvider : MonoBehaviour {
    [SerializeField]
    private Texture2D   itsBaseTexture;
    /// <summary>
    /// Indices 0 to 3 come from the column at x 258 without borders, and 4 to 7 from the column at
    /// x 130 with nine-slice borders, with index i and i + 4 taken from the same row.
    /// </summary>
    private static Sprite[]     itsButtons  = new Sprite[ 8 ];
    private static Sprite[]     itsTabLabel = new Sprite[ 4 ];
    private static Sprite[]     itsSlider   = new Sprite[ 3 ];
    private static Sprite[]     itsToggle   = new Sprite[ 2 ];
    private static Sprite[]     itsUiLabel  = new Sprite[ 2 ];
    private static Sprite[]     itsFrame    = new Sprite[ 2 ];
    private static Sprite       itsTabLine;
    private static Sprite       itsPlane;

    private void    Awake() {
            Vector2                 theUiPivot = new Vector2( 0.5f, 0.5f );
            // At 200 pixels per unit a 60 pixel sprite spans 0.3 world units.
            float                   thePixelsPerUnit = 200.0f;
            SpriteMeshType          theMeshType = SpriteMeshType.FullRect;
            // Border widths in pixels on each side for nine-slicing, so corners keep their size
            // when the sprite is stretched; slider pieces use the narrower 9 pixel border.
            Vector4                 theButtonBorder = new Vector4( 16, 16, 16, 16 );
            Vector4                 theSliderBorder = new Vector4(  9,  9,  9,  9 );
            {
                    Rect    theUiRect;
                    for ( int  i = 0;  i < 4;  i++ ) {
                            // Texture rects are measured from the bottom-left, so i 0 takes the
                            // top row at y 194 and each step moves down 64 pixels (130, 66, 2),
                            // leaving a 4 pixel gap between 60 pixel tall cells.
                            int     theBaseY = 194 - i * 64;
                            theUiRect = new Rect( 258, theBaseY,  60, 60 );
                            itsButtons[i] = Sprite.Create( itsBaseTexture, theUiRect, theUiPivot, thePixelsPerUnit, 0, theMeshType );
                            theUiRect = new Rect( 130, theBaseY,  60, 60 );
                            itsButtons[i + 4] = Sprite.Create( itsBaseTexture, theUiRect, theUiPivot, thePixelsPerUnit, 0, theMeshType, theButtonBorder );
                            theUiRect = new Rect(   2, theBaseY, 124, 60 );
                            itsTabLabel[i] = Sprite.Create( itsBaseTexture, theUiRect, theUiPivot, thePixelsPerUnit, 0, theMeshType );
                    }
            }
            itsSlider[0] = Sprite.Create( itsBaseTexture, new Rect( 322, 42, 36, 36 ), theUiPivot, thePixelsPerUnit, 0, theMeshType, theSliderBorder );
            // Slots 0 and 1 point to the same sprite object, so the array holds only two distinct
            // sprites.
            itsSlider[1] = itsSlider[ 0 ];
            itsSlider[2] = Sprite.Create( itsBaseTexture, new Rect( 362, 42, 36, 36 ), theUiPivot, thePixelsPerUnit, 0, theMeshType );
            itsToggle[0] = Sprite.Create( itsBaseTexture, new Rect( 324, 4, 32, 32 ), theUiPivot, thePixelsPerUnit, 0, theMeshType );
            itsToggle[1] = Sprite.Create( itsBaseTexture, new Rect( 372, 12, 16, 16 ), theUiPivot, thePixelsPerUnit, 0, theMeshType );
            itsUiLabel[0] = Sprite.Create( itsBaseTexture, new Rect( 322, 194, 124, 60 ), theUiPivot, thePixelsPerUnit, 0, theMeshType );
            // A tall 60 by 252 strip, unlike the other label, which is wide.
            itsUiLabel[1] = Sprite.Create( itsBaseTexture, new Rect( 450, 2, 60, 252 ), theUiPivot, thePixelsPerUnit, 0, theMeshType );
            itsFrame[0] = Sprite.Create( itsBaseTexture, new Rect( 194, 66, 60, 60 ), theUiPivot, thePixelsPerUnit, 0, theMeshType, theButtonBorder );
            itsFrame[1] = Sprite.Create( itsBaseTexture, new Rect( 194,  2, 60, 60 ), theUiPivot, thePixelsPerUnit, 0, theMeshType, theButtonBorder );
            itsTabLine = Sprite.Create( itsBaseTexture, new Rect( 194, 194, 60, 60 ), theUiPivot, thePixelsPerUnit, 0, theMeshType, theButtonBorder );
            itsPlane = Sprite.Create( itsBaseTexture, new Rect( 194, 130, 60, 60 ), theUiPivot, thePixelsPerUnit, 0, theMeshType, theButtonBorder );
    }
    /// <summary>
    /// Every getter returns the stored reference itself, not a copy, so writing an element changes
    /// it for all callers.
    /// </summary>
    public static Sprite[] GetButtons()
    {
            return itsButtons;
    }
    public static Sprite[] GetTabLabel()
    {
            return itsTabLabel;
    }
    public static Sprite[] GetSlider()
    {
            return itsSlider;
    }
    public static Sprite[] GetToggle()
    {
            return itsToggle;
    }
    public static Sprite[] GetUiLabel()
    {
            return itsUiLabel;
    }
    public static Sprite[] GetFrame()
    {
            return itsFrame;
    }
    public static Sprite GetTabLine()
    {
            return itsTabLine;
    }
    public static Sprite GetPlane()
    {
            return itsPlane;
    }
}
