/*
 * Runs one play session on a field of four bowls. Start spawns the bowls and hands each one the
 * BowlClicked callback. GameStart launches the GameSequence coroutine, which repeatedly fills the
 * bowls, waits for a click and moves a try counter down on a right pick and up on a wrong one. The
 * session ends when the counter reaches 0 (a clear, scored with the timer's tenths), when it
 * passes 15, or when the abort flag is set by GameAbort or by the timer's time-out. Afterwards it
 * calls the end delegate, which SetDelegate must have supplied.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameFieldController : MonoBehaviour {
    [SerializeField]
    private ScoreManager    itsScoreManager;
    [SerializeField]
    private UiImageBar2     itsTryCountDisplay;
    [SerializeField]
    private GameObject      itsTimeOutDisp;
    [SerializeField]
    private GameObject      itsBowlPrefab;
    [SerializeField]
    private GameObject      itsBeanPrefab;
    private GameBowlController[]  itsBowl = new GameBowlController[ 4 ];
    private GameTimer       itsTimer;
    private GameObject      itsFieldGuard;
    private int             itsClickedBowl;
    private bool            itsAbortFlag;
    private Action          itsGameEndSignal;
    private RandomOrder     itsBowlOrder = new RandomOrder( 4 );
    /// <summary>
    /// Eight ascending triples of distinct counts from 1 to 9; the first four each sum to 10 and
    /// the last four to 20. The sequence relies on the ascending order when it picks the fourth
    /// count.
    /// </summary>
    private static readonly ( int, int, int )[]  itsPlaceTable = {
                ( 1, 2, 7 ), ( 1, 3, 6 ), ( 1, 4, 5 ),
                ( 2, 3, 5 ),
                ( 3, 8, 9 ), ( 4, 7, 9 ), ( 5, 6, 9 ), ( 5, 7, 8 )
        };
    private static readonly int     itsPlaceTableSize = itsPlaceTable.Length;


    private void    Awake() {
            itsTimer = GetComponent< GameTimer >();
            // Time-out and a user abort share one flag, so both leave the round loop by the same
            // path.
            itsTimer.SetDelegate( TimeOut );
            // transform.Find returns null when no child of that name exists, so the field needs a
            // direct child called FieldGuard.
            itsFieldGuard = transform.Find( "FieldGuard" ).gameObject;
    }
    private void    Start() {
            {
                    Transform theTransform = transform;
                    // Bowls sit on a 2x2 grid 1.2 units apart: ids 0 and 1 on the lower row and 2
                    // and 3 on the upper, left to right. Each bowl reports clicks through
                    // BowlClicked with its id.
                    void    MakeBowl( int theId, float thePosX, float thePosY ) {
                            GameObject go = Instantiate(
                                    itsBowlPrefab,  new Vector3( thePosX, thePosY, 0.0f ),  Quaternion.identity,    theTransform
                            );
                            go.name = "Bowl_" + theId.ToString();
                            itsBowl[theId] = go.GetComponent< GameBowlController >();
                            itsBowl[theId].Setup( theId, itsBeanPrefab, BowlClicked );
                    }
                    MakeBowl( 0, -0.6f, -0.6f );
                    MakeBowl( 1,  0.6f, -0.6f );
                    MakeBowl( 2, -0.6f,  0.6f );
                    MakeBowl( 3,  0.6f,  0.6f );
            }
    }

    public void GameStart() {
            // Cleared here because a previous session that ended by abort leaves the flag set.
            itsAbortFlag = false;
            itsScoreManager.GameStarted();
            StartCoroutine( GameSequence() );
    }

    private IEnumerator GameSequence() {
            // Initialize
            int theTryCount = 10;
            int[]   theBeanCount = new int[4];
            itsTimeOutDisp.SetActive( false );
            itsTryCountDisplay.SetValue( 0 );
            yield return new WaitForSeconds( 0.2f );
            itsTryCountDisplay.SetValue( theTryCount );
            itsTimer.StartTimer();
            // Main Loop
            while ( 0 < theTryCount   &&  theTryCount <= 15 ) {
                    // Show Beans
                    var     thePlaceData = itsPlaceTable[ UnityEngine.Random.Range( 0, itsPlaceTableSize ) ];
                    // Range(1, 7) yields 1 to 6, and stepping past each triple value in ascending
                    // order maps that onto the six counts from 1 to 9 not in the triple. With (1,
                    // 2, 7), a draw of 5 becomes 6, then 7, then 8; a draw of 1 becomes 2, then 3,
                    // and stays 3.
                    int     theBowlId = UnityEngine.Random.Range( 1, 7 );
                    if ( thePlaceData.Item1 <= theBowlId ) {  theBowlId++;  }
                    if ( thePlaceData.Item2 <= theBowlId ) {  theBowlId++;  }
                    if ( thePlaceData.Item3 <= theBowlId ) {  theBowlId++;  }
                    // The shuffle puts the three table counts and the extra count in random bowls;
                    // itsBowlOrder[3] records which bowl holds the extra count, and that bowl is
                    // the correct pick.
                    itsBowlOrder.ShuffleOrder();
                    theBeanCount[ itsBowlOrder[0] ] = thePlaceData.Item1;
                    theBeanCount[ itsBowlOrder[1] ] = thePlaceData.Item2;
                    theBeanCount[ itsBowlOrder[2] ] = thePlaceData.Item3;
                    theBeanCount[ itsBowlOrder[3] ] = theBowlId;
                    itsBowl[0].ShowBeans( theBeanCount[0] );
                    itsBowl[1].ShowBeans( theBeanCount[1] );
                    itsBowl[2].ShowBeans( theBeanCount[2] );
                    itsBowl[3].ShowBeans( theBeanCount[3] );
                    // wait for select
                    itsClickedBowl = -1;
                    itsFieldGuard.SetActive( false );
                    yield return new WaitWhile( () => ( itsClickedBowl < 0   &&  ! itsAbortFlag ) );
                    // An abort during the wait leaves the loop at once with this round's beans
                    // still shown; the abort branch below clears them.
                    if ( itsAbortFlag ) {  break;  }
                    itsFieldGuard.SetActive( true );
                    // hide unselected
                    theBeanCount[ itsClickedBowl ] = 0;
                    itsBowl[ itsClickedBowl ].ShowBeans( 0 );
                    yield return new WaitForSeconds( 0.1f );
                    // check result
                    if ( itsClickedBowl == itsBowlOrder[3] ) {
                            // succeeded
                            AudioClipPlayer.PlayHit();
                            theTryCount--;
                            yield return new WaitForSeconds( 0.5f );
                    } else {
                            // failed
                            AudioClipPlayer.PlayFail();
                            itsBowl[itsClickedBowl].ShowFail();
                            // A miss raises the counter, so six misses in a row from the start
                            // take it from 10 to 16 and end the loop without a clear.
                            theTryCount++;
                            yield return new WaitForSeconds( 0.9f );
                            // The correct bowl is emptied only after the wrong pick has been
                            // marked; the remaining bowls are cleared together below.
                            itsBowl[ itsBowlOrder[3] ].ShowBeans( 0 );
                            yield return new WaitForSeconds( 0.1f );
                    }
                    // update bowls
                    itsTryCountDisplay.SetValue( theTryCount );
                    itsBowl[0].ShowBeans( 0 );
                    itsBowl[1].ShowBeans( 0 );
                    itsBowl[2].ShowBeans( 0 );
                    itsBowl[3].ShowBeans( 0 );
                    yield return new WaitForSeconds( 0.1f );
            }
            // goal and end
            if ( itsAbortFlag ) {
                    // aborted
                    itsBowl[0].ShowBeans( 0 );
                    itsBowl[1].ShowBeans( 0 );
                    itsBowl[2].ShowBeans( 0 );
                    itsBowl[3].ShowBeans( 0 );
                    itsTimer.StopTimer();
                    AudioClipPlayer.PlayTimeOut();
                    itsTimeOutDisp.SetActive( true );
                    itsTimer.HideTimer();
            } else {
                    // goal
                    int     theResult = itsTimer.StopTimer();
                    yield return new WaitForSeconds( 0.2f );
                    // Leaving the loop without an abort means the counter is either 0 or 16; 16
                    // takes the same sound and banner path as a time-out.
                    if ( theTryCount == 0 ) {
                            // clear
                            AudioClipPlayer.PlayClear();
                            itsScoreManager.GameEnded( theResult );
                    } else {
                            // time out
                            AudioClipPlayer.PlayTimeOut();
                            itsTimeOutDisp.SetActive( true );
                            itsTimer.HideTimer();
                    }
            }
            yield return null;
            // Throws if SetDelegate was never called.
            itsGameEndSignal();
    }
    private void    BowlClicked( int theId ) {
            itsClickedBowl = theId;
    }

    private void    TimeOut()
    {
            itsAbortFlag = true;
    }

    public void GameAbort() {
            itsAbortFlag = true;
    }

    /// <summary>
    /// Resets the try display, timer display and time-out banner and forwards the quit to the score
    /// manager; it does not stop a running sequence.
    /// </summary>
    public void AppQuit() {
            itsTryCountDisplay.SetValue( 0 );
            itsTimer.HideTimer();
            itsTimeOutDisp.SetActive( false );
            itsScoreManager.AppQuit();
    }

    public void SetDelegate( Action theGameEndSignal ) {
            itsGameEndSignal = theGameEndSignal;
    }
}
