/*
 * Drives many animated sprites through one Unity ParticleSystem. Each sprite is a SpriteVisitor
 * paired by index with one particle in particlePool, and all frames of an atlas are packed into
 * the system's texture sheet. SetTextureSheetAnimation parses sprite names into time ranges per
 * atlas, action and direction. RefreshDirection and RefreshLifeTime then pick a frame by setting
 * each particle's remaining lifetime inside one of those ranges. AddParticleFromUnitPars and
 * ForceRemoveParticle add and remove particles, and they show or hide the host GameObject and
 * texture sheet as the count leaves or reaches zero. RefreshPositions and RefreshDirection only
 * edit particlePool, and their edits reach the system at the next SetParticles call.
 */
using System.Collections.Generic;

namespace GameFramework.SpriteAnim
{
    /// <summary>
    /// particlePool and GOTSpritePool are kept in the same order, so slot i of one pairs with entry
    /// i of the other, and particleCount is the number of live slots at the front of particlePool.
    /// allLifeTime is the summed length of every parsed frame group, and every emitted particle
    /// uses it as its lifetime.
    /// </summary>
    public class AnimSpriteCreator
    {
        /// <summary>
        /// 内存池扩充幅度(必须+1)避免当池子大小为零时对数组的await
        /// </summary>
        const int EXTENT_CAPACITY = 12;

        /// <summary>
        /// 设定播放帧速率帧/秒
        /// </summary>
        const float FRAME_PER_SECOND = 20;

        /// <summary>
        /// 设置方向
        /// </summary>
        const int MAX_SPRITE_DIRECTION = 5;

        /// <summary>
        /// 当前的粒子系统
        /// </summary>
        UnityEngine.ParticleSystem ptSystem;

        /// <summary>
        /// 粒子池
        /// </summary>
        UnityEngine.ParticleSystem.Particle[] particlePool;

        /// <summary>
        /// 粒子互动模块
        /// </summary>
        List<SpriteVisitor> GOTSpritePool;

        /// <summary>
        /// 一些回调事件
        /// </summary>
        private List<System.Action> completionCallbacks;

        /// <summary>
        /// 当前的粒子系统渲染部分
        /// </summary>
        UnityEngine.ParticleSystemRenderer pRenderer;

        /// <summary>
        /// 粒子寄宿的物体
        /// </summary>
        UnityEngine.GameObject systemGo;

        /// <summary>
        /// 动作序列组
        /// </summary>
        Dictionary<string, Dictionary<SPRITE_ACTION_ENUM, AnimInfoData[]>> SpriteDic;

        /// <summary>
        /// 尺寸偏移
        /// </summary>
        float offest;

        /// <summary>
        /// 方向控制器
        /// </summary>
        SpriteFrameController frameController;

        /// <summary>
        /// 资源管理器
        /// </summary>
        SpriteResourceManager resourceManager;

        /// <summary>
        /// 采样公告板
        /// </summary>
        UnityEngine.Vector3 rotation3D;

        /// <summary>
        /// 粒子使用的图集
        /// </summary>
        string altasName = null;

        /// <summary>
        /// 一共有多少粒子发射过
        /// </summary>
        int particleCount = 0;

        /// <summary>
        /// 当前使用的材质
        /// </summary>
        UnityEngine.Material particlesMaterial = null;

        /// <summary>
        /// 一段动画不需要移动的话多久循环一遍
        /// </summary>
        float allLifeTime = 0;

        /// <summary>
        /// 已经设置过序列帧动画
        /// </summary>
        bool haveUsed = false;

