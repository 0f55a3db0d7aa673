using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays a StoryScript from StoryPool one step per tap: dialogue with the speakers' portraits on
/// their sides, narration and headers on the narration holder, and the party changes the script
/// asks for. After the last step the story is recorded as seen and onDone runs.
/// </summary>
public class StoryPopup : KJPopUpContent, IPointerClickHandler
{
    [SerializeField]
    VStoryCharacter leftCharacter;
    [SerializeField]
    VStoryCharacter rightCharacter;
    [SerializeField]
    GameObject dialogueHolder;
    [SerializeField]
    Text nameField;
    [SerializeField]
    Text lineField;
    [SerializeField]
    VNarrationHolder narrationHolder;

    StoryScript script;
    KJ.VoidDelegate onDone;
    int step = -1;

    const float narrationFadeTime = 0.5f;

    public static StoryPopup Deploy(string storyUID, KJ.VoidDelegate onDone = null)
    {
        StoryPopup p = KJPopUp.GetNew<StoryPopup>("StoryPopup");
        p.script = KJSingleton<StoryPool>.Singleton.scriptDic[storyUID];
        p.onDone = onDone;
        KJPopUp.Deploy(p);

        // The opening speakers stand on their sides from the start, dimmed until they speak.
        p.script.AutoSetAlign();
        p.leftCharacter.Reset();
        p.rightCharacter.Reset();
        p.leftCharacter.Set(p.script.FirstLeft);
        p.rightCharacter.Set(p.script.FirstRight);
        p.leftCharacter.Darken();
        p.rightCharacter.Darken();

        p.OnPress();
        return p;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnPress();
    }

    /// <summary>
    /// Shows the next line; action steps run at once and move on to the following step.
    /// </summary>
    public void OnPress()
    {
        step++;
        if (step >= script.Length)
        {
            End();
            return;
        }

        StoryDialogue dlg = script.dialogueList[step];
        switch (dlg.type)
        {
            case StoryDialogue.Type.Dialogue:
            case StoryDialogue.Type.Die:
            case StoryDialogue.Type.Tutorial:
                ShowLine(dlg);
                break;
            case StoryDialogue.Type.Narration:
            case StoryDialogue.Type.Header:
                ShowNarration(dlg);
                break;
            case StoryDialogue.Type.SetSpeaker:
                SideOf(dlg.align).Exit();
                OnPress();
                break;
            case StoryDialogue.Type.JoinParty:
                Profile.Singleton.unitManager.UnlockUnit(dlg.line);
                OnPress();
                break;
            case StoryDialogue.Type.LeaveParty:
                Profile.Singleton.unitManager.SetUnitInactive(dlg.line);
                Profile.Singleton.unitManager.LockUnit(dlg.line);
                OnPress();
                break;
            default:
                OnPress();
                break;
        }
    }

    VStoryCharacter SideOf(StoryScript.Align align)
    {
        return align == StoryScript.Align.Left ? leftCharacter : rightCharacter;
    }

    /// <summary>
    /// The speaker steps in on its side and is lit; the other side dims. A line with no speaker
    /// (an action or a tutorial hint) dims both.
    /// </summary>
    void ShowLine(StoryDialogue dlg)
    {
        narrationHolder.gameObject.SetActive(false);
        dialogueHolder.SetActive(true);
        nameField.text = string.Empty;
        lineField.text = dlg.line;
        lineField.color = dlg.lineColor;

        if (dlg.character == null)
        {
            leftCharacter.Darken();
            rightCharacter.Darken();
            return;
        }

        VStoryCharacter speaker = SideOf(dlg.character.TempAlign);
        VStoryCharacter other = speaker == leftCharacter ? rightCharacter : leftCharacter;
        speaker.Set(dlg.character);
        speaker.Lighten();
        other.Darken();
        nameField.text = dlg.character.name;

        if (dlg.type == StoryDialogue.Type.Die)
        {
            speaker.Die();
        }
    }

    /// <summary>
    /// Narration clears the stage and fades in over it; a header also shows its chapter.
    /// </summary>
    void ShowNarration(StoryDialogue dlg)
    {
        dialogueHolder.SetActive(false);
        leftCharacter.Reset();
        rightCharacter.Reset();
        narrationHolder.gameObject.SetActive(true);

        bool isHeader = dlg.type == StoryDialogue.Type.Header;
        narrationHolder.narrationField.text = isHeader ? string.Empty : dlg.line;
        narrationHolder.headerField.text = isHeader ? dlg.line : string.Empty;
        narrationHolder.chapterText.text = isHeader && dlg.chapter >= 0 ? "CHAPTER " + dlg.chapter : string.Empty;

        narrationHolder.Color = new Color(1, 1, 1, 0);
        KJTween.ColorTo(narrationHolder, dlg.lineColor, narrationFadeTime);
    }

    void End()
    {
        Profile.Singleton.storyManager.CompleteStory(script.UID);
        KJPopUp.Close();
        // A tutorial chain's end story gives back the input the chain kept locked.
        if (!KJSingleton<TutorialController>.Singleton.TutorialInProgress)
        {
            KJInput.Unlock();
        }
        if (onDone != null)
        {
            onDone();
        }
    }
}
