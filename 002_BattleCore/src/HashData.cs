/*
 * Serializable asset holding a list of text lines and a version string.
 */
using System.Collections.Generic;
using UnityEngine;

public class HashData : ScriptableObject
{
    public List<string> m_lines;

    public string m_hashVersion;
}
