/*
 * Routes server pushes about the world map to client managers. OnInit registers one handler per
 * message type at normal priority, pairing a numeric message id with the payload type the server
 * sends under that id. Each handler either forwards the decoded message to the WorldObjsMgr
 * singleton or, for a kick notice, sets the remote-login flag on the network manager. None of the
 * handlers keeps state of its own.
 */
using game.main;
using Client2server;
using GameFramework;
using UnityEngine;

//-----------------------------------------------------
// 功能描述：游戏功能相关
// 文件名：Scripts/Modules/GameModule.cs
//-----------------------------------------------------
public class GameModule : BaseModule
{
    public GameModule()
    {
    }

    public override void OnInit()
    {
        // The id and the generic type must stay paired: the id selects which incoming messages
        // arrive here, and the type is the shape the payload is read as.
        Singleton<ServerMsgMgr>.Instance.RegisterHandle<NewShowNearMapRt>(110, this,
            OnNewShowNearMapRt, MsgMethod.HandlePriority.Normal);

        Singleton<ServerMsgMgr>.Instance.RegisterHandle<UpdateLandBelong>(3014, this,
            OnUpdateLandBelong, MsgMethod.HandlePriority.Normal);

        Singleton<ServerMsgMgr>.Instance.RegisterHandle<BigMapRef>(3171, this, OnBigMapRef, MsgMethod.HandlePriority.Normal);

        Singleton<ServerMsgMgr>.Instance.RegisterHandle<WalkRobotShow>(3140, this, OnWalkRobotShow, MsgMethod.HandlePriority.Normal);

        Singleton<ServerMsgMgr>.Instance.RegisterHandle<WalkRobotUpdate>(3139, this, OnWalkRobotUpdate, MsgMethod.HandlePriority.Normal);

        Singleton<ServerMsgMgr>.Instance.RegisterHandle<MonsterDamageInfo>(3176, this, OnMonsterDamageInfo, MsgMethod.HandlePriority.Normal);

        Singleton<ServerMsgMgr>.Instance.RegisterHandle<KickPlayerOffline>(3371, this,
            OnKickPlayerOffline, MsgMethod.HandlePriority.Normal);
    }

    void OnNewShowNearMapRt(NewShowNearMapRt msg)
    {
        // Only a result of 1 lets the nearby-map data reach WorldObjsMgr. Any other value goes to
        // CheckRt and the message is dropped.
        if (msg.Rt != 1)
        {
            CheckRt(msg.Rt, true);
            return;
        }

        Singleton<WorldObjsMgr>.Instance.HandlerNewShowNearMap(msg);
    }

    void OnUpdateLandBelong(UpdateLandBelong msg)
    {
        Singleton<WorldObjsMgr>.Instance.HandlerUpdateLandBelong(msg);
    }

    void OnBigMapRef(BigMapRef msg)
    {
        Singleton<WorldObjsMgr>.Instance.HandlerBigMapRef(msg);
    }

    // 驻扎队列多了一个流寇军团
    public static void OnWalkRobotShow(WalkRobotShow msg)
    {
        Singleton<WorldObjsMgr>.Instance.HandlerUpdateWalkRobot(msg);
    }

    //推送流寇的移动消息
    public static void OnWalkRobotUpdate(WalkRobotUpdate msg)
    {
        // Each robot march in the batch is applied on its own, in list order. An empty list
        // changes nothing.
        for (int i = 0; i < msg.WalkRobots.Count; i++)
        {
            Singleton<WorldObjsMgr>.Instance.UpdateWorldMarch(msg.WalkRobots[i]);
        }
    }

    public static void OnMonsterDamageInfo(MonsterDamageInfo msg)
    {
        Singleton<WorldObjsMgr>.Instance.UpdateWorldMonsterHp(msg);
    }

    public static void OnKickPlayerOffline(KickPlayerOffline msg)
    {
        // The flag is set whatever the message contains, since no field of it is read.
        MonoBehaviourSingleton<NetworkManager>.Instance.SetRemoteLogin(true);
    }

    void CheckRt(int rt, bool isInGame = true)
    {
    }
}
