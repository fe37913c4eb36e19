/*
 * Turns movement and animation-name input into the frame data that sprite animations use, and
 * defines the move command sprites follow. SpriteFrameController asks the supplied template for a
 * direction. Its flip helpers let the three left-facing directions use other directions' frame
 * indices together with a flip flag. SpriteMoveAction precomputes a per-time-unit displacement and
 * gives each move a sequential id.
 */
using UnityEngine;
using System;

namespace GameFramework.SpriteAnim
{
    //帧动作控制类
    public class SpriteFrameController
    {
        private Interface_AnimSpriteSupportTemplate interface_template;

        public SpriteFrameController(Interface_AnimSpriteSupportTemplate interface_template)
        {
            this.interface_template = interface_template;
        }

        /// <summary>
        /// 根据朝向向量获取帧方向
        /// </summary>
        /// <returns></returns>
        public DIRCTION_INDEX_ENUM GetDirectionIndex(Vector3 moveVector)
        {
            // The result comes entirely from the template passed to the constructor; a null
            // template throws here.
            DIRCTION_INDEX_ENUM index = interface_template.GetDirectionIndex(moveVector);
            return index;
        }

        /// <summary>
        /// 获得对应方向翻转的帧方向
        /// </summary>
        /// <returns></returns>
        public int GetFlipIndex(DIRCTION_INDEX_ENUM indexOld)
        {
            // Directions that are not listed keep their own numeric value. LEFT and RIGHT both
            // give 4, and LEFT_UP and RIGHT_UP both give 3, so a left direction reuses the right
            // one's index while CheckFlip reports true for it.
            int index = (int)indexOld;
            switch (indexOld)
            {
                case DIRCTION_INDEX_ENUM.LEFT_DOWN:
                    index = 0;
                    break;
                case DIRCTION_INDEX_ENUM.LEFT:
                    index = 4;
                    break;
                case DIRCTION_INDEX_ENUM.LEFT_UP:
                    index = 3;
                    break;
                case DIRCTION_INDEX_ENUM.UP:
                    index = 2;
                    break;
                case DIRCTION_INDEX_ENUM.RIGHT_UP:
                    index = 3;
                    break;
                case DIRCTION_INDEX_ENUM.RIGHT:
                    index = 4;
                    break;
                default:
                    break;
            }
            return index;
        }

        /// <summary>
        /// 检查是否需要翻转，如左
        /// </summary>
        /// <param name="directionIndex"></param>
        /// <returns></returns>
        public bool CheckFlip(int directionIndex)
        {
            // Any int other than the three left directions, including values the enum does not
            // define, yields false.
            DIRCTION_INDEX_ENUM directionEnum = (DIRCTION_INDEX_ENUM)directionIndex;
            bool flip;
            switch (directionEnum)
            {
                case DIRCTION_INDEX_ENUM.LEFT_DOWN:
                    flip = true;
                    break;
                case DIRCTION_INDEX_ENUM.LEFT:
                    flip = true;
                    break;
                case DIRCTION_INDEX_ENUM.LEFT_UP:
                    flip = true;
                    break;
                default:
                    flip = false;
                    break;
            }
            return flip;
        }

        /// <summary>
        /// 动作名字转枚举
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public SPRITE_ACTION_ENUM ParseAnimationName(string name)
        {
            SPRITE_ACTION_ENUM action_enum = SPRITE_ACTION_ENUM.WALK;
            // Matching is exact and case-sensitive. "walk", an unknown name or null goes to
            // default, which logs an error and returns WALK.
            switch (name)
            {
                case "Walk":
                    action_enum = SPRITE_ACTION_ENUM.WALK;
                    break;
                case "Attack":
                    action_enum = SPRITE_ACTION_ENUM.ATTACK;
                    break;
                case "Idle":
                    action_enum = SPRITE_ACTION_ENUM.IDLE;
                    break;
                default:
                    Debug.LogError("查找不到相对应的动作，请检查相关动作是否存在");
                    break;
            }
            return action_enum;
        }

    }

    public struct SpriteMoveAction
    {


        private const int INITIAL_SPEED = 1;
        public Vector3 startPosition, targetPosition;
        public float time;//需要该物理速度运动的时间。
        public Action CompletionHandler;//请求对象
        public float speed;

        /// <summary>
        /// Shared by all instances and incremented by every call to the public constructor, so ids
        /// run 0, 1, 2 in creation order.
        /// </summary>
        static int count_index = 0;
        private readonly int exs;//行动序列

        public int ActionId {  get { return this.exs; } }
        /// <summary>
        /// Placeholder move with id -1, zero displacement and zero time, built without advancing
        /// count_index.
        /// </summary>
        public static SpriteMoveAction null_action = new SpriteMoveAction(Vector3.zero);

        private readonly Vector3 ext;//移动速度xyz
        public Vector3 SpeedMove { get { return this.ext; } }//位移



        /// <summary>
        /// handler 回调函数；
        /// speed movedistance speed；
        /// </summary>
        /// <param name="CompletionHandler"></param>
        /// <param name="speed"></param>
        public SpriteMoveAction(Vector3 startPosition, Vector3 dirctPoint,float time , Action CompletionHandler = null, float speed = INITIAL_SPEED) 
        {
            this.exs = SpriteMoveAction.count_index;
            this.startPosition = startPosition;
            this.targetPosition = dirctPoint;
            this.time = time;
            this.CompletionHandler = CompletionHandler;
            this.speed = speed;

            // Displacement per unit of time. Example: start (0,0,0), target (4,0,2) and time 2
            // give (2,0,1). A time of 0 yields infinite or NaN components, and speed plays no part
            // in this value.
            this.ext = (this.targetPosition - this.startPosition) / this.time;

            SpriteMoveAction.count_index += 1;
        }

        private SpriteMoveAction(Vector3 pos)
        {
            this.exs = -1;
            this.startPosition = pos;
            this.targetPosition = pos;
            this.ext = Vector3.zero;
            this.CompletionHandler = null;
            this.speed = 0.0f;
            this.time = 0.0f;
        }
        
    }
}