        /// <summary>
        /// 访问关键字
        /// </summary>
        private static int visitKey = -1;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="go"></param>
        protected AnimSpriteCreator(Interface_AnimSpriteSupportTemplate interface_direct, UnityEngine.GameObject go, string m_altasName, UnityEngine.Material m_material, int initialCount)
        {
            // SpriteDic maps an atlas key to its actions, and each action to an array of
            // MAX_SPRITE_DIRECTION frame groups, one per direction slot; SetTextureSheetAnimation
            // fills it.
            SpriteDic = new Dictionary<string, Dictionary<SPRITE_ACTION_ENUM, AnimInfoData[]>>();
            frameController = new SpriteFrameController(interface_direct);
            resourceManager = new SpriteResourceManager();
            ptSystem = go.GetComponent<UnityEngine.ParticleSystem>();
            // Every particle emitted later uses this billboard rotation.
            rotation3D = interface_direct.GetBillBoardRotation();

            // The cast needs the particle system's Renderer to be a ParticleSystemRenderer; any
            // other renderer type makes it throw.
            pRenderer = (UnityEngine.ParticleSystemRenderer)(ptSystem.GetComponent<UnityEngine.Renderer>());
            pRenderer.lengthScale = 1;
            pRenderer.velocityScale = 1;
            particlesMaterial = m_material;
            altasName = m_altasName;

            // particlePool starts at initialCount slots and only grows, through CheckAndFixArray.
            particlePool = new UnityEngine.ParticleSystem.Particle[initialCount];
            GOTSpritePool = new List<SpriteVisitor>();
            completionCallbacks = new List<System.Action>();
            particleCount = 0;

            pRenderer.renderMode = UnityEngine.ParticleSystemRenderMode.Billboard;
            pRenderer.material = m_material;
            // Pushes an empty particle set, since particleCount is 0, so the system starts with
            // nothing visible.
            ptSystem.SetParticles(particlePool, particleCount);
            systemGo = go;

            // particleCount was set to 0 just above, so this branch runs on every construction. It
            // hides the host and empties the texture sheet, leaving SetTextureSheetAnimation to
            // fill it on the first add.
            if (particleCount == 0)
            {
                this.systemGo.SetActive(false);
                UnityEngine.ParticleSystem.TextureSheetAnimationModule textureSheetAnimation = ptSystem.textureSheetAnimation;

                // Removing from the last index down keeps the indices still to be removed valid.
                for (int i = textureSheetAnimation.spriteCount - 1; i >= 0; i--)
                {
                    textureSheetAnimation.RemoveSprite(i);
                }
            }
        }

        /// <summary>
        /// 当前粒子系统的GameObject名
        /// </summary>
        public string CreatorName
        {
            get { return this.systemGo.name; }
        }

        /// <summary>
        /// 当前粒子使用的图集名称
        /// </summary>
        public string AltasName
        {
            get { return altasName; }
        }

        /// <summary>
        /// 粒子系统
        /// 如果父节点的scale不是1,1,1.请使用localposition
        /// </summary>
        public UnityEngine.Transform Transform
        {
            get { return this.systemGo.transform; }
        }

        /// <summary>
        /// 偏移值
        /// </summary>
        public float SizeOffset
        {
            // Width of the first atlas sprite, set by SetTextureSheetAnimation; RefreshDirection
            // multiplies it by each sprite's spriteSize.
            get { return offest; }
        }

        /// <summary>
        /// 动画信息表
        /// </summary>
        public Dictionary<string, Dictionary<SPRITE_ACTION_ENUM, AnimInfoData[]>> AnimationInfoDictionary
        {
            get { return SpriteDic; }
        }

        /// <summary>
        /// 设置访问权限
        /// </summary>
        /// <param name="key"></param>
        protected void SetVisitKey(int key)
        {
            // visitKey is static, so only the first call across all creators stores a key and
            // later calls are ignored. Every sprite spawned by any creator receives that first
            // key.
            if (visitKey == -1)
            {
                visitKey = key;
            }
        }

