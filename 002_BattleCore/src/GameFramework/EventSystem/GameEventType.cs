namespace GameFramework.EventSystem
{
    /// <summary>
    /// The game's events, each with the argument types that its senders and listeners share
    /// (in brackets).
    /// </summary>
    public enum GameEventType
    {
        StartGameInit,
        StartGameLogin,
        GameInitComplete,
        EnterGameRt,
        UpdateLocalResVer,
        UpdateProgressTxt,      // (string)
        UpdateProgressValue,    // (float)
        CompleteVerUpdate,
        BackgroundSwitch,       // (bool)
        TIMESCALE_CHANGE,       // (TimeModel)
        POOL_FINISH,
        CLICK_BIG_SKILL,        // (int)
        ENTER_SCENE_STANDBY,
        HEROFIGHT_OVER,
        SHAKE_CAMERA,           // (HeroCameraAgent.ShakeEnum)
        SOLDIER_DEADDONE,
        FIRST_DMG_WALL,
        TROOP_TOUCH,
    }
}
