/*
 * Module base: OnInit is required, and the update hooks default to doing nothing.
 */
namespace game.main
{
	public abstract class BaseModule 
	{
		public abstract void OnInit();
		public virtual void OnUpdate(){}
		public virtual void OnLateUpdate(){}
		public virtual void OnFixedUpdate(){}
	}
}