        /// <summary>
        /// 对象池回收反馈
        /// </summary>
        protected void Dispose()
        {
            // Releases references so the instance can go back to its pool, and disposes each
            // SpriteVisitor before the list is cleared. Afterwards most methods would dereference
            // the nulled fields; ForceRemoveParticle checks systemGo first and then does nothing.
            ptSystem = null;
            particlePool = null;

            foreach (SpriteVisitor sprite_tmp in GOTSpritePool)
            {
                sprite_tmp.Dispose_v();
            }

            GOTSpritePool.Clear();
            GOTSpritePool = null;
            pRenderer = null;
            systemGo = null;

            SpriteDic.Clear();
            SpriteDic = null;

            frameController = null;

            particlesMaterial = null;
        }

        /// <summary>
        /// 设置渲染优先级
        /// </summary>
        /// <param name="priority"></param>
        protected void SetRanderPriority(float priority)
        {
            // Example: priority 3 gives a sortingFudge of -3, so a larger priority gives a smaller
            // fudge value.
            this.pRenderer.sortingFudge = -1f * priority;    // 如果是透明 值越小越后渲染
        }

        /// <summary>
        /// 设置属性
        /// </summary>
        /// <param name="block"></param>
        protected void SetPropertyBlock(UnityEngine.MaterialPropertyBlock block)
        {
            this.pRenderer.SetPropertyBlock(block);
        }

        /// <summary>
        /// 获得属性
        /// </summary>
        /// <param name="block"></param>
        protected void GetPropertyBlock(UnityEngine.MaterialPropertyBlock block)
        {
            this.pRenderer.GetPropertyBlock(block);
        }

        /// <summary>
        /// 无图的时候移除序列帧动画
        /// </summary>
        protected void RemoveTextureSheetAnimation()
        {
            particlesMaterial.mainTexture = null; //没有图片就释放管线引用
            // Undoes SetTextureSheetAnimation once the last particle is gone: it empties the sheet
            // in reverse index order and marks the atlas sprites as not in use.
            UnityEngine.ParticleSystem.TextureSheetAnimationModule textureSheetAnimation = ptSystem.textureSheetAnimation;

            for (int i = textureSheetAnimation.spriteCount - 1; i >= 0; i--)
            {
                textureSheetAnimation.RemoveSprite(i);
            }

            resourceManager.SetSpritesNotUseTag(AltasName);
        }

