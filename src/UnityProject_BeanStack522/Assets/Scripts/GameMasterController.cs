/*
 * Drives the app through phases: a timed opening, standby with the menu buttons live, a running
 * game, and quitting. Start wires the field's end callback, and the phase checks let a start
 * command act only in standby and the end callback act only while running. A quit during a game
 * only aborts it; once the field reports the end, the phase returns to standby, and a further quit
 * closes the app.
 */
using System.Collections;
using UnityEngine;

public class GameMasterController : MonoBehaviour {
    public  GameFieldController itsGameField;
    public  UiButtonSwitcher    itsStartButton;
    public  UiButtonSwitcher    itsRecordButton;
    public  UiButtonSwitcher    itsAudioButton;
    public  UiButtonSwitcher    itsWinSizeButton;
    public  UiButtonSwitcher    itsHelpButton;
    public  UiButtonSwitcher    itsQuitButton;
    private enum    enumGamePhase {
            INIT, OPENING, STANDBY, RUN, ENDING, QUIT
    };
    private enumGamePhase   itsPhase;

    private void    Start() {
            itsGameField.SetDelegate( GameEnded );
            itsPhase = enumGamePhase.OPENING;
            StartCoroutine( OpeningSequence() );
    }
    private IEnumerator OpeningSequence() {
            // After 1.05 seconds, mouse dispatch and all six buttons are enabled and standby
            // begins.
            yield return new WaitForSeconds( 1.05f );
            GetComponent< MouseClickDispatcher >().SetActive( true );
            itsStartButton.SetInteractable( true );
            itsRecordButton.SetInteractable( true );
            itsAudioButton.SetInteractable( true );
            itsWinSizeButton.SetInteractable( true );
            itsHelpButton.SetInteractable( true );
            itsQuitButton.SetInteractable( true );
            itsPhase = enumGamePhase.STANDBY;
    }

    public void    CommandStart() {
            if ( itsPhase == enumGamePhase.STANDBY ) {
                    // The phase changes before the coroutine runs, so a second start in the same
                    // frame is ignored.
                    itsPhase = enumGamePhase.RUN;
                    StartCoroutine( GameStartSequence() );
            }
    }
    private IEnumerator GameStartSequence() {
            // Button and field changes happen one frame after the command.
            yield return null;
            // Start stays disabled for the whole game and is re-enabled in GameEndSequence.
            itsStartButton.SetInteractable( false );
            itsGameField.GameStart();
    }

    public void CommandQuit() {
            if ( itsPhase == enumGamePhase.RUN ) {
                    itsGameField.GameAbort();
                    return;
            }
            itsPhase = enumGamePhase.ENDING;
            StartCoroutine( QuitSequence() );
    }
    private IEnumerator QuitSequence() {
            yield return null;
            itsGameField.AppQuit();
            itsStartButton.SetInteractable( false );
            itsRecordButton.SetInteractable( false );
            itsAudioButton.SetInteractable( false );
            itsWinSizeButton.SetInteractable( false );
            itsHelpButton.SetInteractable( false );
            itsQuitButton.SetInteractable( false );
            yield return new WaitForSeconds( 0.5f );
            itsPhase = enumGamePhase.QUIT;
            // Application.Quit has no effect in the editor, so there the quit is only logged.
            if ( Application.isEditor ) {
                    print( "QUIT" );
            } else {
                    Application.Quit();
            }
    }

    private void    GameEnded() {
            if ( itsPhase == enumGamePhase.RUN ) {
                    StartCoroutine( GameEndSequence() );
            }
    }
    private IEnumerator GameEndSequence() {
            yield return null;
            itsStartButton.SetInteractable( true );
            itsPhase = enumGamePhase.STANDBY;
    }
}
