/*
 * Types a comic panel's dialogue out over time. Start saves the text authored in the UI field and
 * blanks the field. Show loads that text into a string sequence and schedules BeginRun after
 * runDialogueDelay. BeginRun registers Run on the UI time space. Each tick, Run reveals
 * characterPerUpdate more characters until the sequence is done.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ComicDialog : ComicObject
{
    [SerializeField]
    Text dialogueField;

    [SerializeField]
    float updateSpeed;

    [SerializeField]
    float runDialogueDelay;

    string dialougeText;

    [SerializeField]
    int characterPerUpdate = 1;
    
    KJStringSequence stringSeq = new KJStringSequence();

    void Start()
    {
        dialougeText = dialogueField.text;
        dialogueField.text = string.Empty;

        Init();
    }

    protected override void Show()
    {
        base.Show();

        stringSeq.Set(dialougeText);

        KJTime.Add(BeginRun, runDialogueDelay, 1);
    }

    void BeginRun()
    {
        KJTime.Add(KJTime.TimeSpaceType.UI, Run, gameObject);
    }

    void Run()
    {
        if (!stringSeq.isDone)
        {
            stringSeq.Step(characterPerUpdate);
            dialogueField.text = stringSeq.CurrentText;
        }
        else
        {
            // Run unregisters itself once the whole text is shown, so it stops being called each
            // tick.
            KJTime.Remove(Run);
        }
    }
}
