using UnityEngine;

/// <summary>
/// Session state handed between scenes: the kind and result of the last fight, the story and
/// comic to play next, and the scene left last.
/// </summary>
public class GlobalManager
{
    public bool isTraining;
    public bool wonFight;
    public string comicPanel;
    public bool playAllComic;
    public string storyScript;
    public KJ.VoidDelegate onStoryDone;
    public Zone zoneStory;
    public Zone zoneComic;
    public string previousScene;

    Texture2D _cursorTexture;
    public Texture2D CursorTexture
    {
        get
        {
            if (_cursorTexture == null)
            {
                _cursorTexture = Resources.Load<Texture2D>("Cursor");
            }
            return _cursorTexture;
        }
    }

    /// <summary>
    /// The Story scene plays storyScript and then calls onDone (the Map when null).
    /// </summary>
    public void GoToStoryScene(string script, KJ.VoidDelegate onDone)
    {
        storyScript = script;
        onStoryDone = onDone;
        KJSingleton<KJCore>.Singleton.FadeToScene("Story");
    }
}
