/*
 * Holds configuration record types for skills, effect layers, sprite sheets and character actions.
 * TpSheetSt parses a text sheet description: its tenth line gives the texture name, its eleventh
 * the size as WxH, and from the fifteenth line onward each line becomes one TpSheetActionSt frame.
 * The frames are grouped by action name and sorted by their numeric suffix. ActionFrameSt finds
 * its frame list on first access through ConfigManager.GetTpSheet, using its sheet path and clip
 * name as the key, and keeps it afterwards.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System;



public class IntSkillMainSt
{
    public int skillId { get; private set; }
    public string name { get; private set; }
    private Dictionary<int, IntSkillChildSt> childDic;
}



public class IntSkillChildSt
{
    public int id { get; private set; }
    public int effectUse { get; private set; }
}




/// <summary>
/// Layer order values are plain int constants, 0 to 2, rather than an enum, so they can be compared
/// and stored as numbers.
/// </summary>
public class EnumEffOrder
{
    public const int Back = 0;
    public const int Down = 1;
    public const int Up = 2;
}



public class TpSheetSt
{
    public string path;
    public string cont;

    public string textureName;
    public int w;
    public int h;

    public Dictionary<string, List<TpSheetActionSt>> dicActions;

    public TpSheetSt(string path, string cont)
    {
        this.path = path;
        this.cont = cont;

        // Only "\r\n" separates lines here; text with bare "\n" endings splits into one element,
        // so every length check below fails and all fields keep their defaults.
        string[] tpTotals = cont.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        if(tpTotals.Length >= 10)
        {
            // Only the part between the first and second '=' is kept, so a value that itself
            // contains '=' would be cut short.
            string[] tpTextureName = tpTotals[9].Split('=');
            if (tpTextureName.Length >= 2)
            {
                this.textureName = tpTextureName[1];
            }
        }
        if (tpTotals.Length >= 11)
        {
            string[] tpTextureSize = tpTotals[10].Split('=');
            if (tpTextureSize.Length >= 2)
            {
                // For a value such as "256x128", w becomes 256 and h 128; int.Parse throws if
                // either part is not a whole number.
                string[] tpWH = tpTextureSize[1].Split('x');
                if (tpWH.Length >= 2)
                {
                    w = int.Parse(tpWH[0]);
                    h = int.Parse(tpWH[1]);
                }
            }
        }



        dicActions = new Dictionary<string, List<TpSheetActionSt>>();
        // Frame rows start at index 14, the fifteenth line, and the first empty line ends the
        // list. The sheet size read above goes into every frame, and stays 0 if the size line was
        // missing.
        if(tpTotals.Length >= 15)
        {
            for (int i = 14; i < tpTotals.Length; i++)
            {
                if (string.IsNullOrEmpty(tpTotals[i]) == true)
                {
                    break;
                }
                TpSheetActionSt action = new TpSheetActionSt(tpTotals[i], w, h);
                // Frames that share an action name collect in one list, in file order until the
                // sort below.
                if (dicActions.ContainsKey(action.actionName) == false)
                {
                    dicActions.Add(action.actionName, new List<TpSheetActionSt>());
                }
                dicActions[action.actionName].Add(action);
            }
        }


        
        // Each list is sorted by ascending index so frame playback follows the numeric suffix
        // rather than file order. List.Sort is not stable, so two frames with the same index may
        // swap.
        foreach (List<TpSheetActionSt> tpActions in dicActions.Values)
        {
            //按照index顺序进行排序
            tpActions.Sort(
                    delegate (TpSheetActionSt actionA, TpSheetActionSt actionB)
                    {
                        if (actionA.index < actionB.index)
                        {
                            return -1;
                        }
                        else if (actionA.index == actionB.index)
                        {
                            return 0;
                        }
                        else
                        {
                            return 1;
                        }
                    }
            );
        }
        
    }

}


public class TpSheetActionSt
{
    public string imgName;
    public string actionName;
    public int index;
    public int x;
    public int y;
    public int w;
    public int h;

    public float xPivot;
    public float yPivot;

    public int TpSheetW;
    public int TpSheetH;

    public TpSheetActionSt(string lineCont, int tpSheetW, int tpSheetH)
    {
        string[] tpTotals = lineCont.Split(new char[] { ';' });
        // Lines with fewer than 11 ';' fields leave all frame data at defaults and only record the
        // sheet size.
        if(tpTotals.Length >= 11)
        {
            //0;//pName="itomLikeZZhuangbeiIDJian_4";
            //1;//x="227";
            //2;//y="227";
            //3;//w="32";
            //4;//h="43";
            //5;//pivotX="0.5";
            //6;//pivotY="0.5";

            imgName = tpTotals[0];
            index = 0;
            string[] temp = imgName.Split('_');
            if (temp.Length >= 2)
            {
                // The last underscore splits the name, so "run_attack_3" gives actionName
                // "run_attack" and index 3. A name without any underscore keeps index 0 and a null
                // actionName.
                int lastIndex = imgName.LastIndexOf('_');
                actionName = imgName.Substring(0, lastIndex);
                index = int.Parse(imgName.Substring(lastIndex + 1, imgName.Length - lastIndex - 1));
            }
            else
            {
                Debug.LogFormat("{0} 没有按照 NAME_123 字符_数字 的格式进行命名", imgName);
            }



            x = int.Parse(tpTotals[1]);
            y = int.Parse(tpTotals[2]);
            w = int.Parse(tpTotals[3]);
            h = int.Parse(tpTotals[4]);

            xPivot = float.Parse(tpTotals[5]);
            yPivot = float.Parse(tpTotals[6]);
        }


        this.TpSheetW = tpSheetW;
        this.TpSheetH = tpSheetH;
    }
}




public class ActionFrameSt
{
    public int id { get; private set; }
    public string picName { get; private set; }
    public float time { get; private set; }
    public string des { get; private set; }
    public List<Vector2_Int> actionSp { get; private set; }
    public int num { get; private set; }
    public float xOffSet { get; private set; }
    public float yOffSet { get; private set; }
    public float xScale { get; private set; }
    public float yScale { get; private set; }

    //横向图片数量
    public int xNum { get; private set; }
    //纵向图片数量
    public int yNum { get; private set; }
    //图片资源路径
    public string ResPath { get; private set; }
    //多张图合成一张后的切割间隔
    public int pixPerUnit { get; private set; }
    //合成图的x像素
    public int xPix { get; private set; }
    //合成图的y像素
    public int yPix { get; private set; }


    //== 使用tpsheet图 新增字段
    public string tpsheetPath { get; private set; }
    /// <summary>
    /// Must match an actionName key in the parsed sheet, which is the image name before its last
    /// underscore.
    /// </summary>
    public string tpsheetClipName { get; private set; }
    public float tpsheetScale { get; private set; }
    public string tpMaterialPath { get; private set; }
    public string tpPrefabPath { get; private set; }
    public List<TpSheetActionSt> ActionInfo {
        get
        {
            // The sheet is looked up only while _actionInfo is still null. If the clip name is
            // absent, null is returned and the lookup repeats on each later access. If
            // ConfigManager has no instance, null is returned and no lookup is made.
            if(_actionInfo == null && Singleton<ConfigManager>.Instance != null)
            {
                TpSheetSt tpSheet = Singleton<ConfigManager>.Instance.GetTpSheet(tpsheetPath);
                if (tpSheet.dicActions.ContainsKey(this.tpsheetClipName))
                {
                    this._actionInfo = tpSheet.dicActions[this.tpsheetClipName];
                }
            }

            return this._actionInfo;
        }
    }
    private List<TpSheetActionSt> _actionInfo;
}


/// <summary>
/// All values have private setters, so outside code can only read them once the object is filled.
/// </summary>
public class ActionSpineSt
{
    public int id { get; private set; }
    public string picName { get; private set; }

    public List<Vector2_Int> shake { get; private set; }
    public List<Vector2_Int> actionSp { get; private set; }
    public List<Vector3_Int> SE { get; private set; }
    public List<Vector3_Int> Voice { get; private set; }
    public Vector3_Float bulletStartOffSet { get; private set; }
}




public class ActionModelSt
{
    public int id { get; private set; }
    public string picName { get; private set; }
}
