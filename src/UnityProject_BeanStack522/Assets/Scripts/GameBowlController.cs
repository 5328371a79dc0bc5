/*
 * Shows a bowl of 19 bean slots laid out as rows of 3, 4, 5, 4 and 3, and reports clicks on the
 * bowl by its id. Awake sets the sprites and hooks the click receiver, but Setup must run before
 * ShowBeans or a click, since it fills the bean array and the callback. ShowBeans turns on a
 * random subset of slots, and ShowFail flashes an overlay for half a second.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameBowlController : MonoBehaviour {
    private int         itsId;
    private GameObject  itsFailDisplay;
    private int         itsBeanCount;
    private Action< int >   itsClickSignal;
    private GameBeanAction[] itsBean = new GameBeanAction[ 19 ];
    /// <summary>
    /// Supplies a shuffled slot order so the same bean count lands in different slots on each call.
    /// </summary>
    private RandomOrder itsPlaceOrder = new RandomOrder( 19 );

    private void    Awake() {
            itsFailDisplay = transform.Find( "FailDisplay" ).gameObject;
            itsFailDisplay.GetComponent< SpriteRenderer >().sprite = GameSpriteProvider.GetFail();
            GetComponent< SpriteRenderer >().sprite = GameSpriteProvider.GetBowl();
            GetComponent< MouseClickReceiver >().SetDelegate( MouseClicked );
    }

    public void ShowBeans( int theCount ) {
            // The full hide pass is skipped when no beans are showing; Setup hides every bean as
            // it creates them.
            if ( 0 < itsBeanCount ) {
                    for ( int  i = 0; i < 19; i++ ) {
                            itsBean[i].ShowBean( false );
                    }
            }
            itsBeanCount = theCount;
            // A count of zero or less leaves every slot hidden; the first theCount entries of the
            // shuffled order pick the visible slots, for example 5 shows five random slots out of
            // 19.
            if ( 0 < itsBeanCount ) {
                    itsPlaceOrder.ShuffleOrder();
                    for ( int  i = 0; i < itsBeanCount; i++ ) {
                            itsBean[ itsPlaceOrder[i] ].ShowBean( true );
                    }
            }
    }

    public void ShowFail() {
            // Each call starts its own coroutine, so overlapping calls each hide the overlay 0.5
            // seconds after their own start.
            StartCoroutine( FailSequence() );
    }

    private IEnumerator FailSequence() {
            itsFailDisplay.SetActive( true );
            yield return new WaitForSeconds( 0.5f );
            itsFailDisplay.SetActive( false );
    }

    private void    MouseClicked( int theButton) {
            // The mouse button is ignored; only the bowl id is passed on, letting one callback
            // tell bowls apart.
            itsClickSignal( itsId );
    }

    public void Setup( int theId, GameObject theBeanPrefab, Action<int> theClickSignal ) {
            itsId = theId;
            itsClickSignal = theClickSignal;
            {
                    Transform theTransform = transform;
                    // Local function that captures the prefab and this transform, so each bean
                    // becomes a child of the bowl.
                    void    MakeBean( int theIndex, float thePosX, float thePosY ) {
                            GameObject go = Instantiate( theBeanPrefab, theTransform );
                            // The D2 format gives names Bean_00 to Bean_18.
                            go.name = "Bean_" + theIndex.ToString( "D2" );
                            // The -0.1 z offset keeps beans off the bowl's own depth plane.
                            go.transform.localPosition = new Vector3( thePosX, thePosY, -0.1f );
                            itsBean[theIndex] = go.GetComponent< GameBeanAction >();
                            itsBean[theIndex].ShowBean( false );
                    }
                    // Neighbours in a row sit 0.11547 apart, and adjacent rows, 0.1 apart
                    // vertically, are shifted by half that spacing (0.057735), which interlocks
                    // them.
                    MakeBean(  0, -0.11547f, -0.2f );
                    MakeBean(  1,  0.0f,     -0.2f );
                    MakeBean(  2,  0.11547f, -0.2f );
                    MakeBean(  3, -0.17321f, -0.1f );
                    MakeBean(  4, -0.057735f,-0.1f );
                    MakeBean(  5,  0.057735f,-0.1f );
                    MakeBean(  6,  0.17321f, -0.1f );
                    MakeBean(  7, -0.23094f,  0.0f );
                    MakeBean(  8, -0.11547f,  0.0f );
                    MakeBean(  9,  0.0f,      0.0f );
                    MakeBean( 10,  0.11547f,  0.0f );
                    MakeBean( 11,  0.23094f,  0.0f );
                    MakeBean( 12, -0.17321f,  0.1f );
                    MakeBean( 13, -0.057735f, 0.1f );
                    MakeBean( 14,  0.057735f, 0.1f );
                    MakeBean( 15,  0.17321f,  0.1f );
                    MakeBean( 16, -0.11547f,  0.2f );
                    MakeBean( 17,  0.0f,      0.2f );
                    MakeBean( 18,  0.11547f,  0.2f );
            }
    }
}
