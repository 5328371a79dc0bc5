/*
 * Measures elapsed game time in tenths of a second from Time.time and shows it on a NumberDisplay.
 * StartTimer clears the display and arms counting. Update raises the count as whole tenths pass
 * and keeps the display blank during the first second. From 9000 tenths (900 seconds) it calls the
 * time-out delegate on each further tenth until StopTimer clears the active flag. StopTimer
 * returns the last count.
 */
using System;
using UnityEngine;

public class GameTimer : MonoBehaviour {
    [SerializeField]
    private NumberDisplay   itsTimerDisplay;
    private float   itsStartTime;
    private int     itsTimeCount;
    private bool    itsActiveFlag;
    private bool    itsStartFlag;
    private Action      itsTimeOutSignal;

    private void    Update() {
            if ( itsActiveFlag ) {
                    // For example, 2.37 seconds after StartTimer gives floor(23.7) = 23. The count
                    // only moves upward, so the display changes once per new tenth, skipping any
                    // that a slow frame passes over.
                    int     curTimeCount = Mathf.FloorToInt( ( Time.time - itsStartTime ) * 10.0f );
                    if ( itsTimeCount < curTimeCount ) {
                            itsTimeCount = curTimeCount;
                            if ( itsStartFlag ) {
                                    if ( 10 <= itsTimeCount ) {
                                            itsTimerDisplay.SetValue( itsTimeCount );
                                            itsStartFlag = false;
                                    }
                            } else {
                                    itsTimerDisplay.SetValue( itsTimeCount );
                                    if ( 90 * 100 <= itsTimeCount ) {  itsTimeOutSignal();  }
                            }
                    }
            }
    }

    public void StartTimer() {
            itsStartTime = Time.time;
            itsTimeCount = 0;
            itsActiveFlag = itsStartFlag = true;
            HideTimer();
    }

    public int StopTimer() {
            itsActiveFlag = false;
            return itsTimeCount;
    }

    public void HideTimer() {
            itsTimerDisplay.ResetValue();
    }

    public void SetDelegate( Action theTimeOutSignal ) {
            itsTimeOutSignal = theTimeOutSignal;
    }
}
