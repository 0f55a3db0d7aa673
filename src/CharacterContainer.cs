/*
 * Holds the story's character list, which XmlSerializer reads and writes under an xml root
 * element. Save writes this object to a file at the given path and replaces any file already
 * there. Load parses the bundled Resources text asset XML/character. LoadFromText parses an XML
 * string the caller passes in.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

[XmlRoot("xml")]
public class CharacterContainer
{

    /// <summary>
    /// Serialized as a Characters element with one Character child per entry.
    /// </summary>
    [XmlArray("Characters"), XmlArrayItem("Character")]
    public List<_StoryCharacterData> storyCharacter = new List<_StoryCharacterData>();

    public void Save(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(CharacterContainer));
        using (FileStream stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, this);
        }
    }

    public static CharacterContainer Load(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(CharacterContainer));
        TextAsset text = (TextAsset)Resources.Load("XML/character");
        StringReader reader = new StringReader(text.text);
        return serializer.Deserialize(reader) as CharacterContainer;
    }

    public static CharacterContainer LoadFromText(string text)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(CharacterContainer));
        return serializer.Deserialize(new StringReader(text)) as CharacterContainer;
    }
}
