/*
 * Holds the story chapters, which XmlSerializer reads and writes under an xml root element. Save
 * writes this object to a file at the given path and replaces any file already there. Load parses
 * the bundled Resources text asset XML/script. LoadFromText parses an XML string the caller passes
 * in.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("xml")]
public class ScriptContainer
{
    /// <summary>
    /// Serialized as a chapters element with one chapter child per script.
    /// </summary>
    [XmlArray("chapters"), XmlArrayItem("chapter")]
    public List<_StoryScriptData> storyScript = new List<_StoryScriptData>();

    public void Save(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(ScriptContainer));
        using (FileStream stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, this);
        }
    }

    public static ScriptContainer Load(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(ScriptContainer));
        TextAsset text = (TextAsset)Resources.Load("XML/script");
        StringReader reader = new StringReader(text.text);
        return serializer.Deserialize(reader) as ScriptContainer;
    }

    public static ScriptContainer LoadFromText(string text)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(ScriptContainer));
        return serializer.Deserialize(new StringReader(text)) as ScriptContainer;
    }
}
