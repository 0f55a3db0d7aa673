/*
 * Holds the data for one story script entry: its type, speaker, text, colour, alignment and
 * chapter. isAction returns false for Dialogue, Narration, Header and Die, and true for every
 * other type.
 */
using UnityEngine;
using System;

public class StoryDialogue
{
    public enum Type
    {
        Dialogue,
        Narration,
        Header,
        SetSpeaker,
        Die,
        JoinParty,
        LeaveParty,
        EndCombat,
        Tutorial,
        SelectClass
    }

    public Type type;

    public StoryCharacter character;

    public string line;

    public Color lineColor = new Color(1f, 1f, 1f, 1f);

    public StoryScript.Align align;

    public bool logAction = false;

    /// <summary>
    /// A chapter of -1 is the default for entries that never set one.
    /// </summary>
    public int chapter = -1;

    public bool isAction
    {
        get
        {
			if(type == Type.Dialogue || 
				type == Type.Narration || type == Type.Header || type == Type.Die)
			{
				return false;
			}
			
			return true;
        }
    }
}
