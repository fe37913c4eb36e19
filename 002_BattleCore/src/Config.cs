/*
 * Declares two data-only types: FormationSt, a serializable record holding an id, a name and one
 * list of Vector3_Float values per unit kind and side, and ConfigAttribute, an attribute carrying
 * a table name, a config type and two key names. Neither type does more than store these values.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

[Serializable]
public class FormationSt
{
    public int id { get; set; }

    public string name { get; set; }

    public List<Vector3_Float> infantryLeft { get; set; }

    public List<Vector3_Float> cavalryLeft { get; set; }

    public List<Vector3_Float> archerLeft { get; set; }

    public List<Vector3_Float> slingLeft { get; set; }

    public List<Vector3_Float> infantryRight { get; set; }

    public List<Vector3_Float> cavalryRight { get; set; }

    public List<Vector3_Float> archerRight { get; set; }

    public List<Vector3_Float> slingRight { get; set; }

    /// <summary>
    /// Only the right side has the trapNuChe, trapRockMan and heroInWall lists; none of them has a
    /// left counterpart.
    /// </summary>
    public List<Vector3_Float> trapNuCheRight { get; set; }

    public List<Vector3_Float> trapRockManRight { get; set; }

    public List<Vector3_Float> heroLeft { get; set; }

    public List<Vector3_Float> heroRight { get; set; }

    public List<Vector3_Float> heroInWallRight { get; set; }
}

public class ConfigAttribute : Attribute
{
    public string table { get; private set; }

    public string keyName { get; private set; }

    public string doubleKeyName { get; private set; }

    public EConfigType configType { get; private set; }

    /// <summary>
    /// The properties have private setters, so only this constructor sets them; for example,
    /// [Config("x")] gives configType Csv, keyName "id" and doubleKeyName "id2".
    /// </summary>
    public ConfigAttribute(string table, EConfigType type = EConfigType.Csv, string keyName = "id", string doubleKeyName = "id2")
    {
        this.table = table;
        this.keyName = keyName;
        this.doubleKeyName = doubleKeyName;

        configType = type;
    }
}
