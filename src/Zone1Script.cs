/*
 * Builds the story scripts at load time from the bundled XML. CoreScript holds the current script
 * and a counter used for generated UIDs, and CreateScript registers each new script in StoryPool's
 * list and dictionary. Zone1Script.Initialize walks every chapter in the script XML and creates a
 * script named after it. It then turns each conversation entry into the StoryScript call for its
 * script_type, resolving character ids through GetCharacterData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
public class CoreScript {
	protected static StoryCharacter Sonny;
	protected static StoryCharacter Darkara;
    protected static StoryCharacter Zarion;
	protected static StoryCharacter ZPCI;
	protected static StoryScript script;

	public static void CreateCharacters()
	{
		Sonny = new StoryCharacter("Sonny", "UnitSonny2", StoryScript.Align.Left, "");
		Darkara = new StoryCharacter("Darkara", "UnitZPCI", StoryScript.Align.Left, "");
		Zarion = new StoryCharacter("Zarion", "Unit7", StoryScript.Align.Right, "");
		ZPCI = new StoryCharacter("ZPCI Elite", "UnitZPCI2", StoryScript.Align.Right, "");
	}

	protected static int scriptIndex = 0;
	
	/// <summary>
	/// Each read adds one to the shared counter, so successive reads give Z0_1 and Z0_2; once
	/// Initialize changes the tag they give Z1_n.
	/// </summary>
	static string ScriptUID
	{
		get
		{
			scriptIndex++;
			return scriptTag + scriptIndex;
		}
	}
	
	protected static StoryScript CreateScript(string UID = "")
	{
		script = new StoryScript();
		// An empty UID gets a generated one. A UID already in scriptDic makes Dictionary.Add
		// throw, after the script has already been added to scriptList.
		script.UID = (UID == string.Empty) ? ScriptUID : UID;
		KJSingleton<StoryPool>.Singleton.scriptList.Add(script);
		KJSingleton<StoryPool>.Singleton.scriptDic.Add(script.UID, script);
		
		return script;
	}

	protected static string scriptTag = "Z0_";
}

public class Zone1Script : CoreScript
{
    public static StoryCharacter storyCharacter = new StoryCharacter(string.Empty, string.Empty, StoryScript.Align.Right, string.Empty);
    public static _StoryCharacterData characterData = new _StoryCharacterData();
    public static Dictionary<string, StoryCharacter> _CharDict = new Dictionary<string, StoryCharacter>();

    /// <summary>
    /// Parses the character XML again on every call and keeps the entry whose UID matches. The
    /// StoryCharacter built for each UID is cached in _CharDict, so repeated lookups return the
    /// same instance, which matters because AutoSetAlign compares speakers with !=. Returns null
    /// for an unknown id.
    /// </summary>
    public static StoryCharacter GetCharacterData(string id)
    {
        CharacterContainer container = CharacterContainer.Load("character");
        StoryCharacter storyChar = null;
        _StoryCharacterData data = null;
        foreach (_StoryCharacterData entry in container.storyCharacter)
        {
            // The loop does not break, so if UIDs repeat the last match wins.
            if (entry.UID == id)
            {
                data = entry;
            }
        }

        if (data != null)
        {
            if (!_CharDict.ContainsKey(data.UID))
                _CharDict[data.UID] = new StoryCharacter(data.name, data.icon, data.align, data.IDS);
            storyChar = _CharDict[data.UID];
        }

        return storyChar;
    }

    public static void Initialize()
    {
        // Set before any CreateScript call, so generated UIDs read Z1_n.
        scriptTag = "Z1_";
        ScriptContainer scriptList = ScriptContainer.Load("script");
        foreach (_StoryScriptData data in scriptList.storyScript)
        {
            CreateScript(data.name);
            // CreateScript leaves the new script in the static field, and the loop works on this
            // local copy.
            StoryScript story = script;
            foreach (ConversationData conversationData in data.conversationData)
            {
                // script_type values not listed below fall through the switch and add nothing.
                switch (conversationData.script_type)
                {
                    case "Dialogue":
                        // A character_id of "-1" marks a line with no speaker, which is added as a
                        // grey action line.
                        if (conversationData.character_id != "-1")
                        {
                            storyCharacter = GetCharacterData(conversationData.character_id);
                            story.Add(storyCharacter, conversationData.conversation);
                        }
                        else
                        {
                            story.Add(null, conversationData.conversation);
                        }
                        break;
                    case "Narration":
                        story.Add(conversationData.conversation);
                        break;
                    case "Header":
                        // int.Parse throws if header_number is missing or not a number.
                        story.AddHeader(conversationData.conversation, int.Parse(conversationData.header_number));
                        break;
                    case "SetSpeaker":
                        break;
                    case "Die":
                        storyCharacter = GetCharacterData(conversationData.character_id);
                        story.Die(storyCharacter, conversationData.conversation);
                        break;
                    case "JoinParty":
                        storyCharacter = GetCharacterData(conversationData.character_id);
                        // Passes the character's IDS, which StoryScript uses as the UnitPool key;
                        // an unknown character_id leaves storyCharacter null, so reading IDS
                        // throws.
                        story.JoinParty(storyCharacter.IDS);
                        break;
                    case "LeaveParty":
                        storyCharacter = GetCharacterData(conversationData.character_id);
                        story.LeaveParty(storyCharacter.IDS);
                        break;
                    case "EndCombat":
                        story.EndCombat();
                        break;
                    case "Tutorial":
                        story.AddTutorial(conversationData.conversation);
                        break;
                    case "SelectClass":
                        story.AddClassSelect();
                        break;
                    case "ExitSpeaker":
                        Debug.Log("ExitSpeaker: " + conversationData.align);
                        // Any value other than exactly "Left", an empty one included, makes the
                        // right speaker exit.
                        if (conversationData.align == "Left")
                        {
                            story.ExitSpeaker(StoryScript.Align.Left);
                        }
                        else
                        {
                            story.ExitSpeaker(StoryScript.Align.Right);
                        }
                        break;
                }
          
            }
        }
    }
}
