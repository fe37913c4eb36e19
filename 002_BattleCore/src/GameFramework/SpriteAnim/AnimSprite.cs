using System;

using UnityEngine;

namespace GameFramework.SpriteAnim
{
	/// <summary>
	/// <para>AnimSpriteCreator.</para>
	/// <para>Sprite anim class.</para>
	/// </summary>
	public class AnimSprite
	{
		protected AnimSprite(AnimSpriteCreator m_SystemNode)
		{
			ptSystemNode = m_SystemNode;
		}

		public AnimSprite()
		{

		}

		protected void SetSystemNode(AnimSpriteCreator m_SystemNode) { ptSystemNode = m_SystemNode; }

		/**	
		 * @fn			: void Init()
		 * @brief		: 初始化
		 * @param[in]	: null
		 * @param[out]	: null
		 * @retval		: null
		 */
		public void Init()
		{

		}
		
		public string AltasName { get { return ptSystemNode.AltasName; } }

		/**	
		 * @fn			: void Reset()
		 * @brief		: 重置
		 * @param[in]	: null
		 * @param[out]	: null
		 * @retval		: null
		 */
		public void Reset()
		{
			this.Dispose();
		}
		
		/**	
		 * @fn			: void Dispose()
		 * @brief		: 释放
		 * @param[in]	: null
		 * @param[out]	: null
		 * @retval		: null
		 */
		protected void Dispose()
		{
			this.ptSystemNode = null;
			this.animSequence = null;
			this.trans = null;
			this.moveAction = SpriteMoveAction.null_action;
			this.active = false;
			this.startLifetime = 0f;
			this.animationPhase = 0f;
			this.changeAction = false;
			this.position = Vector3.zero;
			this.offset = Vector3.zero;
			this.rotation = Vector3.zero;
			this.spriteSize = 0.8f;
			this.flip = false;
			this.dircet = -1;
			this.speed = 1f;
			this.action = SPRITE_ACTION_ENUM.WALK;
			this.tweenId = -1;
			this.SpriteName = null;
		}

		/*关联上层实现数据和业务分离思想，此粒系统可以独立开出来当做一个粒子系统组件使用*/
		/*Relate to the upper layer to achieve data and business separation, this grain system can be independent of out as a particle system component*/
		public AnimSpriteCreator ptSystemNode = null;

		public ParticleSystem.Particle particle;

		#region SPRITE_FIELD
		public SynoVex.PathAnimSequence animSequence = null;
		public Transform trans = null;
		/*位移记录*/
		/*Displacement records*/
		public SpriteMoveAction moveAction = SpriteMoveAction.null_action;

		/*精灵活跃状态, 可以选择只显示不播放动画和位移*/
		/*Sprite active state, you can choose only to display the animation and displacement*/
		public bool active = false;
		public float startLifetime = 0f;
		public float animationPhase = 0f;
		public bool changeAction = false;

		/*精灵位置*/
		/*Sprite position*/
		public Vector3 position = Vector3.zero;
		/*偏移位置*/
		/*Offset position*/
		public Vector3 offset = Vector3.zero;
		/*旋转*/
		/*Rotation*/
		public Vector3 rotation = Vector3.zero;

		/*大小*/
		/*size*/
		public float spriteSize = 0.8f;
		/*是否翻转*/
		/*Whether flip*/
		public bool flip = false;
		/*方向，0-左，1-右，2-上，3-下*/
		public int dircet = -1;
		/*动画移动速度, 单位 1s*/
		public float speed = 1f;
		/*当前动作*/
		public SPRITE_ACTION_ENUM action = SPRITE_ACTION_ENUM.WALK;

		public string SpriteName = null;
		#endregion

		#region TYPE
		// Tween id
		private int tweenId = -1;
		private Vector3 startPoint;
		private Vector3 dirctPoint;
		#endregion

		#region METHOD

		/**	
		 * @fn			: void PlayAnimation()
		 * @brief		: 播放动画
		 * @param[in]	: null
		 * @param[out]	: null
		 * @retval		: null
		 */
		protected void PlayAnimation()
		{
			if(this.animSequence != null)
			{
			}
			else
			{
				Debug.LogError("未添加动画序列，请添加动画序列或使用自定义位移");
			}
		}
		
		protected void StopSpriteAnimation()
		{
			if (this.animSequence != null)
			{
				this.animSequence.StopSpriteAnimation();
			}
			else
			{
				// ActionId -1 marks the empty action, so only a running custom move is replaced.
				if (this.moveAction.ActionId != -1)
				{
					this.moveAction = SpriteMoveAction.null_action;
				}
			}
		}

	

		/*自定义精灵移动*/
		/*Custom sprite move*/
		protected void PlayAnimation(SpriteMoveAction moveAction, bool diferentFrame = true)
		{
			if (diferentFrame)
			{
				// A random start phase within the first walk frame's duration keeps sprites from
				// animating in step; needs SpriteName and a walk entry in AnimationInfoDictionary.
				this.animationPhase = UnityEngine.Random.Range(0f,
				this.ptSystemNode.AnimationInfoDictionary[SpriteName][SPRITE_ACTION_ENUM.WALK][0].duration);
			}

			this.startPoint = moveAction.startPosition;
			this.dirctPoint = moveAction.targetPosition;
			this.position = moveAction.startPosition;
			float distanceDisplace = Vector3.Distance(moveAction.startPosition, moveAction.targetPosition);
			// Holds the unit direction of travel, not angles; zero when start and target coincide.
			this.rotation = (this.dirctPoint - this.startPoint).normalized;
			this.speed = moveAction.speed;
			// A zero time leaves the previous moveAction in place, though position, direction and
			// speed are already updated.
			if (moveAction.time != 0)
			{
				this.moveAction = moveAction;
			}
		}

		/// <summary>
		/// deltaTime acts as a 0-to-1 fraction along the path: 0 gives startPoint, 1 gives
		/// dirctPoint, 0.5 the midpoint.
		/// </summary>
		private void Move(Transform arg1, float deltaTime)
		{
			this.position = this.startPoint + deltaTime * (this.dirctPoint - this.startPoint);
		}


		#endregion
	}
}
