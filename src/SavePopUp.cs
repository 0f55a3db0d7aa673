/*
 * Shows a three-slot save or load dialog. Deploy takes a pooled popup, sets the header to the
 * mode's name and fills each plate through SetPlate. SetPlate pairs each slot with its Save or
 * Load handler and a preview profile keyed "SN1_" to "SN3_". Choosing a slot closes the popup,
 * points the shared profile at that slot's key, saves or loads it, and fades to the Map scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class SavePopUp : KJPopUpContent
{
    public enum Mode
    {
        Save,
        Load
    }

    [SerializeField]
    private SaveLoadPlate plate1;
    [SerializeField]
    private SaveLoadPlate plate2;
    [SerializeField]
    private SaveLoadPlate plate3;
    [SerializeField]
    private Text header;

    private Mode mode = Mode.Save;
    private string profileKey1 = "SN1_";
    private string profileKey2 = "SN2_";
    private string profileKey3 = "SN3_";

    private void Awake()
    {
        isCommon = false;
    }

    public static SavePopUp Deploy(Mode _mode)
    {
        // The plates are filled before KJPopUp.Deploy, so the popup already has its content when
        // it is shown.
        SavePopUp h = KJPopUp.GetNew<SavePopUp>("SavePopUp");
        h.header.text = _mode.ToString();
        h.SetPlate(h.plate1, 0, _mode);
        h.SetPlate(h.plate2, 1, _mode);
        h.SetPlate(h.plate3, 2, _mode);

        KJPopUp.Deploy(h);

        return h;
    }

    private void LoadAll()
    {

    }

    private void SetPlate(SaveLoadPlate plate, int saveLoadIndex, Mode mode)
    {
        plate.gameObject.SetActive(true);
        // Starts as Save1 so the delegate is always assigned, even when saveLoadIndex is outside 0
        // to 2.
        PELVODEX.VoidDelegate d = Save1;

        if (mode == Mode.Save)
        {
            switch (saveLoadIndex)
            {
                case 0:
                    d = Save1;
                    break;
                case 1:
                    d = Save2;
                    break;
                case 2:
                    d = Save3;
                    break;

            }
        }
        else
        {
            switch (saveLoadIndex)
            {
                case 0:
                    d = Load1;
                    break;
                case 1:
                    d = Load2;
                    break;
                case 2:
                    d = Load3;
                    break;

            }
        }
        // The slot key comes from the zero-based index, so index 1 gives "SN2_". Save and Load
        // build the same key, so the preview shows the slot that will be acted on.
        Profile profile = new Profile { UDID = "SN" + (saveLoadIndex + 1) + "_" };
        DataController.LoadPreviewFromCloud(profile);
        // The last callback runs SetPlate again with the same arguments, which rebuilds this
        // plate's preview and action.
        plate.Deploy(profile, d, delegate { SetPlate(plate, saveLoadIndex, mode); });
    }

    private void Save1()
    {
        Save(0);
    }

    private void Save2()
    {
        Save(1);
    }

    private void Save3()
    {
        Save(2);
    }

    private void Load1()
    {
        Load(0);
    }

    private void Load2()
    {
        Load(1);
    }

    private void Load3()
    {
        Load(2);
    }

    private void Load(int index)
    {
        KJPopUp.Close();
        // The slot key must be set before Load so that the shared profile reads that slot's data.
        Profile.Singleton.UDID = "SN" + (index + 1) + "_";
        Profile.Singleton.Load();

        KJCore.Singleton.Transitioner.FadeToScene("Map");
    }

    private void Save(int index)
    {
        KJPopUp.Close();
        Profile.Singleton.UDID = "SN" + (index + 1) + "_";
        Profile.Singleton.Save();

        KJCore.Singleton.Transitioner.FadeToScene("Map");
    }
}
