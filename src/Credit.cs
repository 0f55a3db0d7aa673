using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// One block of the credits roll (pooled): the role, taken from the object's name, over its names.
/// </summary>
public class Credit : MonoBehaviour
{
    [SerializeField]
    Text roleField;
    [SerializeField]
    Text namesField;

    public List<string> names = new List<string>();

    public void Deploy()
    {
        roleField.text = name;
        namesField.text = string.Join("\n", names);
    }
}
