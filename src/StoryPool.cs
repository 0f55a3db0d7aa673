/*
 * Singleton that owns the story scripts, both keyed by string and in a list. Its initialization
 * runs CoreScript.CreateCharacters first and then Zone1Script.Initialize.
 */
using UnityEngine;
using System.Collections.Generic;

using PELVODEX;

public class StoryPool : KJSingleton<StoryPool> 
{
    StoryScript script;
    StoryCharacter character;

    public Dictionary<string, StoryScript> scriptDic
        = new Dictionary<string, StoryScript>();

    public List<StoryScript> scriptList = new List<StoryScript>();

    protected override void OnInitialize()
    {
        CoreScript.CreateCharacters();
		Zone1Script.Initialize();
    }
}
