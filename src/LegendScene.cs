/*
 * Plays the radio song on entry and moves to the Credit scene on tap or when Escape is released.
 */
using UnityEngine;

using UnityEngine.UI;

public class LegendScene : MonoBehaviour {

    #region METHODS

    void Start() {
        KJCanary.PlayRenderedMusic("RadioSong");
    }

    public void OnTap() {
        KJSingleton<KJCore>.Singleton.FadeToScene("Credit");
    }

    void Update() {
        // Escape is ignored while a pop-up is showing.
        if (KJPopUp.Singleton.IsShowing)
            return;

        if(Input.GetKeyUp(KeyCode.Escape))
            OnTap();
    }

    #endregion METHODS

    #region FIELDS

    #pragma warning disable
    [SerializeField] Text text;
    [SerializeField] Image image;
    #endregion FIELDS
    #pragma warning restore
}
