/*
 * Spawns a test crowd of 1000 moving sprites. A child object hosts a SpriteParticleSystemManager,
 * which is initialised with a TestHelper before two sprite creators are registered on it. Each
 * sprite is then built from one creator and given a straight move between random points, and
 * spriteObjList keeps a reference to every sprite created.
 */
using GameFramework.SpriteAnim;
using UnityEngine;

namespace GameFramework.SpriteAnim
{
    class SpriteAnimationTest : MonoBehaviour
    {
        GameObject spriteSystemManager;  //创建一个GameObject存储manager
        SpriteParticleSystemManager systemManager;
        GameObject obj;
        AnimSpriteCreator creator;
        AnimSpriteCreator creator1;

        private AnimSprite[] spriteObjList = new AnimSprite[1000];
        private AnimSprite[] spriteObjList1 = new AnimSprite[1000];

        float time = 0;
        void Start()
        {
            spriteSystemManager = new GameObject("SpriteSystem");
            obj = new GameObject("testBase");
            spriteSystemManager.transform.parent = this.transform;
            time = 10;
            systemManager = spriteSystemManager.AddComponent<SpriteParticleSystemManager>();
            TestHelper helper = new TestHelper();
            systemManager.InitManager(helper);
            creator1 = systemManager.CreateSpriteCreator("world_march_footman", "world_march_footman"
                , "Sprites/Default");
            creator = systemManager.CreateSpriteCreator("world_march_carriage", "creator_carriage"
                , "Sprites/Default");
            InitializeSpriteSystem();
        }


        public void InitializeSpriteSystem()
        {
 
            AnimSprite sprite;
            AnimSprite sprite1;

            Vector3 fromPos = new Vector3(0, 1, 0);
            Vector3 toPos = new Vector3(1.1f, 1, 1.1f);
            Vector3 defaultFacingVector = new Vector3(1, 0, 0);

            obj.transform.position = Vector3.zero;
            for (int i = 0; i < 1000; ++i)
            {
                //这个用来表示动画的数据结构中，加载了各方向四帧动作图集，目前控制移动，装载移动图集即可
                sprite = systemManager.CreateAnimSprite(creator1, null);   //创建AnimSprite
                spriteObjList[i] = sprite;
                // Start and end points are drawn independently in the 100 by 100 square at height
                // 1, so a pair can coincide and give a zero-length move.
                fromPos = new Vector3(Random.Range(0f, 100f), 1, Random.Range(0f, 100f));  //随机生成单位参数
                toPos = new Vector3(Random.Range(0f, 100f), 1, Random.Range(0f, 100f));
                // The move time equals the distance, so every unit walks at one unit per second:
                // going from (0,1,0) to (3,1,4) covers 5 units and takes 5 seconds.
                float moveTimeInSec = Vector3.Distance(fromPos, toPos);
                SpriteMoveAction action1 = new SpriteMoveAction(fromPos, toPos, moveTimeInSec, null, 1f);
                systemManager.PlayPositionAnimation(sprite, action1);     //以s/cos的时间参数进行朝toPos坐标的匀速移动，即在水平面移动
            }
        }

    }
}
