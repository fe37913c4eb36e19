/*
 * Answers questions about image names using string settings pulled from Lua and cached per key.
 * Each public query first calls PostLoadConfig, which builds three lookup tables from those
 * settings once, so the first query of any kind triggers the Lua reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BasicLoader
{
    string[] _grassLandImgs;
    Dictionary<string, int> _dicPivotLeftImg;
    Dictionary<string, int> _dicNpcBuildLand;
    Dictionary<string, Vector2> _dicCityFlagOffset;
    Dictionary<string, string> _dicBasic;
    /// <summary>
    /// Set only after all three tables are built, so a run that throws partway leaves it false.
    /// </summary>
    bool bInited = false;

    public BasicLoader()
    {
        _dicBasic = new Dictionary<string, string>();
        _dicNpcBuildLand = new Dictionary<string, int>();
        _dicPivotLeftImg = new Dictionary<string, int>();
    }

    protected void PostLoadConfig()
    {
        if(bInited)return;

        //靠左对齐的图片
        string[] imgs = GetValue("alignLeftPicture").Split('%');
        // Empty pieces are skipped, so "a%b%" yields a and b, and a missing setting (returned as
        // "") adds nothing; a name listed twice makes Add throw.
        foreach (string str in imgs)
        {
            if (!str.Equals(string.Empty))
            {
                _dicPivotLeftImg.Add(str, 1);
            }
        }

        //定制的城市图片
        string cityLand = this.GetValue("cityLand");
        if (!string.IsNullOrEmpty(cityLand))
        {
            string[] landArray = cityLand.Split(',');
            foreach (string land in landArray)
            {
                if (land.Length > 0)
                {
                    _dicNpcBuildLand.Add(land, 1);
                }
            }
        }

        //cityFlag偏移
        _dicCityFlagOffset = new Dictionary<string, Vector2>();
        // Each '#'-separated entry must be name|x|y; entries with any other part count are
        // ignored, and 0.25 is added to x, so "f|0.1|-0.2" maps f to (0.35, -0.2).
        string[] offsetArray = GetValue("cityFlagOffset").Split('#');
        foreach (string s in offsetArray)
        {
            string[] ss = s.Split('|');
            if (ss.Length == 3)
            {
                _dicCityFlagOffset.Add(ss[0], new Vector2(0.25f + float.Parse(ss[1]), float.Parse(ss[2]))); //这里加上0.25，因为美术资源问题，需要往右移动
            }
        }
        bInited = true;
    }

    /// <summary>
    /// 判断一张图片是否需要靠左对其
    /// </summary>
    /// <param name="img"></param>
    /// <returns></returns>
    public bool IsPivotLeftImg(string img)
    {
        PostLoadConfig();
        return _dicPivotLeftImg.ContainsKey(img);
    }

    //是否是npc城的地基图片
    public bool IsBuildLandPic(string picName)
    {
        PostLoadConfig();
        return _dicNpcBuildLand.ContainsKey(picName);
    }

    //城市旗帜图片的偏移
    public Vector2 CityImgOffset(string picName)
    {
        PostLoadConfig();
        if (_dicCityFlagOffset.ContainsKey(picName))
        {
            return _dicCityFlagOffset[picName];
        }
        return MapDefine.NO_SELECT_POS;
    }

    public string GetValue(string key)
    {
        // Cache hits, including keys cached as "", never reach Lua again, so the warning below is
        // logged once per key.
        if (_dicBasic.ContainsKey(key))
        {
            return _dicBasic[key];
        }
        else
        {
            // The result is cast to string, so a non-string return throws here.
            string value = (string)Singleton<LuaMgr>.Instance.ObjectCallFunc("GetBasicConfig", key, "");
            if (string.IsNullOrEmpty(value))
            {
                value = "";
                Debug.LogWarningFormat("C#获取lua basic配置为空:{0}",key);
            }
            _dicBasic[key] = value;
            return value;
        }
    }
}