        /// <summary>
        /// 设置序列帧动画
        /// </summary>
        protected void SetTextureSheetAnimation(bool sync)
        {
            //粒子系统中使用的序列帧大小必须一致，直接拿第一张做offset
            UnityEngine.Sprite[] sprites = resourceManager.GetSprites(AltasName);
            // The material texture is refreshed on every call, even when the sheet is already
            // filled. An atlas with no sprites makes this index throw.
            particlesMaterial.mainTexture = sprites[0].texture;

            //只需要塞入一套动画就可以了，不能重复添加
            UnityEngine.ParticleSystem.TextureSheetAnimationModule textureSheetAnimation =
                ptSystem.textureSheetAnimation;

            // A non-empty sheet means this creator already added its frames, and adding them again
            // would duplicate every frame in the sheet, so only the texture refresh above applies.
            if (textureSheetAnimation.spriteCount != 0)
            {
                return;
            }

            // All frames in the sheet must share one size, so the first sprite's width serves as
            // SizeOffset.
            offest = sprites[0].bounds.size.x;
            // One cycle spreads the whole sheet across a single particle lifetime, so a particle's
            // age within allLifeTime selects its frame.
            textureSheetAnimation.frameOverTimeMultiplier = 1;
            textureSheetAnimation.cycleCount = 1;

            // 图集替换标记
            string change_tips = null;

            // now_anim_position counts the frames in the group being read, before_index is that
            // group's direction number and change_tips its atlas key. A group ends when either of
            // the last two changes.
            int now_anim_position = 0;
            int before_index = -1;

            SPRITE_ACTION_ENUM anim_type = SPRITE_ACTION_ENUM.NO_USE;

            // 循环添加入控制动画的方块
            Dictionary<SPRITE_ACTION_ENUM, AnimInfoData[]> animInfoDictionary = null;
            AnimInfoData[] animation_groups = null;
            AnimInfoData[] now_animation_groups = null;
            // Groups are formed from runs of consecutive sprites, so each atlas, action and
            // direction must have its frames adjacent in the sprite array.
            for (int i = 0; i < sprites.Length; ++i)
            {
                textureSheetAnimation.AddSprite(sprites[i]);
                // After the first run SpriteDic and allLifeTime are already built, so a rebuilt
                // sheet only re-adds frames. Parsing again would add every duration to allLifeTime
                // a second time.
                if (haveUsed)
                {
                    continue;
                }

                //读取名称 ex.Walk-03-31 ->Walk
                string sprite_name = sprites[i].name;
                // Example: 'Walk-03-31' splits at its last dash into 'Walk-03' and frame '31',
                // then into direction '03' and action 'Walk'; 'Hero-Walk-03-31' also yields the
                // atlas key 'Hero'. A name with fewer than two dashes makes Substring throw.
                int frame_split = sprite_name.LastIndexOf('-');
                string inner_name = sprite_name.Substring(0, frame_split);
                int num_split = inner_name.LastIndexOf('-');
                string sprite_pic_num = inner_name.Substring(num_split + 1);
                string action_id = inner_name.Substring(0, num_split);
                int altas_split = action_id.LastIndexOf('-');
                string sprite_alats = altasName;
                // Without a prefix, frames are filed under the creator's own atlas name. The first
                // prefix seen seeds change_tips, so the first prefixed sprite doesn't count as a
                // group change.
                if (altas_split != -1)
                {
                    //层级覆盖
                    sprite_alats = action_id.Substring(0, altas_split);
                    action_id = action_id.Substring(altas_split + 1);
                    if (change_tips == null)
                    {
                        change_tips = sprite_alats;
                    }
                }

                //set dictionary
                anim_type = frameController.ParseAnimationName(action_id);
                if (!SpriteDic.TryGetValue(sprite_alats, out animInfoDictionary))
                {
                    animInfoDictionary = new Dictionary<SPRITE_ACTION_ENUM, AnimInfoData[]>();
                    SpriteDic.Add(sprite_alats, animInfoDictionary);
                }

                // The direction number selects slot index-1 of a five-slot array, so only 1 to 5
                // fit and 6 is folded onto 1. A non-numeric part makes int.Parse throw.
                int index = int.Parse(sprite_pic_num);
                if (index == 6) index = 1;

                if (!animInfoDictionary.TryGetValue(anim_type, out animation_groups))
                {
                    animation_groups = new AnimInfoData[MAX_SPRITE_DIRECTION];
                    animInfoDictionary.Add(anim_type, animation_groups);
                }

                // The first sprite seeds the current group.
                if (before_index == -1)
                {
                    before_index = index;
                }
                if (now_animation_groups == null)
                {
                    now_animation_groups = animation_groups;
                }

                //得到新的方向开始读取
                if (!(index == before_index && change_tips == sprite_alats) || i == sprites.Length - 1)
                {
                    if (i != sprites.Length - 1)
                    {
                        now_animation_groups[before_index - 1].duration = now_anim_position / FRAME_PER_SECOND;
                    }
                    else
                    {
                        // The last sprite hasn't been counted yet, hence the +1.
                        now_animation_groups[before_index - 1].duration = (now_anim_position + 1) / FRAME_PER_SECOND;
                    }

                    // labelLifeTime is the group's end time on the sheet's timeline. For example,
                    // groups of 0.2 s and 0.3 s get labels 0.2 and 0.5, and allLifeTime ends at
                    // 0.5.
                    allLifeTime += now_animation_groups[before_index - 1].duration;
                    now_animation_groups[before_index - 1].labelLifeTime = allLifeTime;

                    change_tips = sprite_alats;
                    // The new group may belong to another action or atlas, so the array looked up
                    // for this sprite becomes current.
                    now_animation_groups = animation_groups;
                    before_index = index;

                    now_anim_position = 0;
                }

                now_anim_position++;
            }

            // Parsing is done once per instance.
            haveUsed = true;
        }

