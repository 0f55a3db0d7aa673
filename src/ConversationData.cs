/*
 * One conversation entry read from the script XML; every field is a string, so callers parse
 * header_number themselves.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class ConversationData
{
    public string id;
    public string character_id;
    public string character_name;
    public string conversation;
    public string script_type;
    public string header_number;
    public string align;
}
