/*
 * Answers map-position queries for wonders and monster activity sites from configuration data.
 * InitConfig builds one WonderLocationRange per wonder location whose type exists in the wonder
 * table and copies the monster activity entries; the two counts it records bound every later
 * lookup. GetLandTypeByPos returns a numeric land code for a tile, GetNpcTileId maps any tile of a
 * site's center footprint to the tile id of its anchor corner, and the other queries return the
 * wonder range or its picture. Only GetLandTypeByPos triggers InitConfig on its own; the others
 * find nothing until it has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using LitJson;
using Newtonsoft.Json;
using System.IO.Compression;
using Ionic.Zip;
using Ionic.Zlib;

public class WonderHelper : Singleton<WonderHelper>
{
    List<WonderLocationRange> _rangeList = new List<WonderLocationRange>();
    List<MonsterActivityLocationSt> _monsterList = new List<MonsterActivityLocationSt>();
    int _wonderListCount = 0;
    int _monsterListCount = 0;

    public WonderHelper()
    {
    }

    public void InitConfig()
    {
        // The counts act as the initialized flag, so the lists are built once; if both come out
        // empty, the next call builds them again.
        if (_wonderListCount > 0 || _monsterListCount > 0)
        {
            return;
        }

        _rangeList.Clear();
        Dictionary<int, WonderSt> _dicWonder = Singleton<ConfigManager>.Instance.DicWonder;
        Dictionary<int, WonderLocationSt> _dicWonderLocation = Singleton<ConfigManager>.Instance.DicWonderLocation;
        foreach (var item in _dicWonderLocation)
        {
            WonderSt temp;
            // A location whose wondersType has no entry in the wonder table gets no range and is
            // absent from every query.
            _dicWonder.TryGetValue(item.Value.wondersType, out temp);
            if (temp != null)
            {
                WonderLocationRange range = new WonderLocationRange();
                range.InitData(item.Value, temp);
                _rangeList.Add(range);
            }
        }
        _wonderListCount = _rangeList.Count;

        InitMonsterBoss();
        // _monsterListCount is set only here, so a later direct InitMonsterBoss call leaves
        // lookups using the old count.
        _monsterListCount = _monsterList.Count;
    }

    public List<WonderLocationRange> GetAllWonders()
    {
        return _rangeList;
    }

    /// <summary>
    /// Wonders are checked in list order before any monster site, and within each wonder the small
    /// zone before the mid zone, so the first match wins. Wonder zones are half-open [Start, End),
    /// while monster areas include their last tile.
    /// </summary>
    public int GetLandTypeByPos(Vector2 mapPos)
    {
        if (_wonderListCount == 0 && _monsterListCount == 0)
        {
            InitConfig();
        }

        for (int i = 0; i < _wonderListCount; i++) 
        {
            WonderLocationRange temp = _rangeList[i];

            if (mapPos.x >= temp.Start3.x && mapPos.x < temp.End3.x && mapPos.y >= temp.Start3.y && mapPos.y < temp.End3.y)
            {
                // The exact Start4 corner, the anchor of the 2x2 NPC block, gets 50 or 51 by
                // wonder type; every other small-zone tile gets 52.
                if (mapPos.x == temp.Start4.x && mapPos.y == temp.Start4.y)
                {
                    return temp.WonderType == 1 ? 50 : 51;
                }
                return 52;
            }

            // Tiles of the mid zone not already caught by the small-zone test get 54 for type 1
            // and 53 otherwise.
            if (mapPos.x >= temp.Start2.x && mapPos.x < temp.End2.x && mapPos.y >= temp.Start2.y && mapPos.y < temp.End2.y)
            {
                return temp.WonderType == 1 ? 54 : 53;
            }
        }

        for (int i = 0; i < _monsterListCount; i++)
        {
            MonsterActivityLocationSt temp = _monsterList[i];

            if (mapPos.x == temp.baseCoordinate.x && mapPos.y == temp.baseCoordinate.y)
            {
                return 60;
            }

            // Inclusive end: forbiddenCoordinate (10,20) with size (3,3) covers x 10 to 12 and y
            // 20 to 22. Forbidden (62) is tested before snow (61), so a tile in both reads as
            // forbidden.
            int temp1 = temp.forbiddenCoordinate.x + temp.forbiddenSize.x - 1;
            int temp2 = temp.forbiddenCoordinate.y + temp.forbiddenSize.y - 1;
            if (mapPos.x >= temp.forbiddenCoordinate.x && mapPos.x <= temp1 && mapPos.y >= temp.forbiddenCoordinate.y && mapPos.y <= temp2)
            {
                return 62;
            }

            int temp3 = temp.snowCoordinate.x + temp.snowSize.x - 1;
            int temp4 = temp.snowCoordinate.y + temp.snowSize.y - 1;
            if (mapPos.x >= temp.snowCoordinate.x && mapPos.x <= temp3 && mapPos.y >= temp.snowCoordinate.y && mapPos.y <= temp4)
            {
                return 61;
            }
        }

        return 0;
    }

    /// <summary>
    /// Every tile in a wonder's 2x2 NPC block or a monster base area maps to the tile id of that
    /// block's or area's first corner; other tiles give 0.
    /// </summary>
    public int GetNpcTileId(Vector2 mapPos)
    {
        for (int i = 0; i < _wonderListCount; i++)
        {
            WonderLocationRange temp = _rangeList[i];

            if (mapPos.x >= temp.Start4.x && mapPos.x < temp.End4.x && mapPos.y >= temp.Start4.y && mapPos.y < temp.End4.y)
            {
                return MapUtil.GetTileId((int)temp.Start4.x, (int)temp.Start4.y);
            }
        }

        for (int i = 0; i < _monsterListCount; i++)
        {
            MonsterActivityLocationSt temp = _monsterList[i];

            int temp1 = temp.baseCoordinate.x + temp.baseSize.x - 1;
            int temp2 = temp.baseCoordinate.y + temp.baseSize.y - 1;
            if (mapPos.x >= temp.baseCoordinate.x && mapPos.x <= temp1 && mapPos.y >= temp.baseCoordinate.y && mapPos.y <= temp2)
            {
                return MapUtil.GetTileId(temp.baseCoordinate.x, temp.baseCoordinate.y);
            }
        }

        return 0;
    }

    public WonderLocationRange GetWonderLocationByPos(Vector2 mapPos)
    {
        for (int i = 0; i < _wonderListCount; i++)
        {
            WonderLocationRange temp = _rangeList[i];

            if (mapPos.x >= temp.Start4.x && mapPos.x < temp.End4.x && mapPos.y >= temp.Start4.y && mapPos.y < temp.End4.y)
            {
                return temp;
            }
        }

        return null;
    }

    /// <summary>
    /// Only the exact Start4 corner returns the picture; all other positions, including the rest of
    /// the 2x2 block, return an empty string.
    /// </summary>
    public string GetPictureByPos(Vector2 mapPos)
    {
        for (int i = 0; i < _wonderListCount; i++)
        {
            WonderLocationRange temp = _rangeList[i];

            if (mapPos.x >= temp.Start3.x && mapPos.x < temp.End3.x && mapPos.y >= temp.Start3.y && mapPos.y < temp.End3.y)
            {
                if (mapPos.x == temp.Start4.x && mapPos.y == temp.Start4.y)
                {
                    return temp.Picture;
                }
            }
        }

        return "";
    }

    public void InitMonsterBoss()
    {
        _monsterList.Clear();
        Dictionary<int, MonsterActivityLocationSt> dic = Singleton<ConfigManager>.Instance.DicMonsterActivityLocation;

        foreach (var item in dic)
        {
            _monsterList.Add(item.Value);
        }
    }
}

/// <summary>
/// Four nested rectangles on map tiles: zone 1 is the big area at the configured coordinate, zones
/// 2 and 3 are the mid and small areas centered in it, and zone 4 is the 2x2 NPC block centered in
/// zone 3. The queries treat each End as exclusive.
/// </summary>
public class WonderLocationRange
{
    const int NPC_SIZE = 2; //Npc的大小2*2

    public Vector2 Start1;
    public Vector2 Start2;
    public Vector2 Start3;
    public Vector2 Start4;

    public Vector2 End1;
    public Vector2 End2;
    public Vector2 End3;
    public Vector2 End4;

    public int WonderId;
    public int WonderType;
    public string Picture;
    public string PictureIcon;
    public string Name;
    public List<Vector2_Int> WarTime;
    public List<Vector2_Int> Buff;


    public WonderLocationRange()
    {

    }

    public void InitData(WonderLocationSt wonderLocationList, WonderSt wonderList)
    {
        this.Start1.x = wonderLocationList.coordinateX;
        this.Start1.y = wonderLocationList.coordinateY;

        this.End1.x = this.Start1.x + wonderList.incidenceBig.x;
        this.End1.y = this.Start1.y + wonderList.incidenceBig.y;

        // Worked example: coordinate (100,100), big 10, mid 6 and small 4 give zone 1 from 100 to
        // 110, zone 2 from 102 to 108, zone 3 from 103 to 107 and zone 4 from 104 to 106 on each
        // axis.
        this.Start2.x = this.Start1.x + (wonderList.incidenceBig.x - wonderList.incidenceMid.x) / 2;
        this.Start2.y = this.Start1.y + (wonderList.incidenceBig.y - wonderList.incidenceMid.y) / 2;

        this.End2.x = this.Start2.x + wonderList.incidenceMid.x;
        this.End2.y = this.Start2.y + wonderList.incidenceMid.y;

        this.Start3.x = this.Start1.x + (wonderList.incidenceBig.x - wonderList.incidenceSmall.x) / 2;
        this.Start3.y = this.Start1.y + (wonderList.incidenceBig.y - wonderList.incidenceSmall.y) / 2;

        this.End3.x = this.Start3.x + wonderList.incidenceSmall.x;
        this.End3.y = this.Start3.y + wonderList.incidenceSmall.y;

        this.Start4.x = this.Start3.x + (wonderList.incidenceSmall.x - NPC_SIZE) / 2;
        this.Start4.y = this.Start3.y + (wonderList.incidenceSmall.y - NPC_SIZE) / 2;

        this.End4.x = this.Start4.x + NPC_SIZE;
        this.End4.y = this.Start4.y + NPC_SIZE;

        this.WonderId = wonderLocationList.id;
        this.WonderType = wonderLocationList.wondersType;
        this.Picture = wonderLocationList.picture;
        this.Name = wonderLocationList.name;
        this.WarTime = wonderLocationList.warTime;
        this.Buff = wonderLocationList.buff;
        this.PictureIcon = wonderLocationList.pictureMap;
    }
}
