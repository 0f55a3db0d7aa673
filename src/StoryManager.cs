/*
 * Records which story UIDs have been completed, without duplicates. For saving, the list is
 * written as one string joined by a token and read back by Decode.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryManager {
    List<string> storyList = new List<string>();

    const string TOKEN = "*S*";

    public StoryManager () {
    }
    public void Reset () {
        storyList.Clear();
    }
    public void CompleteStory (string UID) {
        if (!storyList.Contains(UID)) {
            storyList.Add(UID);
        }
    }
    public bool Check (string UID) {
        return storyList.Contains(UID);
    }

    public string Encode () {
        string data = string.Empty;
        for (int i = 0; i < storyList.Count; i++) {
            data += storyList[i];
            if (i < storyList.Count - 1) {
                data += TOKEN;
            }
        }
        Debug.Log("E: " + data);
        return data;
    }

    /// <summary>
    /// Decode keeps entries exactly as split, repeats included. An empty string yields one empty
    /// entry, because Split returns a single element.
    /// </summary>
    public void Decode (string decodeString) {
        storyList.Clear();
        string[] split = decodeString.Split(new string[] {TOKEN}, System.StringSplitOptions.None);
        for (int i = 0; i < split.Length; i++) {
            storyList.Add(split[i]);
        }
    }
}
