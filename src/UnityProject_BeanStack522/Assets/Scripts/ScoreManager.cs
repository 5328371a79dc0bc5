/*
 * Keeps eight high scores, stored inside the table as 10922 minus the score and converted back
 * whenever they are shown. Start loads the saved bytes and fills the displays. GameEnded tests a
 * finished score, redraws the shifted ranks, saves the packed table, places the previous-record
 * marker and opens the record view. GameStarted and AppQuit only hide markers.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {
    [SerializeField]
    private NumberDisplay[] itsHighScoreDisplay = new NumberDisplay[ 8 ];
    [SerializeField]
    private Transform       itsRecordPrevTransform;
    [SerializeField]
    private GameObject      itsRecordUpMark;
    [SerializeField]
    private SettingManager  itsSettingManager;
    private UserDataManager itsUserData;
    private HighScoreTable  itsScoreTable = new HighScoreTable( 8 );
    /// <summary>
    /// Scores are stored as this offset minus the score, so a score of 100 is kept as 10822; the
    /// offset fits within 14 bits, whose maximum is 16383.
    /// </summary>
    private readonly int    itsScoreOffset = 10922;
    private readonly int    itsBitWidth = 14;
    private Vector3         itsRecordPrevBase;
    /// <summary>
    /// One past the last rank whose display has its dot shown.
    /// </summary>
    private int             itsHighScoreCount;

    private void    Start() {
            itsUserData = GetComponent< UserDataManager >();
            itsRecordPrevBase = itsRecordPrevTransform.localPosition;
            // load high score data
            byte[]  theData = itsUserData.ReadBytes();
            if ( theData != null ) {                        // -> data found
                    // Eight entries of 14 bits each make 112 bits, which is 14 bytes; data of any
                    // other length is ignored, leaving the table and displays empty.
                    if ( theData.Length == itsBitWidth * 8 / 8 ) {      // -> proper size
                            itsScoreTable.LoadByteArray( theData, itsBitWidth );
                            for ( int  i = 0; i < 8; i++ ) {
                                    int     theScore = itsScoreTable[ i ];
                                    // A stored value of zero marks an empty rank, which keeps a
                                    // blank display.
                                    if ( 0 < theScore ) {
                                            itsHighScoreDisplay[ i ].SetValue( itsScoreOffset - itsScoreTable[ i ] );
                                            itsHighScoreDisplay[ i ].transform.Find( "Dot" ).gameObject.SetActive( true );
                                            itsHighScoreCount = i + 1;
                                    }
                            }
                    }
            }
    }

    public void GameStarted() {
            itsRecordPrevTransform.gameObject.SetActive( false );
            itsRecordUpMark.SetActive( false );
    }

    public void GameEnded( int theScore ) {
            int     inScore = itsScoreOffset - theScore;
            // Nothing changes when the score does not qualify for the table.
            if ( itsScoreTable.TestScore( inScore ) ) {
                    var     theUpdate = itsScoreTable.GetUpdate();
                    if ( ! theUpdate.duplicate ) {
                            // Only ranks from the new entry downward are redrawn, since entries
                            // above it stay in place.
                            for ( int  i = theUpdate.index; i < 8; i++ ) {
                                    int     theRecord = itsScoreTable[ i ];
                                    if ( 0 < theRecord ) {
                                            itsHighScoreDisplay[i].SetValue( itsScoreOffset - itsScoreTable[i] );
                                            // A dot is turned on only for ranks that were empty
                                            // before, and the count grows to cover them.
                                            if ( itsHighScoreCount <= i ) {
                                                    itsHighScoreDisplay[ i ].transform.Find( "Dot" ).gameObject.SetActive( true );
                                                    itsHighScoreCount = i + 1;
                                            }
                                    }
                            }
                            // A duplicate entry skips both the redraw and the save, but still
                            // moves the marker below.
                            itsUserData.WriteBytes( itsScoreTable.MakeByteArray( itsBitWidth ) );
                    }
                    // The marker moves down 30 units per rank, so rank index 2 puts it 60 below
                    // its starting position.
                    itsRecordPrevTransform.localPosition = itsRecordPrevBase - new Vector3( 0, 30 * theUpdate.index, 0 );
                    itsRecordPrevTransform.gameObject.SetActive( true );
                    itsRecordUpMark.SetActive( true );
                    itsSettingManager.OpenRecord();
            }
    }

    public void AppQuit() {
            itsRecordUpMark.SetActive( false );
    }
}