        /// <summary>
        /// 扩充内存池
        /// </summary>
        void CheckAndFixArray(int add_count = 1)
        {
            UnityEngine.Profiling.Profiler.BeginSample("CheckAndFixArray_" + particlePool.Length);
            // Example: a 12-slot pool holding 12 gets 1 more, so new_size is 13, ex = max(1, 12) =
            // 12 and the new length is max(24, 24) = 24. A zero-length pool grows to 12, and
            // adding 20 to a 10-slot pool holding 5 gives max(20, 25) = 25.
            int new_size = particleCount + add_count;
            int ex = UnityEngine.Mathf.Max(new_size - this.particlePool.Length, AnimSpriteCreator.EXTENT_CAPACITY);
            // The pool grows only when live particles plus the additions no longer fit, and it at
            // least doubles.
            if (new_size > particlePool.Length)
            {
                UnityEngine.ParticleSystem.Particle[] new_particle_pool = new UnityEngine.ParticleSystem.Particle[UnityEngine.Mathf.Max(this.particlePool.Length * 2, this.particlePool.Length + ex)];
                for (int i = 0; i < this.particlePool.Length; ++i)
                {
                    new_particle_pool[i] = this.particlePool[i];
                }

                particlePool = new_particle_pool;
            }
            UnityEngine.Profiling.Profiler.EndSample();
        }

        /// <summary>
        /// 添加粒子
        /// </summary>
        /// <param name="m_spriteName"></param>
        protected AnimSprite AddParticleFromUnitPars(string m_spriteName)
        {
            // The host is hidden at construction and whenever removals bring the count to zero, so
            // the sheet is rebuilt before the particle is emitted.
            if (!this.systemGo.activeSelf)
            {
                this.systemGo.SetActive(true);
                UnityEngine.Profiling.Profiler.BeginSample("SetTextureSheetAnimation");
                SetTextureSheetAnimation(false);
                UnityEngine.Profiling.Profiler.EndSample();
            }

            UnityEngine.Profiling.Profiler.BeginSample("SetSpritesUseTag");
            // Raises the atlas use tag by one for the particle being added.
            resourceManager.SetSpritesUseTag(AltasName, 1);
            UnityEngine.Profiling.Profiler.EndSample();

            //扩展粒子池大小
            CheckAndFixArray(1);
            UnityEngine.Profiling.Profiler.BeginSample("newSpriteVisitor");
            SpriteVisitor emptySpriteObejct = null;
            // Visitors come from MemoryPoolMgr, and ForceRemoveParticle returns them there.
            emptySpriteObejct = MemoryPoolMgr.Instance.GetSpriteVisitor();

            emptySpriteObejct.SpriteName = m_spriteName;
            emptySpriteObejct.active = true;
            // Binds the visitor to this creator with the shared static key, which its own _v
            // methods then check.
            emptySpriteObejct.SetSystemNode_v(this, visitKey);
            UnityEngine.Profiling.Profiler.EndSample();
            //更新粒子中数据数据
            UnityEngine.ParticleSystem.Particle tm = new UnityEngine.ParticleSystem.Particle()
            {
                position = new UnityEngine.Vector3(-1000.0f, -1000.0f, -1000.0f),//移出屏幕
                angularVelocity = 0.0f,
                rotation3D = rotation3D,
                velocity = UnityEngine.Vector3.zero,
                startColor = UnityEngine.Color.white,
                startLifetime = allLifeTime,
                remainingLifetime = allLifeTime
            };

            // The visitor keeps its own copy of the particle struct. Later updates go to
            // particlePool, and RefreshLifeTime mirrors remainingLifetime back. Setting
            // startLifetime to allLifeTime matches the sheet's total time, which RefreshDirection
            // relies on.
            emptySpriteObejct.particle = tm;
            // Writing at particleCount before the increment keeps the visitor and its particle at
            // the same index in both pools.
            particlePool[particleCount] = tm;
            ++particleCount;
            GOTSpritePool.Add(emptySpriteObejct);
            // Emit adds the particle to the system at once; the pool copy is pushed again at the
            // next SetParticles.
            ptSystem.Emit(tm);
            return emptySpriteObejct;
        }

