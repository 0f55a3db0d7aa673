/*
 * Initializes the pop-up, audio and profile singletons on start, and fades to the Map scene when
 * start is pressed.
 */
using UnityEngine;

public class LandingScene : MonoBehaviour {

    #region CONSTRUCTORS

    #endregion CONSTRUCTORS

    #region METHODS

    void Start() {
        KJPopUp.Singleton.Initialize();

		KJCanary.Singleton.Initialize();
		Profile.Singleton.Initialize();
    }

    public void OnPressStart() {
        KJCore.Singleton.FadeToScene("Map");
    }
    
    #endregion METHODS

}
