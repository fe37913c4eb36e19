public enum UIName
{
    StartPanel = 0,
    MessageBoxPanel = 1
}

public enum LuaEventType
{
    /// <summary>
    /// Explicit, non-contiguous values; renumbering changes every event ID of this type.
    /// </summary>
    MainCityPosChange = 168,
    LordLevelUp = 200,
    NetworkConnectChg = 500,
    TimeChangeNewDay = 501,
    DayTime = 502,
    HeroUIEvent = 503,
    LoadingPercent = 504,
    SlgUIEvent = 505,
    GainFogPrize = 506,
    MoveMapShowMainUI = 510,
    ClosePrizePanel = 511,
}


public enum TalkBackGroud
{
    Normal = 1,
    Head,
    Heart,
    Sharp,
    Fetter
}


/// <summary>
/// 战场中世界对象类型
/// </summary>
public enum WorldObjectType
{
    Unknow = 0,
    WorldObjectMonster = 1,
    WorldObjectMarch = 2
}        // enum WorldObjectType

/// <summary>
/// Res型号
/// </summary>
public enum ResExtType
{
    /// <summary>
    /// Values follow declaration order, so Texture is 1 and AudioClipWav 14; add only at the end.
    /// </summary>
    Prefab = 0,
    Texture,
    Matrial,
    Scriptable,
    Shader,
    LightMap,
    Text,
    Xml,
    Bytes,
    AnimationClip,
    Font,
    VideoClip,
    AudioClip,
    AudioClipOgg,
    AudioClipWav,
}

/// <summary>
/// LangStr
/// </summary>
public enum LangStr
{
    /// <summary>
    /// Each value is its position from 0, so Complete is 29; reordering shifts later entries.
    /// </summary>
    Ok = 0,
    Cancel,
    NetError,
    NetNotReachable,
    Retry,
    Quit,
    GetServerInfoError,
    AppVerError,
    DownloadNew,
    UnzipRes,
    UnzipResFail,
    AnylaseConfigFail,
    LocalResVer,
    GetDiffFileList,
    GetRemoteConfig,
    GetRemoteConfigFail,
    AnylaseRemoteConfig,
    UpdateFileSize,
    NoEnoughSpace,
    ClearSpaceAndRestart,
    NetTypeTip,
    NetWarning,
    Net4G,
    NetWifi,
    Downloading,
    UpdateFail,
    CheckRes,
    ResUpdateFail,
    ErrorRetry,
    Complete
}


/// <summary>
/// QualityEnum
/// </summary>
public enum QualityEnum
{
    Low = 0,
    Middle,
    High
} 

public enum MathRangeType
{
    None = 0,
    /// <summary>
    /// 扇形
    /// </summary>
    Sector = 1,
    /// <summary>
    /// 圆形
    /// </summary>
    Circle = 2,
    /// <summary>
    /// 矩形
    /// </summary>
    Rectangle = 3,
}

public enum UnitBaseType
{
    /// <summary>
    /// These are a plain 1 to 3 sequence, not flags: Hero | Monster equals PushMonster.
    /// </summary>
    Hero = 0x1,               // 英雄
    Monster = 0x2,            // 怪物
    PushMonster = 0x3,        // 推进型怪物
}

public enum TimeModel
{
    /// <summary>
    /// Starts at 1, so UI is 6 and zero matches no member.
    /// </summary>
    SlgBattle = 1,         
    Hero,
    HeroGhost,
    Others,
    InHome,
    UI,
}

/// <summary>
/// The languages of the built-in texts; the value is the index into each text's array.
/// </summary>
public enum LanguageType
{
    Chinese = 0,
    English = 1
}
