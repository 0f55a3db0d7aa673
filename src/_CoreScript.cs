/*
 * Uses the same UID scheme as CoreScript: CreateScript builds an empty StoryScript, names it with
 * the tag plus the next counter value (Z0_1, Z0_2 and so on) and registers it in StoryPool. Its
 * counter and tag are statics separate from CoreScript's.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class _CoreScript {
	public Dictionary<string, StoryScript> scriptDic = new Dictionary<string, StoryScript>();
	public List<StoryCharacter> storyCharacter = new List<StoryCharacter>();
	
	protected static _StoryCharacterData Sonny;
	protected static _StoryCharacterData Darkara;
	protected static _StoryCharacterData Zarion;
	protected static _StoryCharacterData ZPCI;
	protected static StoryScript script;
	
	public static void CreateCharacters()
	{
	}
	
	protected static int scriptIndex = 0;
	
	static string ScriptUID
	{
		get
		{
			scriptIndex++;
			return scriptTag + scriptIndex;
		}
	}
	
	protected static StoryScript CreateScript()
	{
		script = new StoryScript();
		script.UID = ScriptUID;
		KJSingleton<StoryPool>.Singleton.scriptList.Add(script);
		KJSingleton<StoryPool>.Singleton.scriptDic.Add(script.UID, script);
		
		return script;
	}
	
	protected static string scriptTag = "Z0_";
}
