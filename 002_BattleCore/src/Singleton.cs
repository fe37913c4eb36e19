/*
 * Gives a derived type T one lazily built instance. Under a lock, the first Instance read finds
 * T's parameterless constructor by reflection and invokes it. That constructor may be non-public,
 * so derived classes can hide it.
 */
using System;
using System.Reflection;

public class Singleton<T> where T : Singleton<T>
{
	protected static object mutex_ = new object();
	
	protected static T instance_ = null;
	
	public static T Instance
	{
		get
		{
			lock (mutex_)
			{
				if (null == instance_)
				{
					ConstructorInfo ctor = GetConstructorInfo();
					instance_ = (T)ctor.Invoke(null);
				}
			}
			return instance_;
		}
	}
	
	protected Singleton()
		 
	{	//fixed warning
		GC.KeepAlive(mutex_);
		GC.KeepAlive(instance_);
	}

	static ConstructorInfo GetConstructorInfo()
	{	
		BindingFlags flag = BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic;
		ConstructorInfo ctor = typeof(T).GetConstructor(flag, null, new Type[] {}, null);
		if (null == ctor)
		{
			// Raised at the first Instance read when T declares no parameterless constructor,
			// public or not.
			throw new TypeInitializationException(typeof(T).FullName, new Exception("No Default Constructor exist, can not construct singleton instance."));
		}
		return ctor;
	}
}