        /// <summary>
        /// 添加粒子
        /// </summary>
        /// <param name="count"></param>
        /// <param name="m_spriteName"></param>
        protected AnimSprite[] AddParticleFromUnitPars(int count, string m_spriteName)
        {
            // Works like the single-particle overload, but the use tag is raised and the pool
            // grown once for the whole batch.
            if (!this.systemGo.activeSelf)
            {
                this.systemGo.SetActive(true);
                SetTextureSheetAnimation(false);
            }

            resourceManager.SetSpritesUseTag(AltasName, (uint)count);

            //扩展粒子池大小
            CheckAndFixArray(count);
            SpriteVisitor[] sprite_res = new SpriteVisitor[count];
            for (int i = 0; i < count; ++i)
            {
                UnityEngine.Profiling.Profiler.BeginSample("newSpriteVisitor");
                sprite_res[i] = MemoryPoolMgr.Instance.GetSpriteVisitor();
                sprite_res[i].SpriteName = m_spriteName;
                sprite_res[i].active = true;
                sprite_res[i].SetSystemNode_v(this, visitKey);
                UnityEngine.Profiling.Profiler.EndSample();
                //更新粒子中数据数据
                UnityEngine.ParticleSystem.Particle tm = new UnityEngine.ParticleSystem.Particle()
                {
                    position = new UnityEngine.Vector3(-1000.0f, -1000.0f, -1000.0f),//移出屏幕
                    angularVelocity = 0.0f,
                    rotation3D = rotation3D,
                    velocity = UnityEngine.Vector3.zero,
                    startColor = UnityEngine.Color.white,
                    startLifetime = allLifeTime,
                    remainingLifetime = allLifeTime
                };

                sprite_res[i].particle = tm;
                particlePool[particleCount] = tm;
                ++particleCount;
                GOTSpritePool.Add(sprite_res[i]);
                ptSystem.Emit(tm);
            }
            // The SpriteVisitor array is returned as AnimSprite[] through array covariance.
            return sprite_res;
        }

        /// <summary>
        /// 强制删除所选粒子
        /// </summary>
        /// <param name="sprite"></param>
        protected void ForceRemoveParticle(List<AnimSprite> sprite)
        {
            // Each sprite is found by reference in GOTSpritePool. Its slot is removed by shifting
            // every later slot down by one, and the visitor goes back to MemoryPoolMgr. Handling
            // sprites one at a time keeps the indices current after each removal.
            int pos = 0;
            if (systemGo != null)
            {
                for (int i = 0; i < sprite.Count; ++i)
                {
                    pos = GOTSpritePool.IndexOf((SpriteVisitor)sprite[i]);
                    //锁定粒子，执行删除操作
                    for (int j = pos; j < particlePool.Length - 1; ++j)
                    {
                        this.particlePool[j] = particlePool[j + 1];
                    }

                    MemoryPoolMgr.Instance.RecoverItem((SpriteVisitor)sprite[i]);
                    GOTSpritePool.RemoveAt(pos);
                    --particleCount;
                }


                // Visibility follows the count: at zero the host is hidden and its sheet released,
                // otherwise it is shown and the sheet rebuilt.
                if (!systemGo.activeSelf)
                {
                    if (particleCount > 0)
                    {
                        systemGo.SetActive(true);
                        SetTextureSheetAnimation(false);
                    }
                }
                else if (systemGo.activeSelf)
                {
                    if (particleCount == 0)
                    {
                        this.systemGo.SetActive(false);
                        RemoveTextureSheetAnimation();
                    }
                }
                // Pushes the compacted pool so the removed particles disappear from the system.
                ptSystem.SetParticles(particlePool, particleCount);
            }
        }

