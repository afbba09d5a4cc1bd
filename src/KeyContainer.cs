/*
 * Serializable pair of a string key and a string-to-string map, both created non-null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class KeyContainer
{
    public string Key = string.Empty;
    public Dictionary<string, string> Values = new Dictionary<string, string>();
}
