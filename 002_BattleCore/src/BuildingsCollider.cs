/*
 * Unity ScriptableObject asset holding named building outlines, each a Vector2 point array plus an
 * offset.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingsCollider : ScriptableObject
{
    public List<BuildingCollider> Buildings = new List<BuildingCollider>();
}

[System.Serializable]
public class BuildingCollider
{
    public string BuildName;
    public Vector2[] Paths;
    public Vector2 Offset;
}