        /// <summary>
        /// 强制删除所选粒子
        /// </summary>
        /// <param name="sprite"></param>
        protected void ForceRemoveParticle(AnimSprite sprite)
        {
            // Does nothing once Dispose has cleared systemGo.
            if (systemGo != null)
            {
                // IndexOf gives -1 for a sprite not in GOTSpritePool, and the shift and list
                // removal are then skipped.
                int pos = GOTSpritePool.IndexOf((SpriteVisitor)sprite);
                //锁定粒子，执行删除操作
                if (pos >= 0)
                {
                    for (int j = pos; j < particlePool.Length - 1; ++j)
                    {
                        this.particlePool[j] = particlePool[j + 1];
                    }

                    GOTSpritePool.RemoveAt(pos);
                }

                MemoryPoolMgr.Instance.RecoverItem((SpriteVisitor)sprite);
                --particleCount;


                if (!systemGo.activeSelf)
                {
                    if (particleCount > 0)
                    {
                        systemGo.SetActive(true);
                        SetTextureSheetAnimation(false);
                    }
                }
                else if (systemGo.activeSelf)
                {
                    if (particleCount == 0)
                    {
                        this.systemGo.SetActive(false);
                        RemoveTextureSheetAnimation();
                    }
                }
                ptSystem.SetParticles(particlePool, particleCount);
            }
        }

        /// <summary>
        /// 更新所有粒子的位置
        /// </summary>
        protected void RefreshPositions()
        {
            // Uses the count at entry. Completion handlers run only after the loop, so particles
            // they add or remove don't affect this pass.
            int size = particleCount;
            SpriteVisitor tmp = null;
            for (int i = 0; i < size; ++i)
            {
                tmp = GOTSpritePool[i];

                // ActionId -1 marks a sprite with no active move.
                if (tmp.moveAction.ActionId != -1)
                {
                    // Moves by SpeedMove per second; e.g. SpeedMove (2,0,0) over a 0.02 s frame
                    // advances x by 0.04.
                    tmp.position = tmp.position + UnityEngine.Time.deltaTime * tmp.moveAction.SpeedMove;

                    tmp.moveAction.time -= UnityEngine.Time.deltaTime;
                    // When the move time runs out, the handler is queued and the action replaced
                    // by null_action, so the move stops after this step.
                    if (tmp.moveAction.time <= 0)
                    {
                        completionCallbacks.Add(tmp.moveAction.CompletionHandler);
                        tmp.moveAction = SpriteMoveAction.null_action;
                    }
                }

                // A sprite driven by animSequence follows its transform, overriding any move
                // applied above.
                if (tmp.animSequence != null)
                {
                    tmp.position = tmp.trans.position;
                }
                // Only particlePool changes here; the positions reach the system at the next
                // SetParticles, which RefreshLifeTime makes.
                particlePool[i].position = tmp.position + tmp.offset;
            }

            foreach (var a in completionCallbacks)
            {
                // Null handlers are skipped.
                a?.Invoke();
            }

            completionCallbacks.Clear();
        }


