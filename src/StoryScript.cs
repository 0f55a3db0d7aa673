/*
 * Builds the ordered list of StoryDialogue steps for one story script. Each Add-style method
 * appends one step holding a type, an optional character, the line text and a colour chosen by the
 * kind of step. JoinParty and LeaveParty also append an action line that names the unit they look
 * up in UnitPool. AutoSetAlign resets every speaker's TempAlign and may move one speaker across to
 * balance the two sides. FirstLeft and FirstRight then find the first speaker on each side before
 * any narration step.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryScript
{
    public string UID = string.Empty;
    public List<StoryDialogue> dialogueList = new List<StoryDialogue>();
    private Color defaultColor = new Color(0, 0, 0, 1);
    private Color narrationColor = new Color(1, 1, 1, 1);
    private Color itemColor = new Color(0, 0.1f, 0.3f, 1);
    private Color actionColor = new Color(0.5f, 0.5f, 0.5f, 1);

    public enum Align
    {
        Auto,
        Left,
        Right,
    }

    public void Add(StoryCharacter character, string line)
    {
        StoryDialogue dlg = new StoryDialogue();
        dlg.type = StoryDialogue.Type.Dialogue;
        dlg.character = character;
        dlg.line = line;

        // A null speaker marks an action line, such as the party join and leave messages; it is
        // grey where spoken lines are black.
        if (character == null)
        {
            dlg.lineColor = actionColor;
        }
        else
        {
            dlg.lineColor = defaultColor;
        }

        dialogueList.Add(dlg);
    }

    public void Add(string narrationLine)
    {
        StoryDialogue dlg = new StoryDialogue();
        dlg.type = StoryDialogue.Type.Narration;
        dlg.character = null;
        dlg.line = narrationLine;
        dlg.lineColor = narrationColor;
        dialogueList.Add(dlg);
    }

    public void AddHeader(string headerLine, int chapter = -1)
    {
        StoryDialogue dlg = new StoryDialogue();
        dlg.type = StoryDialogue.Type.Header;
        dlg.character = null;
        dlg.line = headerLine;
        dlg.chapter = chapter;
        dlg.lineColor = narrationColor;
        dialogueList.Add(dlg);
    }

    public void ExitSpeaker(Align align = Align.Left)
    {
        StoryDialogue dlg = new StoryDialogue();
        dlg.type = StoryDialogue.Type.SetSpeaker;
        dlg.character = null;
        dlg.align = align;
        dialogueList.Add(dlg);
    }

    public void Die(StoryCharacter character, string line)
    {
        StoryDialogue dlg = new StoryDialogue();
        dlg.type = StoryDialogue.Type.Die;
        dlg.character = character;
        dlg.line = line;
        dlg.lineColor = defaultColor;
        dialogueList.Add(dlg);
    }

    public void JoinParty(string UID)
    {
        StoryDialogue dlg = new StoryDialogue();
        dlg.type = StoryDialogue.Type.JoinParty;
        dlg.character = null;
        dlg.line = UID;
        dlg.logAction = true;
        dialogueList.Add(dlg);

        // The unitDic indexer throws KeyNotFoundException for a UID that is not in UnitPool, and
        // by then the JoinParty step has already been appended.
        string charName = KJSingleton<UnitPool>.Singleton.unitDic[UID].name;
        Add(null, charName + " has joined the party.");
    }

    public void LeaveParty(string UID)
    {
        StoryDialogue dlg = new StoryDialogue();
        dlg.type = StoryDialogue.Type.LeaveParty;
        dlg.character = null;
        dlg.line = UID;
        dlg.logAction = true;
        dialogueList.Add(dlg);

        // As in JoinParty, an unknown UID throws after the LeaveParty step has been appended.
        string charName = KJSingleton<UnitPool>.Singleton.unitDic[UID].name;
        Add(null, charName + " has left the party.");
    }

    public void EndCombat()
    {
        StoryDialogue dlg = new StoryDialogue();
        dlg.type = StoryDialogue.Type.EndCombat;
        dlg.character = null;
        dlg.logAction = true;
        dialogueList.Add(dlg);
    }

    public void AddTutorial(string line)
    {
        StoryDialogue dlg = new StoryDialogue();
        dlg.type = StoryDialogue.Type.Tutorial;
        dlg.character = null;
        dlg.line = line;
        dlg.logAction = true;
        dialogueList.Add(dlg);
    }

    public void AddClassSelect()
    {
        StoryDialogue dlg = new StoryDialogue();
        dlg.type = StoryDialogue.Type.SelectClass;
        dlg.logAction = true;
        dialogueList.Add(dlg);
    }

    /// <summary>
    /// Scans from the start for a speaker whose TempAlign is Left; returns null at the first
    /// Narration step, or if no such speaker exists.
    /// </summary>
    public StoryCharacter FirstLeft
    {
        get
        {
            for (int i = 0; i < dialogueList.Count; i++)
            {
                StoryDialogue dlg = dialogueList[i];

                if (dlg.type == StoryDialogue.Type.Narration)
                    return null;

                if (dlg.character != null && dlg.character.TempAlign == Align.Left)
                    return dlg.character;
            }
            return null;
        }
    }

    /// <summary>
    /// Collects up to two distinct left-aligned speakers and two distinct right-aligned ones, in
    /// order of first appearance. If one side is empty and the other has exactly two speakers, one
    /// of them is moved across by setting TempAlign. A third distinct speaker on either side
    /// cancels the move.
    /// </summary>
    public void AutoSetAlign()
    {
        StoryCharacter Aleft = null;
        StoryCharacter Bleft = null;
        StoryCharacter Aright = null;
        StoryCharacter Bright = null;

        bool ignore = false;

        for (int i = 0; i < dialogueList.Count; i++)
        {
            StoryDialogue dlg = dialogueList[i];

            if (dlg.character != null)
            {
                // Clears any side chosen by an earlier run before the new choice is made.
                dlg.character.TempAlign = Align.Auto;

                if (dlg.character.align == Align.Left)
                {
                    if (Aleft == null)
                        Aleft = dlg.character;
                    else if (Bleft == null && dlg.character != Aleft)
                        Bleft = dlg.character;

                    // A third distinct left speaker means both left slots are already taken, so no
                    // speaker is moved.
                    if (Aleft != null && Bleft != null
                        && dlg.character != Aleft
                        && dlg.character != Bleft)
                    {
                        ignore = true;
                    }
                }

                if (dlg.character.align == Align.Right)
                {
                    if (Aright == null)
                        Aright = dlg.character;
                    else if (Bright == null && dlg.character != Aright)
                        Bright = dlg.character;

                    if (Aright != null && Bright != null
                        && dlg.character != Aright
                        && dlg.character != Bright)
                    {
                        ignore = true;
                    }
                }
            }
        }

        if (!ignore)
        {
            // Only the left side is used and it has two speakers, so one goes right; Sonny stays
            // left. Sonny then Darkara sends Darkara right, and Darkara then Sonny also sends
            // Darkara (Aleft) right.
            if (Aright == null && Bleft != null)
            {
                if (Bleft.name == "Sonny")
                    Aleft.TempAlign = Align.Right;
                else
                    Bleft.TempAlign = Align.Right;
            }
            // Only the right side is used and it has two speakers, so the second one moves left.
            if (Aleft == null && Bright != null)
            {
                Bright.TempAlign = Align.Left;
            }
        }
    }

    /// <summary>
    /// Mirror of FirstLeft for speakers whose TempAlign is Right.
    /// </summary>
    public StoryCharacter FirstRight
    {
        get
        {
            for (int i = 0; i < dialogueList.Count; i++)
            {
                StoryDialogue dlg = dialogueList[i];

                if (dlg.type == StoryDialogue.Type.Narration)
                    return null;

                if (dlg.character != null && dlg.character.TempAlign == Align.Right)
                    return dlg.character;
            }
            return null;
        }
    }

    public int Length
    {
        get
        {
            return dialogueList.Count;
        }
    }
}
