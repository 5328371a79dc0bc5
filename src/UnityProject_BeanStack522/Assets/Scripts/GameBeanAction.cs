/*
 * Shows one bean: Awake gives its SpriteRenderer the shared bean sprite, and ShowBean switches
 * rendering on or off without deactivating the object.
 */
using UnityEngine;

public class GameBeanAction : MonoBehaviour {
    private SpriteRenderer  itsRenderer;

    private void    Awake() {
            itsRenderer = GetComponent< SpriteRenderer >();
            itsRenderer.sprite = GameSpriteProvider.GetBean();
    }

    public void ShowBean( bool theValue ) {
            itsRenderer.enabled = theValue;
    }
}
