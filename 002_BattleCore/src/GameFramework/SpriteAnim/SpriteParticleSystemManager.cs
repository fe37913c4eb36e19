/*
 * Groups sprite-particle creators by atlas, builds them from one shared prefab and refreshes them
 * every frame. InitManager must run first: it stores the direction and material provider, loads
 * the particle prefab, creates the root node and fixes the static visitKey passed to every visitor
 * call here. CreateSpriteCreator gives each new atlas an index, a creatorList group and one
 * material, then instantiates a node per creator. The sprite methods cast AnimSprite and
 * AnimSpriteCreator to their visitor types and forward to them. SpriteResourceManager caches atlas
 * sprite arrays and unloads ones marked unused as the cache fills.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Profiling;
using ElsaNo;

namespace GameFramework.SpriteAnim
{
    /// <summary>
    /// 粒子系统管理器
    /// 控制器分离
    /// 创建器
    /// 控制器
    ///     移动控制器
    ///     动作控制器
    /// 渲染前编译着色器
    /// </summary>
    public class SpriteParticleSystemManager : MonoBehaviour
    {
        private const int INITIAL_SPEED = 1;
        /// <summary>
        /// Used as the starting particle capacity of each CreatorVisitor built in
        /// CreateSpriteCreator.
        /// </summary>
        private const int INITAL_PARTICLE_NUM = 1024;//默认存储的粒子上限值
        private const string particlePath = "Prefabs/Character/2DAnimation/ParticleSystemNode";
        private const string shaderString = "Sprites/Default";
        /// <summary>
        /// Shader property that CreateSpriteCreator sets to mid grey on the atlas material.
        /// </summary>
        private const string colorName = "_EmissionColor";

        //存储creator的list，同一种类型的图片的creator存储在一起，利于shader管理
        private List<List<CreatorVisitor>> creatorList;
        //存储精灵图片名字类型，为shader材质合批准备
        private Dictionary<string, int> spriteNameDictionary = new Dictionary<string, int>();
        //存储精灵的材质，以精灵的名字作为键值
        private Dictionary<string, Material> spriteMaterialDictionary = new Dictionary<string, Material>();
        //暂存动画模糊名字
        private Dictionary<string, int> animationNameDictionary = new Dictionary<string, int>();

        //起到separator的作用，他下面挂着所有的父粒子
        [HideInInspector]
        private GameObject particleRoot;
        [HideInInspector]
        private GameObject prefab;
        /// <summary>
        /// Next group index for a new atlas; it stays equal to creatorList.Count, so
        /// spriteNameDictionary[atlas] indexes the matching creatorList group.
        /// </summary>
        private int indexSprite = 0;
        /// <summary>
        /// Static, so every manager in the process uses one key; -1 means no key has been chosen
        /// yet.
        /// </summary>
        private static int visitKey = -1;
        [HideInInspector]
        private GameObject spriteGoRoot;

        [HideInInspector]
        private SpriteResourceManager resourceManager;
        private Interface_AnimSpriteSupportTemplate interface_direct;
        

        public SpriteParticleSystemManager()
        {


        }


        /// <summary>
        /// Returns the live nested list, so changes by the caller affect what Update refreshes.
        /// </summary>
        public List<List<CreatorVisitor>> GetCreators()
        {
            return creatorList;
        }
        /// <summary>
        /// 初始化管理器
        /// </summary>
        public void InitManager(Interface_AnimSpriteSupportTemplate m_interface_direct)
        {
            this.interface_direct = m_interface_direct;            

            creatorList = new List<List<CreatorVisitor>>();
            resourceManager = new SpriteResourceManager();

            creatorList = new List<List<CreatorVisitor>>();

            resourceManager = new SpriteResourceManager();

            // The callback sets prefab, and CreateSpriteCreator instantiates prefab, so creators
            // can be built only after this callback has run.
            ResFunc.ReadSimpleResSync<GameObject>(null, ResExtType.Prefab, particlePath,null,
                 new System.Action<GameObject, int>(
                (GameObject item, int index) =>
            {
                ResFunc.AddLifeRef(item,particlePath);//必须增加一个pincel计数
                 prefab = item;
                prefab.name = "ParticleSystemBase";
            }),false);//加载出了问题肯定要查看
            particleRoot = new GameObject("particleSystem_list");
            particleRoot.transform.parent = this.transform;//新增结点
            {
                // Random.Range with ints excludes the upper bound, so the key is in
                // 0..int.MaxValue-1 and never -1 again; later InitManager calls keep it.
                if(visitKey == -1) visitKey = UnityEngine.Random.Range(0, int.MaxValue);
            }
        }



        /// <summary>
        /// 获取人物朝向
        /// </summary>
        /// <param name="rotation"></param>
        /// <returns></returns>
        public DIRCTION_INDEX_ENUM GetDirection(Vector3 rotation)
        {
            DIRCTION_INDEX_ENUM index = interface_direct.GetDirectionIndex(rotation);
            return index;
        }

        /// <summary>
        /// 模糊创建动画精灵
        /// </summary>
        /// <param name="spriteName">动画精灵名字</param>
        /// <returns>模糊创建动画精灵</returns>
        public AnimSprite  CreateAnimSprite(AnimSpriteCreator creator, string spriteName = null)
        {
            if (creator == null)
            {
                Debug.LogError("禁止传入空的Creator进行创建粒子操作");
                return null;
            }
            // A null spriteName falls back to the creator's atlas name; a creator that is not a
            // CreatorVisitor makes the cast throw InvalidCastException.
            if (spriteName == null)
            {
                spriteName = creator.AltasName;
            }
            Profiler.BeginSample("CreateAnimSprite.AddParticleFromUnitPars_Visit");
            var res = ((CreatorVisitor)creator).AddParticleFromUnitPars_Visit(spriteName, visitKey);
            Profiler.EndSample();
            return res;
        }
        /// <summary>
        /// 模糊创建动画精灵
        /// </summary>
        /// <param name="spriteName">动画精灵名字</param>
        /// <returns>模糊创建动画精灵</returns>
        public AnimSprite[] CreateAnimSprites(AnimSpriteCreator creator, int count, string spriteName = null)
        {
            if (creator == null)
            {
                Debug.LogError("禁止传入空的Creator进行创建粒子操作");
                return null;
            }
            if (spriteName == null)
            {
                spriteName = creator.AltasName;
            }

            // Same as CreateAnimSprite, but the creator is asked for count sprites in one call.
            var res = ((CreatorVisitor)creator).AddParticleFromUnitPars_Visit( spriteName,  count, visitKey);
            return res;
        }

        /// <summary>
        /// 移除精灵图
        /// </summary>
        /// <param name="spriteGo"></param>
        public void RemoveSprite(AnimSprite spriteGo)
        {
            // The creator drops the sprite first; only then is its animation stopped and the
            // sprite disposed.
            var parent = (CreatorVisitor)(spriteGo).ptSystemNode;
            (parent).ForceRemoveParticle_Visit(spriteGo, visitKey);
            ((SpriteVisitor)spriteGo).StopSpriteAnimation_v(visitKey);
            ((SpriteVisitor)spriteGo).Dispose_v();
        }
        /// <summary>
        /// 移除精灵图
        /// </summary>
        /// <param name="spriteGo"></param>
        public void RemoveSprites(List<AnimSprite> spriteGo)
        {
            // The whole list is removed through the creator of its first element, so the list must
            // be non-empty and its sprites should belong to that creator.
            var parent = (CreatorVisitor)(spriteGo[0].ptSystemNode);
            (parent).ForceRemoveParticle_Visit(spriteGo, visitKey);
            for (int i = 0; i < spriteGo.Count; i++)
            {
                ((SpriteVisitor)spriteGo[i]).StopSpriteAnimation_v(visitKey);
                ((SpriteVisitor)spriteGo[i]).Dispose_v();
            }

        }

        /// <summary>
        /// 删除已有数据
        /// </summary>
        public void Dispose()
        {
            // Each creator is disposed before the lists are cleared. After this creatorList is
            // null, so Update and creator calls need InitManager to run again.
            for(int i = 0; i < creatorList.Count; i++)
            {
                for(int j = 0; j < creatorList[i].Count; j++)
                {
                    creatorList[i][j].Dispose_Visit();
                }
            }

            creatorList.Clear();
            creatorList = null;
            spriteNameDictionary.Clear();
            creatorList = null;
            animationNameDictionary.Clear();
            animationNameDictionary = null;



            GameObject.Destroy(particleRoot);
            particleRoot = null;

            GameObject.Destroy(spriteGoRoot);
            spriteGoRoot = null;
            prefab = null;
            resourceManager.Dispose();
            resourceManager = null;
        }
        /// <summary>
        /// 根据动画名字获得动画
        /// </summary>
        /// <param name="creatorName"></param>
        /// <returns></returns>
        public AnimSpriteCreator GetSpriteCreatorByName(string creatorName)
        {
            // Linear search over every atlas group using string equality; the first match is
            // returned, null when none.
            for (int i = 0; i < creatorList.Count; i++)
            {
                for (int j = 0; j < creatorList[i].Count; j++)
                {
                    if (creatorList[i][j].CreatorName == creatorName)
                    {
                        return creatorList[i][j];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 播放精灵沿路径移动动作
        /// </summary>
        /// <param name="spriteGo"></param>
        /// <param name="sequence"></param>
        public void PlayPositionAnimation(AnimSprite spriteGo, SynoVex.PathAnimSequence sequence, Transform transform)
        {
            if (spriteGo == null)
            {
                Debug.LogError("当前精灵为空，请检查");
                return;
            }
            // Throws KeyNotFoundException if the atlas was never registered through
            // CreateSpriteCreator. Registered indices start at 0, so any registered atlas passes
            // the check below.
            int index = spriteNameDictionary[spriteGo.AltasName];
            if (index >= 0)//已经存储的话播放
            {
                // The action, path sequence and transform are set before PlayAnimation_v is
                // called.
                spriteGo.action = SPRITE_ACTION_ENUM.WALK;
                spriteGo.animSequence = sequence;
                spriteGo.trans = transform;
                var rotationx = sequence.transform.forward;
                ((SpriteVisitor)spriteGo).PlayAnimation_v(visitKey);
            }
        }

        /// <summary>
        /// 播放精灵沿某方向移动动作
        /// </summary>
        /// <param name="spriteGo"></param>
        /// <param name="moveAction"></param>
        public void PlayPositionAnimation(AnimSprite spriteGo, SpriteMoveAction moveAction)
        {
            if (spriteGo == null)
            {
                Debug.LogError("当前精灵为空，请检查");
                return;
            }
            Profiler.BeginSample("PlayPositionAnimation");
            // Same lookup rule as the path overload; here the move action is handed straight to
            // PlayAnimation_v.
            int index = spriteNameDictionary[spriteGo.AltasName];
            if (index >= 0)//已经存储的话播放
            {
                spriteGo.action = SPRITE_ACTION_ENUM.WALK;
                ((SpriteVisitor)spriteGo).PlayAnimation_v(moveAction, visitKey, true);
            }
            Profiler.EndSample();
        }
        /// <summary>
        /// 设置精灵的朝向
        /// </summary>
        /// <param name="spriteGo"></param>
        /// <param name="rotation"></param>
        public void SetSpriteRotation(AnimSprite spriteGo, Vector3 rotation)
        {
            if (spriteGo == null)
            {
                Debug.LogError("当前精灵为空，请检查");
                return;
            }
            spriteGo.rotation = rotation;
        }
        /// <summary>
        /// 设置精灵动画
        /// </summary>
        /// <param name="spriteGo">精灵</param>
        /// <param name="position">精灵位置</param>
        /// <param name="rotation">精灵方向</param>
        /// <param name="actionAnimation">精灵动作</param>
        public void SetSpriteAnimation(AnimSprite spriteGo, Vector3 position, Vector3 rotation, SPRITE_ACTION_ENUM actionAnimation)
        {
            if (spriteGo == null)
            {
                Debug.LogError("当前精灵为空，请检查");
                return;
            }
            // Unlike PlayActionAnimation, this stops the animation and sets the action but leaves
            // changeAction untouched.
            spriteGo.position = position;
            spriteGo.rotation = rotation;//朝向信息有别于缩放信息，可以制定多种旋转方式
            ((SpriteVisitor)spriteGo).StopSpriteAnimation_v(visitKey);
            spriteGo.action = actionAnimation;
        }

        /// <summary>
        /// 播放指定动作的动画
        /// </summary>
        /// <param name="spriteGo">替换动作的精灵对象</param>
        /// <param name="actionAnimation">angru精灵动作</param>
        public void PlayActionAnimation(AnimSprite spriteGo, SPRITE_ACTION_ENUM actionAnimation)
        {
            if (spriteGo == null)
            {
                Debug.LogError("当前精灵为空，请检查");
                return;
            }
            ((SpriteVisitor)spriteGo).StopSpriteAnimation_v(visitKey);
            // Sets changeAction as well as action, after the current animation has been stopped.
            spriteGo.action = actionAnimation;
            spriteGo.changeAction = true;
        }
        /// <summary>
        /// 创建精灵集，绑定材质，方便shader管理
        /// </summary>
        /// <returns></returns>
        public AnimSpriteCreator PrepareSpriteCreatorAndAltas(string altasName, string creatorName, string shaderName = shaderString)
        {
            // Builds the creator as CreateSpriteCreator does, then runs its texture-sheet setup;
            // for an existing name that setup runs again on the existing creator.
            var scr = (CreatorVisitor)CreateSpriteCreator(altasName, creatorName, shaderName);
            scr.SetTextureSheetAnimation_Visit(visitKey);
            return scr;
        }
        public AnimSpriteCreator CreateSpriteCreator(string altasName, string creatorName, string shaderName = shaderString)
        {
            //避免产生同名creator            
            if (GetSpriteCreatorByName(creatorName)!=null)
            {
               Debug.LogWarning("已经创建过同名creator，请检查");
               return GetSpriteCreatorByName(creatorName);
            }
            Material mat = null;
            // First use of an atlas: it gets the next group index, an empty creator group and one
            // material from the interface, which every later creator of that atlas shares.
            if (!spriteNameDictionary.ContainsKey(altasName))
            {
                spriteNameDictionary.Add(altasName, indexSprite);
                creatorList.Add(new List<CreatorVisitor>());
                mat = interface_direct.GetMaterial();
                spriteMaterialDictionary.Add(altasName, mat);
                indexSprite++;
            }
            // Both paths reach this point with the atlas registered. Because the material is
            // shared per atlas, the grey emission color below is set on it again for every new
            // creator.
            mat = spriteMaterialDictionary[altasName];
            int index = spriteNameDictionary[altasName];
            //需要设置spritemanager中创造的材质                       
            mat.SetColor(colorName, new Color(0.5f, 0.5f, 0.5f, 1f));//直接创造效果要比材质球直接直出要安全得多            
            // prefab is null until InitManager's load callback has run. Each creator gets its own
            // copy, named after the creator and placed under particleRoot.
            GameObject go = Object.Instantiate(prefab);
            go.transform.position = Vector3.zero;
            go.transform.parent = particleRoot.transform;
            go.name = creatorName;
            // The new creator goes into the group at its atlas index, so creators of one atlas
            // stay together.
            var creator = new CreatorVisitor(this.interface_direct, go, altasName, mat, INITAL_PARTICLE_NUM, visitKey);
            creatorList[index].Add(creator);
            return creator;
        }
        /// <summary>
        /// The property block and priority methods cast the creator to CreatorVisitor and pass
        /// visitKey along.
        /// </summary>
        public void SetRendererPropertyBlock(AnimSpriteCreator creator, MaterialPropertyBlock block)
        {
            ((CreatorVisitor)creator).SetPropertyBlock_Visit(block, visitKey);
        }

        public void GetRendererPropertyBlock(AnimSpriteCreator creator, MaterialPropertyBlock block)
        {

            ((CreatorVisitor)creator).GetPropertyBlock_Visit(block, visitKey);
        }

        public void SetRanderPriority(AnimSpriteCreator creator, float priority)
        { ((CreatorVisitor)creator).SetRanderPriority_Visit(priority, visitKey); }
        /// <summary>
        /// 刷新渲染
        /// </summary>
        void Update()
        {

            //执行存储的shader变换动画            
            for (int i = 0; i < creatorList.Count; i++)
            {
                for (int j = 0; j < creatorList[i].Count; j++)
                {
                    // Each frame, each creator refreshes direction, then positions, then lifetime,
                    // group by group in registration order. creatorList is set only by
                    // InitManager, so Update needs it to have run.
                    var t_creator = creatorList[i][j];
                    t_creator.RefreshDirection_Visit(visitKey);
                    t_creator.RefreshPositions_Visit(visitKey);
                    t_creator.RefreshLifeTime_Visit(visitKey);
                }
            }

        }
    }
    /// <summary>
    /// Caches sprite arrays per atlas together with a use count per atlas and a list of atlases
    /// marked unused, which eviction chooses from.
    /// </summary>
    public class SpriteResourceManager
    {
        private const string CONTENT_ROOT_STR = "FrameAnimation/";
        private const int INITIAL_CACHE_SIZE = 4;

        private Dictionary<string, Sprite[]> AltasBase;
        /// <summary>
        /// Use count per loaded atlas, added to by SetSpritesUseTag and read when choosing which
        /// atlas to unload.
        /// </summary>
        private Dictionary<string, uint> RLUDictionary;
        private List<string> NotUseList;

        /// <summary>
        /// Constructor method.
        /// </summary>
        public SpriteResourceManager()
        {
            AltasBase = new Dictionary<string, Sprite[]>();
            RLUDictionary = new Dictionary<string, uint>();
            NotUseList = new List<string>();
        }
        /// <summary>
        /// Clears only AltasBase; the use counts and the unused list keep their entries.
        /// </summary>
        public void Dispose()
        {
            AltasBase.Clear();
            AltasBase = null;
        }
        /// <summary>
        /// Load altas named by altasName.
        /// </summary>
        /// <param name="altas">Altas name</param>
        private void LoadAltas( string altas)
        {
            string path = CONTENT_ROOT_STR + altas;
            if(MonoBehaviourSingleton<ResMgr>.Instance != null) ResFunc.ReadSprites(this, path, sprites => { OnSpritesLoadFinished(sprites, altas); });
        }
        /// <summary>
        /// Differs from LoadAltas only by the trailing true passed to ReadSprites.
        /// </summary>
        private void LoadAltasSync(string altas)
        {
            string path = CONTENT_ROOT_STR + altas;
            if (MonoBehaviourSingleton<ResMgr>.Instance != null) ResFunc.ReadSprites(this, path, sprites => { OnSpritesLoadFinished(sprites, altas); }, true);
        }

        public void SetSpritesUseTag( string altas ,uint count )
        {
            // The atlas must already be loaded, because reading RLUDictionary[altas] throws
            // KeyNotFoundException otherwise.
            RLUDictionary[altas] = RLUDictionary[altas]+ count;
        }

        public void SetSpritesNotUseTag( string altas )
        {
            // Marking an atlas twice keeps one entry. Eviction here starts only when more than
            // four atlases are cached, while GetSprites evicts at four or more.
            if ( !NotUseList.Contains( altas ) )
                NotUseList.Add(altas);
            if ( AltasBase.Count > INITIAL_CACHE_SIZE)
                RemoveUnloadAltas();
        }

        private void UnloadAltas( string altas )
        {
            string path = CONTENT_ROOT_STR + altas;
            // The atlas is removed from all three collections before ResFunc is asked to unload
            // its bundle.
            NotUseList.Remove( altas );
            AltasBase.Remove( altas );
            RLUDictionary.Remove( altas );
            ResFunc.UnloadBundleOnly(path, true);
        }

        private void OnSpritesLoadFinished(Sprite[] spriteList ,string altas )
        {
            if ( spriteList == null)
                throw new System.NullReferenceException( "Cannot find altas!" );
            // Loading the same atlas twice makes Add throw; a null array throws
            // NullReferenceException.
            AltasBase.Add( altas, spriteList);
            RLUDictionary.Add( altas, 0 );
        }

        private void RemoveUnloadAltas()
        {
            if ( NotUseList.Count == 0)
                return;
            // Picks the unused atlas with the highest use count, the first one on ties and the
            // first entry when all counts are 0. Example: entries a, b, c with counts 3, 7, 7
            // unload b; with 0, 0, 0 they unload a.
            uint recentUsedTime = 0;
            uint useTime = 0;
            int indexWaitForRemove = 0;
            for ( int i = 0; i < NotUseList.Count; i++ )
            {
                useTime = RLUDictionary[NotUseList[i]];
                if ( useTime > recentUsedTime )
                {
                    recentUsedTime = useTime;
                    indexWaitForRemove = i;
                }
            }
            UnloadAltas( NotUseList[indexWaitForRemove] );
        }

        public Sprite[] GetSprites( string altasName)
        {
            if ( !AltasBase.ContainsKey( altasName ) )
            {
                // Makes room before loading. The load below is synchronous, so the lookup after
                // it finds the atlas.
                if (AltasBase.Count >= INITIAL_CACHE_SIZE)
                    RemoveUnloadAltas();
                // If no atlas is marked unused, RemoveUnloadAltas returns without unloading
                // anything, so the cache can grow past four.
                LoadAltasSync( altasName );//加载同步
                

            }
            // Requesting an atlas takes it off the unused list, so it cannot be evicted until it
            // is marked again.
            NotUseList.Remove( altasName );
            return AltasBase[altasName];
        }

    }
}
