/*
 * Supplies localized startup texts such as network errors, unzip, download and update status. Init
 * records the current language and fills a table from LangStr keys to text arrays, one entry per
 * language index, but only on its first call. Lang indexes the array with the language's integer
 * value. Later Init calls switch the language without rebuilding the table.
 */
using System.Collections.Generic;
using UnityEngine;

public class InitLang:Singleton<InitLang>
{
    /// <summary>
    /// Null until the first Init; Lang reads it without a null check, so Init must run before any
    /// Lang call.
    /// </summary>
    Dictionary<LangStr, string[]> _dicLang=null;
    /// <summary>
    /// Static, so the chosen language is shared by every instance, while the table belongs to the
    /// instance.
    /// </summary>
    static LanguageType _curLangType = LanguageType.Chinese;

    public void Init(LanguageType langType)
    {
        _curLangType = langType;

        if (_dicLang == null)
        {
            _dicLang = new Dictionary<LangStr, string[]>();
            _dicLang[LangStr.Ok] = new string[]{"确定", "OK" };
            _dicLang[LangStr.Cancel] = new string[]{"取消", "Cancel" };
            // Only the first two keys carry a second text; every other entry has one, so any
            // language index above 0 gets an empty string for it.
            _dicLang[LangStr.NetError] = new string[]{"网络错误" };
            _dicLang[LangStr.NetNotReachable] = new string[]{"当前网络不可用,请检查是否连接了可用网络!" };
            _dicLang[LangStr.Retry] = new string[]{"重试" };
            _dicLang[LangStr.Quit] = new string[]{"退出" };
            _dicLang[LangStr.GetServerInfoError] = new string[]{"请求服务器版本信息出错" };
            _dicLang[LangStr.AppVerError] = new string[]{"版本过低" };
            _dicLang[LangStr.DownloadNew] = new string[]{"点击确定下载最新版本." };
            _dicLang[LangStr.UnzipRes] = new string[]{"解压游戏资源包..." };
            _dicLang[LangStr.UnzipResFail] = new string[]{"解压游戏资源包失败" };
            _dicLang[LangStr.AnylaseConfigFail] = new string[]{"配置文件解析失败" };
            _dicLang[LangStr.LocalResVer] = new string[]{"本地资源版本号" };
            _dicLang[LangStr.GetDiffFileList] = new string[]{"获取更新文件列表中..." };
            _dicLang[LangStr.GetRemoteConfig] = new string[]{"获取服务器配置文件" };
            _dicLang[LangStr.GetRemoteConfigFail] = new string[]{"下载版本文件失败" };
            _dicLang[LangStr.AnylaseRemoteConfig] = new string[]{"解析服务器配置文件失败" };
            _dicLang[LangStr.UpdateFileSize] = new string[]{"更新文件大小" };
            _dicLang[LangStr.NoEnoughSpace] = new string[]{"内存空间不足" };
            _dicLang[LangStr.ClearSpaceAndRestart] = new string[]{"请清理存储空间以后重新启动." };
            _dicLang[LangStr.NetTypeTip] = new string[]{"网络环境提示." };
            // Holds {0} and {1} placeholders for a format call plus [color=...] markup.
            _dicLang[LangStr.NetWarning] = new string[]{"检测到[color=#66FF00]{0}[/color] 的更新包,当前为 [color=#FFCC66]{1}[/color] 网络，是否立即更新?." };
            _dicLang[LangStr.Net4G] = new string[]{"4G网络" };
            _dicLang[LangStr.NetWifi] = new string[]{"WIFI网络" };
            _dicLang[LangStr.Downloading] = new string[]{"下载中  {0}/{1} {2}/s" };
            _dicLang[LangStr.UpdateFail] = new string[]{"版本更新失败" };
            _dicLang[LangStr.CheckRes] = new string[]{"正在为您检查资源:" };
            _dicLang[LangStr.ResUpdateFail] = new string[]{"资源更新失败:" };
            _dicLang[LangStr.ErrorRetry] = new string[]{"文件更新出错,请退出重试!" };
            _dicLang[LangStr.Complete] = new string[]{"加载完毕,祝您游戏愉快!" };
        }
    }

    public string Lang(LangStr langStr)
    {
        string[] langs;
        _dicLang.TryGetValue(langStr,out langs);
        if (langs == null)
        {
            return "";
        }
        // Example: Ok has two texts, so language value 1 returns "OK"; Retry has one, so value 1
        // returns "" here.
        if ((int)_curLangType >= langs.Length)
        {
            return "";
        }
        return langs[(int)_curLangType];
    }
}