        /// <summary>
        /// 更新粒子生命时间以执行更新动画效果
        /// </summary>
        protected void RefreshLifeTime()
        {
            int size = particleCount;
            AnimInfoData data;
            SpriteVisitor tmp = null;
            for (int i = 0; i < size; ++i)
            {
                tmp = GOTSpritePool[i];
                // Uses the duration of direction slot 0 of the current action. SpriteName must be
                // a SpriteDic key and action a parsed action, or the indexer throws
                // KeyNotFoundException.
                data = SpriteDic[tmp.SpriteName][tmp.action][0];

                // Playback rate scales with speed: at speed 2 the lifetime drops twice as fast.
                float remainingLifetime = particlePool[i].remainingLifetime - UnityEngine.Time.deltaTime * tmp.speed;
                float animationPhase = tmp.startLifetime - remainingLifetime;

                // Phase is the time since the group's first frame. Once it passes the duration
                // minus one frame (0.05 s at 20 fps), it restarts at the group start; a 0.2 s
                // group wraps once the phase exceeds 0.15.
                if (animationPhase > data.duration - 0.05f)
                {
                    animationPhase = 0;
                    remainingLifetime = tmp.startLifetime;
                }

                // Written to both the pool and the visitor's particle copy so the two agree.
                particlePool[i].remainingLifetime = remainingLifetime;

                tmp.particle.remainingLifetime = remainingLifetime;
                tmp.animationPhase = animationPhase;
            }

            // This call also pushes the positions and sizes written earlier by RefreshPositions
            // and RefreshDirection.
            ptSystem.SetParticles(particlePool, size);
        }

        /// <summary>
        /// 更新粒子方向
        /// </summary>
        protected void RefreshDirection()
        {
            //更改类型
            int dircetValue;
            // Recomputes each particle's direction and action, and moves its lifetime to the
            // matching frame group only when either changed.
            int dircetIndex;
            AnimInfoData temp;
            SpriteVisitor tmp = null;
            for (int i = 0; i < particleCount; ++i)
            {
                tmp = GOTSpritePool[i];
                if (tmp.animSequence != null)
                {
                    // Sprites driven by animSequence take their facing from their transform.
                    tmp.rotation = tmp.trans.forward;

                    //强制隐藏
                    if (tmp.animSequence.now_anmiationType == SPRITE_ACTION_ENUM.UN_VISIBLE)
                    {
                        // A clear start color hides the particle without removing it, and its
                        // direction isn't recomputed.
                        particlePool[i].startColor = UnityEngine.Color.clear;
                        continue;
                    }
                    else
                    {
                        particlePool[i].startColor = UnityEngine.Color.white;
                    }

                    // Records the action change so the direction check below doesn't skip the
                    // update.
                    if (tmp.action != tmp.animSequence.now_anmiationType)
                    {
                        tmp.changeAction = true;
                    }
                    tmp.action = tmp.animSequence.now_anmiationType;
                }

                // Unchanged direction with an unchanged action keeps the current lifetime and
                // size.
                dircetValue = (int)frameController.GetDirectionIndex(tmp.rotation);
                if (tmp.dircet == dircetValue && !tmp.changeAction)
                {
                    continue;
                }
                tmp.dircet = dircetValue;
                // GetFlipIndex gives the slot in the five-slot group array, and CheckFlip says
                // whether that slot's frames are mirrored for this direction.
                dircetIndex = frameController.GetFlipIndex((DIRCTION_INDEX_ENUM)dircetValue);
                tmp.flip = frameController.CheckFlip(dircetValue);

                temp = SpriteDic[tmp.SpriteName][tmp.action][dircetIndex];
                // Sets the lifetime so the elapsed part of allLifeTime equals the group's start.
                // Example: allLifeTime 0.5, label 0.5 and duration 0.3 give startLifetime 0.3, so
                // 0.2 s of the 0.5 s lifetime has passed. Subtracting animationPhase keeps the
                // position already reached within the group.
                tmp.startLifetime = allLifeTime - temp.labelLifeTime + temp.duration;

                particlePool[i].remainingLifetime = tmp.startLifetime - tmp.animationPhase;

                // A negative x size mirrors the sprite; both axes are spriteSize times the first
                // sprite's width.
                if (tmp.flip)
                {
                    particlePool[i].startSize3D = new UnityEngine.Vector3(-tmp.spriteSize * SizeOffset, tmp.spriteSize * SizeOffset, 1);
                }
                else
                {
                    particlePool[i].startSize3D = new UnityEngine.Vector3(tmp.spriteSize * SizeOffset, tmp.spriteSize * SizeOffset, 1);
                }
            }
        }
    }
}
