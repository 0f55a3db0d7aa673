/*
 * Tracks a completed flag for each tutorial chain key from TutorialPool, all starting as false.
 * Encode writes each pair as key, TOKEN2, True or False and joins the pairs with TOKEN. Decode
 * reverses this, updating only keys that already exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager {
    public Dictionary<string, bool> tutorialDict = new Dictionary<string, bool>();

    const string TOKEN = "*X*";
    const string TOKEN2 = "*T*";

    public TutorialManager () {
        CopyTutorialKeys(KJSingleton<TutorialPool>.Singleton.tutorialChainDict);
    }

    /// <summary>
    /// Clearing first lets the method be called again without a duplicate-key exception.
    /// </summary>
    public void CopyTutorialKeys (Dictionary<string, TutorialChain> chainDic) {
        tutorialDict.Clear();
        foreach (string UID in chainDic.Keys) {
            tutorialDict.Add(UID, false);
        }
    }

    public void Reset () {
        // Iterates over a copy of the keys, so the dictionary is not changed while its key
        // collection is being enumerated.
        foreach (string key in new List<string>(tutorialDict.Keys)) {
            tutorialDict[key] = false;
        }
    }

    public void CompleteTutorial (string UID) {
        // The indexer setter adds a UID it does not yet have, and Encode then saves that entry.
        tutorialDict[UID] = true;
    }

    public bool CheckTutorial (string UID) {
        // An unknown UID throws KeyNotFoundException instead of returning false.
        return tutorialDict[UID];
    }

    public string Encode () {
        string data = string.Empty;
        int count = 0;
        foreach (KeyValuePair<string, bool> kvp in tutorialDict) {
            // bool.ToString gives "True" or "False", which bool.Parse in Decode reads back.
            data += kvp.Key + TOKEN2 + kvp.Value.ToString();
            if (count < tutorialDict.Count - 1) {
                data += TOKEN;
            }
            count++;
        }
        return data;
    }

    /// <summary>
    /// Unknown keys are skipped, so stale saves cannot add tutorials. An empty string fails because
    /// entry[1] is missing.
    /// </summary>
    public void Decode (string decodeString) {
        string[] split = decodeString.Split(new string[] {TOKEN}, System.StringSplitOptions.None);
        for (int i = 0; i < split.Length; i++) {
            string[] entry = split[i].Split(new string[] {TOKEN2}, System.StringSplitOptions.None);
            string UID = entry[0];
            bool isComplete = bool.Parse(entry[1]);
            if (tutorialDict.ContainsKey(UID)) {
                tutorialDict[UID] = isComplete;
            }
        }
    }
}
