/*
 * Plain XML records: a chapter with its ordered conversation entries, and a character definition
 * whose align stays Right when the XML leaves it out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class _StoryScriptData
{
	public string id;
    public string name;
	
	[XmlArray("ConversationData"), XmlArrayItem("Conversation")]
	public List<ConversationData> conversationData = new List<ConversationData>();
}

public class _StoryCharacterData
{
	public string UID;
	public string IDS;
	public string name;
	public string icon;
	public StoryScript.Align align = StoryScript.Align.Right;
}
