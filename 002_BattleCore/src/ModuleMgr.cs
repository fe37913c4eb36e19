/*
 * Creates the game's modules, keeps them in one list and forwards the init, per-frame update, late
 * update and fixed update calls to each in the order they were added. The public fields give
 * direct access to each instance.
 */
using game.main;
using System.Collections.Generic;
using Assets.Script.Module;

public class ModuleMgr : Singleton<ModuleMgr>
{
    readonly List<BaseModule> _modules = new List<BaseModule>();
    public GameModule ModuleGame = null;

    public BigMapWeatherModule BigMapWeather = null;

    public GameComModule GameCom = null;

    public BattleReportModule BatReport = null;

    public NormalStoryMgr NormalStory = null;

    public MapOpenModule MapOpen = null;

    public NewbieMapModule NewbieMap = null;

    public NewbieCameraModule NewbieCamera = null;

    public NewbieAutoModule NewbieAuto = null;
    #region init

    public void Init()
    {
        // Each Init call builds and appends a new set of modules without removing earlier ones.
        ModuleGame = new GameModule();
        AddModule(ModuleGame);

        BigMapWeather = new BigMapWeatherModule();
        AddModule(BigMapWeather);

        GameCom = new GameComModule();
        AddModule(GameCom);

        BatReport = new BattleReportModule();
        AddModule(BatReport);

        NormalStory = new NormalStoryMgr();
        AddModule(NormalStory);

        MapOpen = new MapOpenModule();
        AddModule(MapOpen);

        // Registration order sets call order: NewbieCamera is added before NewbieMap, unlike the
        // field order.
        NewbieCamera = new NewbieCameraModule();
        AddModule(NewbieCamera);

        NewbieMap = new NewbieMapModule();
        AddModule(NewbieMap);

        NewbieAuto = new NewbieAutoModule();
        AddModule(NewbieAuto);

        // OnInit runs only after every module is built and assigned, so one module's OnInit can
        // reach another through these fields regardless of order.
        foreach (var module in _modules)
        {
            module.OnInit();
        }
    }
    #endregion
    public void OnUpdate()
    {
        foreach (var module in _modules)
        {
            module.OnUpdate();
        }
    }

    public void OnLateUpdate()
    {
        foreach (var module in _modules)
        {
            module.OnLateUpdate();
        }
    }

    public void OnFixedUpdate()
    {
        foreach (var module in _modules)
        {
            module.OnFixedUpdate();
        }
    }

    #region extend

    private void AddModule(BaseModule module)
    {
        _modules.Add(module);
    }

    #endregion
}
