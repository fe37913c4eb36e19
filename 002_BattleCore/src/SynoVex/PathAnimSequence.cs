/*
 * Moves one or more transforms along a shared named path in timed stages, each built from one
 * configured action, and switches an Animator trigger or a sprite action enum as each stage
 * starts. PlaySpriteAnimation expands the actions into a stage list of node paths with per-segment
 * durations, then gives every queued transform its own cursor of stage, segment and remaining
 * time. Each frame Update counts down a transform's start delay and then steps it, with
 * TimeAndPathControl and MoveControl calling each other to carry leftover frame time across
 * segment ends. The static path manager must be set through InitPathManager before any path is
 * read.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework.SpriteAnim;

namespace SynoVex {
    /// <summary>
    /// One stage's settings: which node range to walk, in which direction, how fast, how often to
    /// repeat, and which animation to show while walking.
    /// </summary>
    [System.Serializable]
    public struct AnimationAction
    {
        public float m_speed;           //速度
        public float m_delayTime;       //间隔时间
        /// <summary>
        /// Only read for a stage whose start and end node are equal: then its wait time is drawn
        /// between m_delayTime_min and m_delayTime_max instead of taken from m_delayTime.
        /// </summary>
        public bool isRandom;
        public float m_delayTime_min;
        public float m_delayTime_max;
        public MoveType m_moveType;     //顺逆行走
        public AnimationLoopType m_loopType;    //循环类型
        public int m_loopTime;          //循环次数
        /// <summary>
        /// Node numbers are 1-based here; every lookup subtracts 1 before asking the path manager.
        /// </summary>
        public int startNode;           //动作开始点
        public int endNode;             //动作结束点

        public Motion animation;                //动画

        public SPRITE_ACTION_ENUM animationType; //2dAnimation

        /// <summary>
        /// Defaults give a single forward pass at speed 1 with no delay, no Animator motion, and
        /// NO_USE so the sprite action is left unchanged.
        /// </summary>
        public AnimationAction(int start_node,int end_node)
        {
            m_delayTime = 0;
            m_speed = 1;
            m_moveType = MoveType.Normal;
            m_loopType = AnimationLoopType.None;
            m_loopTime = 0;


            startNode = start_node;
            endNode = end_node;

            animation = null;
            isRandom = false;
            m_delayTime_min = -1;
            m_delayTime_max = -1;
            animationType = SPRITE_ACTION_ENUM.NO_USE;
        }
    }

    /// <summary>
    /// Every instance reads the same static path manager, while stages, cursors and loop counters
    /// belong to each instance.
    /// </summary>
    public class PathAnimSequence : MonoBehaviour {

        public bool m_initialized = false;

        public MoveState m_state = MoveState.Wait_Start;
        public List<AnimationAction> actionList = new List<AnimationAction>();
        public int m_count = 0;

        [HideInInspector]
        public Motion now_animation = null;

        private static KitLitePathManager m_pathManager = null;

        /// <summary>
        /// 1 drives an Animator by trigger and starts playing on its own in Start; 0 only writes
        /// now_anmiationType for other code to read.
        /// </summary>
        public int useAnimType = 0;
        /// <summary>
        /// -1 means loop forever; otherwise the number of full passes through all stages.
        /// </summary>
        public int LoopTime = 1;
        public string pathName = null;
        private int loopTime_now = 0;

        [HideInInspector]
        public SPRITE_ACTION_ENUM now_anmiationType = SPRITE_ACTION_ENUM.WALK;

        public Transform TransformObject
        {
            get{ return transform; }
        }

        public static void InitPathManager(KitLitePathManager pathManager)
        {
            m_pathManager = pathManager;
        }

        void Start()
        {
            // Queues this object's own transform with no start delay, so its first Update already
            // moves it.
            if (useAnimType == 1)
            {
                queueTransformList.Add(transform);
                delayTimeList.Add(0);
                PlaySpriteAnimation();
            }
        }

        void OnDisable()
        {
            // Releasing the lock stops Update from moving anything, and lets a later
            // PlaySpriteAnimation rebuild the stages.
            playAnimationLock = false;
        }

        public void ChangeState(MoveState state)
        {
            if (m_state != state)
            {
                m_state = state;
            }
        }




        /// <summary>
        /// One built stage: the action it came from, its world-space points, and one duration per
        /// segment; a single-point path with one entry is a wait, and an entry of -1 asks for a
        /// random wait.
        /// </summary>
        struct AnimationMoveStruct
        {
            public int animationIndex;
            public Vector3[] now_path;
            public List<float> timeList;

            public AnimationMoveStruct(int m_animationIndex)
            {
                animationIndex = m_animationIndex;
                now_path = null;
                timeList = new List<float>();
            }
        }


        /// <summary>
        /// Set while stages are playing; PlaySpriteAnimation does nothing while it is set.
        /// </summary>
        private bool playAnimationLock = false;

        private List<AnimationMoveStruct> animationMoveList = new List<AnimationMoveStruct>();

        /// <summary>
        /// Transforms and delays are kept in parallel lists, so the index of a transform here is
        /// the moveIndex used by every other list.
        /// </summary>
        public void AddMoveTransform(Transform trans, float delayTime)
        {
            queueTransformList.Add(trans);
            delayTimeList.Add(delayTime);
        }

        public void PlaySpriteAnimation()
        {
            if (!playAnimationLock)
            {
                // Needs at least one built stage, because every cursor is started on stage 0.
                animationMoveList.Clear();
                queueStateList.Clear();
                PathsMove();       
                for (int i = 0; i < queueTransformList.Count; i++)
                {
                    queueStateList.Add(new QueueState(animationMoveList[0]));
                }
                // Every queued transform's pass counts down the one counter, so it holds
                // LoopTime passes for each of them; -1 still loops forever.
                loopTime_now = LoopTime == -1 ? -1 : LoopTime * queueTransformList.Count;

                playAnimationLock = true;
            }
        }

        /// <summary>
        /// Resetting the lock allows a new PlaySpriteAnimation, but since the transform list is
        /// emptied, transforms, including the one Start queued, have to be added again.
        /// </summary>
        public void StopSpriteAnimation()
        {
            // Clears the stages, transforms, queue states and delays.
            animationMoveList.Clear();
            queueStateList.Clear();
            delayTimeList.Clear();
            loopTime_now = LoopTime;
            playAnimationLock = false;

            queueTransformList.Clear();
        }
         
        public void onDestroy()
        {

        }


        private List<QueueState> queueStateList = new List<QueueState>();       
        private List<Transform> queueTransformList = new List<Transform>();
        private List<float> delayTimeList = new List<float>();
        private int mainIndex = 0;

        private int delay_count = 0;

        private UnityEngine.Animator animator;

        /// <summary>
        /// Direction from the first to the second point of the first action's path, so that path
        /// needs at least two points.
        /// </summary>
        public Vector3 GetStartDirection()
        {
            Vector3 move_vector = GetPath(0)[1] - GetPath(0)[0];
            return move_vector.normalized;
        }

        /// <summary>
        /// Turns the first m_count actions into stages in order, repeating or alternating them by
        /// loop type; later stages play after earlier ones.
        /// </summary>
        private void PathsMove()
        {
            bool isReval = false;
            // Tweens that GoKitLite still runs on this transform would otherwise keep moving it
            // alongside this sequence.
            GoKitLite.instance.stopTweenForTransform(transform, true); //先停止之前的动画序列
            for(int i = 0; i < m_count; i ++)
            {
                isReval = false;
                switch(actionList[i].m_loopType)
                {
                    case AnimationLoopType.None:
                        PathMove(i);
                        break;
                    case AnimationLoopType.RestartFromBeginning:
                        for(int j = 0; j < actionList[i].m_loopTime; j++)
                        {
                            PathMove(i);
                        }
                        break;
                    case AnimationLoopType.PingPong_StopAtBegin:
                        // Even stage count ends back at the start node: m_loopTime 2 gives
                        // forward, back, forward, back.
                        for(int j = 0; j < actionList[i].m_loopTime * 2; j++)
                        {
                            PathMove(i, isReval);
                            isReval = !isReval;
                        }
                        break;
                    case AnimationLoopType.PingPong_StopAtEnd:
                        // One extra forward pass ends at the end node: m_loopTime 2 gives five
                        // stages, forward, back, forward, back, forward.
                        for(int j = 0; j < actionList[i].m_loopTime * 2 + 1; j++)
                        {
                            PathMove(i, isReval);
                            isReval = !isReval;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Appends one stage for an action, forward or reversed, with its segment durations.
        /// </summary>
        public void PathMove(int index, bool reversed = false)
        {
            Vector3[] curr_path = null;
            if(reversed == false)
            {
                curr_path = GetPath(index);
            }
            else
            {
                curr_path = GetReversedPath(index);
            }

            AnimationMoveStruct path;
            float speed = actionList[index].m_speed;

            float distance = 0;
            float time = 0;
            Vector3 move_vector = Vector3.zero;
            // Equal start and end nodes make a wait stage: the object is placed on that node at
            // build time and only the time entry matters.
            if(actionList[index].startNode == actionList[index].endNode)
            {
                curr_path[0] = m_pathManager.GetNode(pathName, actionList[index].startNode - 1);
                transform.position = curr_path[0];
                if(actionList[index].isRandom == true)
                {
                    // -1 marks the wait as random; the actual duration is drawn when the stage is
                    // reached.
                    time = -1;
                }
                else
                {
                    time = actionList[index].m_delayTime;
                }
                path = new AnimationMoveStruct(index)
                {
                    now_path = curr_path
                };
                path.timeList.Add(time);

                animationMoveList.Add(path);
            }
            else
            {
                path = new AnimationMoveStruct(index);
                path.now_path = curr_path;
                // Duration is distance over speed: a 6-unit segment at speed 2 takes 3 seconds, so
                // the timeList has one entry less than the path has points.
                for(int i = 1; i < curr_path.Length; i++)
                {
                    //移动距离
                    distance = Vector3.Distance(curr_path[i - 1], curr_path[i]);
                    time = distance / speed;

                    path.timeList.Add(time);
                }

                animationMoveList.Add(path);
            }
        }

        void Update()
        {
            if (playAnimationLock)
            {
                for (int i = 0; i < queueTransformList.Count; i++)
                {
                    // Start delays run down per transform; once a delay reaches zero the transform
                    // is stepped every frame.
                    if (delayTimeList[i] <= 0)
                    {//改delayTime，保证第一帧生效
                        TimeAndPathControl(i, true);
                    }
                    else
                    {
                        delayTimeList[i] = delayTimeList[i] - Time.deltaTime;
                    }
                }
            }
        }

        /// <summary>
        /// Moves one transform along its current segment at the action's speed and hands over to
        /// TimeAndPathControl when the segment's time runs out.
        /// </summary>
        private void MoveControl(int moveIndex, bool nextupdate)
        {
            Transform trans = queueTransformList[moveIndex];
            float time_now = queueStateList[moveIndex].time_now;
            AnimationMoveStruct move_now = queueStateList[moveIndex].struct_move_now;
            int animationIndex_now = queueStateList[moveIndex].animationIndex_now;
            int path_now_index = queueStateList[moveIndex].path_now_index;

            // A wait stage has no second point to move towards, so only its time is counted down.
            if (move_now.now_path.Length == 1)
            {//1循环用，相当于Wait
                time_now = time_now - Time.deltaTime;
                queueStateList[moveIndex] = new QueueState(move_now) { time_now = time_now, animationIndex_now = animationIndex_now, path_now_index = path_now_index };
                return;
            }

            // Velocity is the segment's unit direction times the action speed, matching the
            // distance over speed timing.
            Vector3 move_vector = Vector3.Normalize(move_now.now_path[path_now_index + 1] - move_now.now_path[path_now_index]) * actionList[move_now.animationIndex].m_speed;

            if (nextupdate == true)
            {
                // The whole frame fits inside the segment, so the transform simply advances by
                // deltaTime times velocity.
                if (time_now - Time.deltaTime > 0)
                {//不用补偿
                    time_now = time_now - Time.deltaTime;
                    queueStateList[moveIndex] = new QueueState(move_now) { time_now = time_now, animationIndex_now = animationIndex_now, path_now_index = path_now_index };
                    trans.position = trans.position + Time.deltaTime * move_vector;
                }
                else
                {//需要补偿
                    // The frame overshoots the segment end: time goes to zero or below, the
                    // transform is snapped to the end, and the negative rest is carried into the
                    // next segment.
                    time_now = time_now - Time.deltaTime;
                    queueStateList[moveIndex] = new QueueState(move_now) { time_now = time_now, animationIndex_now = animationIndex_now, path_now_index = path_now_index };
                    trans.position = move_now.now_path[path_now_index + 1];//直接到达
                    TimeAndPathControl(moveIndex, false);
                }
            }
            else
            {
                // Here time_now already holds the next segment's duration minus the carried
                // overshoot; if it is still negative this segment was skipped too, so it snaps and
                // moves on again in the same frame.
                if(time_now < 0)
                {//直接到达，并找下一个时间和路径
                    trans.position = move_now.now_path[path_now_index + 1];
                    TimeAndPathControl(moveIndex, false);
                }
                else
                {//继续移动到新位置
                    // Moves only the part of the frame that fell into this segment: a 3 second
                    // segment with 2.98 left moves 0.02 seconds worth from its start.
                    trans.position = trans.position + (move_now.timeList[path_now_index] - time_now) * move_vector;
                }
            }

        }

        /// <summary>
        /// Advances a transform's cursor to the next segment, the next stage, or the next loop once
        /// its time is used up, then always hands the new state to MoveControl unless a full pass
        /// just ended.
        /// </summary>
        private void TimeAndPathControl(int moveIndex, bool nextupdate)
        {
            Transform trans = queueTransformList[moveIndex];
            float time_now = queueStateList[moveIndex].time_now;
            AnimationMoveStruct move_now = queueStateList[moveIndex].struct_move_now;
            int animationIndex_now = queueStateList[moveIndex].animationIndex_now;
            int path_now_index = queueStateList[moveIndex].path_now_index;
            //找下一个到达时间与位置，以及动作，否则看需要转向。
            if (time_now <= 0)
            {//时间到
                path_now_index++;
                if (move_now.timeList.Count > path_now_index)
                {//路线没走完
                    // Exactly zero means no overshoot to carry, so the transform is placed on the
                    // segment start directly.
                    if (time_now == 0)
                    {//直接到达
                        trans.position = move_now.now_path[path_now_index];
                    }
                    // Carry-over: 0.02 seconds of overshoot left as -0.02 makes a 3 second segment
                    // start at 2.98.
                    time_now = move_now.timeList[path_now_index] + time_now; //继续下一段移动

                    //转向,有或无时间推迟
                    if (move_now.timeList[path_now_index] == -1)
                    {
                        time_now = Random.Range(actionList[move_now.animationIndex].m_delayTime_min, actionList[move_now.animationIndex].m_delayTime_max);
                        trans.LookAt(animationMoveList[animationIndex_now + 1].now_path[path_now_index]);
                    }
                    else
                    {
                        trans.LookAt(move_now.now_path[path_now_index + 1]);
                    }
                    ChangeAnimation(move_now.animationIndex);
                }
                else
                {//路线走完，看动画是否走完
                    animationIndex_now++;
                    if (animationMoveList.Count > animationIndex_now)
                    {
                        move_now = animationMoveList[animationIndex_now];
                        // A new stage starts at segment 0 with its full time or a random wait;
                        // leftover time from the last stage is not carried here.
                        path_now_index = 0;
                        //调用时间延迟参数
                        if (move_now.timeList[path_now_index] == -1)
                        {
                            time_now = Random.Range(actionList[move_now.animationIndex].m_delayTime_min, actionList[move_now.animationIndex].m_delayTime_max);
                        }
                        else
                        {
                            time_now = move_now.timeList[path_now_index];
                        }
                        ChangeAnimation(move_now.animationIndex);
                    }
                    else
                    {
                        // After the last stage the cursor is put back on stage 0 with index -1, so
                        // the next step restarts the pass from its first point.
                        queueStateList[moveIndex] = new QueueState(animationMoveList[0]);
                        if (loopTime_now != -1)
                        {//非无限循环
                            loopTime_now--;
                            if (loopTime_now == 0)
                            {//播放完成
                                loopTime_now = LoopTime;
                                // When the last loop finishes the lock is released, and a later
                                // PlaySpriteAnimation rebuilds the stages and queue states.
                                playAnimationLock = false;
                            }
                        }
                        return;
                    }
                }

            }
            // QueueState is a struct, so the changed copy has to be written back into the list or
            // the cursor would not advance.
            queueStateList[moveIndex] = new QueueState(move_now) { time_now = time_now, animationIndex_now = animationIndex_now, path_now_index = path_now_index };

            MoveControl(moveIndex, nextupdate);

        }

        /// <summary>
        /// Shows the stage's animation: an Animator trigger named after the action's Motion for
        /// type 1, or the sprite action enum for type 0; empty settings keep the current animation.
        /// </summary>
        private void ChangeAnimation(int index)
        {
            switch(useAnimType)
            {
                case 1:
                    if (actionList[index].animation != null)
                    {
                        now_animation = actionList[index].animation;
                        // The Animator is looked up once, on this object and not on the queued
                        // transform.
                        if (animator == null)
                            animator = TransformObject.GetComponent<Animator>();
                        animator.SetTrigger(now_animation.name);
                    }
                    break;
                case 0:
                    if (actionList[index].animationType != SPRITE_ACTION_ENUM.NO_USE)
                    {
                        now_anmiationType = actionList[index].animationType;
                    }
                    break;
            }
        }


        /// <summary>
        /// Per-transform cursor. Index -1 with zero time makes the first TimeAndPathControl step to
        /// segment 0 and place the transform on its first point.
        /// </summary>
        private struct QueueState
        {
            public AnimationMoveStruct struct_move_now;
            public int animationIndex_now;
            public int path_now_index;
            public float time_now;

            public QueueState(AnimationMoveStruct moveStr)
            {
                struct_move_now = moveStr;
                animationIndex_now = 0;
                path_now_index = -1;
                time_now = 0;
            }
        }

        /// <summary>
        /// Cuts the action's node range out of the named path, reversed when the action's move type
        /// is Reversed.
        /// </summary>
        Vector3[] GetPath(int index)
        {
            AnimationAction curr_action = actionList[index];
            Vector3[] path = m_pathManager.GetPath(pathName);
            // For a move type other than Normal or Reversed the whole named path is used.
            switch (curr_action.m_moveType)
            {
                case MoveType.Normal:
                    path = m_pathManager.SubPathByNode(pathName, curr_action.startNode - 1, curr_action.endNode - 1,false);
                    break;
                case MoveType.Reversed:
                    path = m_pathManager.SubPathByNode(pathName, curr_action.startNode - 1, curr_action.endNode - 1, true);
                    break;
            }

            return path;
        }

        /// <summary>
        /// Same as GetPath with the direction flipped, for the backward half of ping-pong stages.
        /// </summary>
        Vector3[] GetReversedPath(int index)
        {
            AnimationAction curr_action = actionList[index];
            Vector3[] path = m_pathManager.GetPath(pathName);
            switch (curr_action.m_moveType)
            {
                case MoveType.Normal:
                    path = m_pathManager.SubPathByNode(pathName, curr_action.startNode - 1, curr_action.endNode - 1, true);
                    break;
                case MoveType.Reversed:
                    path = m_pathManager.SubPathByNode(pathName, curr_action.startNode - 1, curr_action.endNode - 1, false);
                    break;
            }

            return path;
        }
    }

}
