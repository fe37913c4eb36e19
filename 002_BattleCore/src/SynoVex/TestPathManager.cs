/*
 * Drives path animations from a Unity component. Awake builds a KitLitePathManager on this
 * GameObject, keeps it in a static field and hands it to PathAnimSequence. StartMove and StopMove
 * find an object by name in resourcePool and switch its PathAnimSequence between playing sprites
 * in the Moving state and stopped sprites in the Stop state. CreateAnimationObject makes a new
 * GameObject that carries a PathAnimSequence.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

namespace SynoVex
{
    public class TestPathManager : MonoBehaviour
    {
        /// <summary>
        /// 路线管理器（单例）
        /// </summary>
        public static KitLitePathManager pathManager;

        //动画对象列表
        private List<PathAnimSequence> objList = new List<PathAnimSequence>();

        //动画资源池
        private Dictionary<string, GameObject> resourcePool = new Dictionary<string, GameObject>();



        /// <summary>
        /// Unity calls Awake before OnEnable, so the manager is set before other code in this
        /// component runs.
        /// </summary>
        void Awake()
        {
            //初始化PathManager
            pathManager = new KitLitePathManager(this.gameObject);
            //路线管理器初始化
            PathAnimSequence.InitPathManager(pathManager);
        }

        private void OnEnable()
        {

        }

        //启动动画
        public void StartMove(string name)
        {
            // Lookup is by exact key; an unknown name only logs and changes nothing.
            if (resourcePool.ContainsKey(name))
            {
                //根据需求播放精灵动画
                PathAnimSequence pas = resourcePool[name].GetComponent<PathAnimSequence>();
                // The sprite animation is started before the state switches to Moving, and
                // StopMove keeps the same order.
                pas.PlaySpriteAnimation();
                pas.ChangeState(MoveState.Moving);
            }
            else
            {
                Debug.Log("No path with that name (" + name + ") exists! Are you sure you wrote it correctly?");
            }
        }

        //停止动画
        public void StopMove(string name)
        {
            if (resourcePool.ContainsKey(name))
            {
                //根据需求停止精灵动画
                PathAnimSequence pas = resourcePool[name].GetComponent<PathAnimSequence>();
                pas.StopSpriteAnimation();
                pas.ChangeState(MoveState.Stop);
            }
            else
            {
                Debug.Log("No path with that name (" + name + ") exists! Are you sure you wrote it correctly?");
            }
        }



        public GameObject CreateAnimationObject(string fullPath)
        {

            GameObject go = new GameObject();
            PathAnimSequence pas = go.AddComponent<PathAnimSequence>();
            // Passes the static manager set in Awake; if Awake has not run yet, pathManager is
            // still null here.
            PathAnimSequence.InitPathManager(pathManager);
            return go;
        }
    }
}
