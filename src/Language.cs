/*
 * Serializable containers for one language: its name, a numeric ID and a list of key/value text
 * pairs.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Language
{
    public string languageString;
    public int languageID;
    public List<TextKeyValue> textKeyValueList = new List<TextKeyValue>();
}

[System.Serializable]
public class TextKeyValue
{
    public string key;
    public string value;
}
