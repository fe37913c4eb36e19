/*
 * Provides two singleton bases. The plain class creates its instance lazily on the first Instance
 * access. The MonoBehaviour version keeps Instance null until CreateInstance finds or builds its
 * GameObject, and DestroyInstance destroys that object and clears the shared static reference.
 */
using UnityEngine;

public class AESingleton<T> 
	where T : AESingleton<T>, new()
{
    protected static T m_instance = null;
	public AESingleton ()
	{
	}
    // 全局访问入口
    public static T Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new T();
            }
            return m_instance;
        }
    }
}

public abstract class MonoBehaviourSingleton<T> : MonoBehaviour, IMonoBehaviourSingleton, IAEUpdate
        where 	T : MonoBehaviourSingleton<T>
{
    protected static T m_instance = null;

    //全局访问入口
    public static T Instance
    {
        get
        {
            return m_instance;
        }
    }

    //创建全局对象 并设置父容器
    public static T CreateInstance(bool dontDestroyOnLoad = false, Transform root=null, string goName=null)
    {
        // An existing T in the loaded scenes is reused, and goName and root then apply only to a
        // newly created object.
        m_instance = FindObjectOfType(typeof(T)) as T;
        if (null == m_instance)
        {
            GameObject go = new GameObject();
            if (string.IsNullOrEmpty(goName))
                go.name = typeof(T).FullName;
            else
                go.name = goName;

            m_instance = go.AddComponent<T>();
            if (null != root)
                go.transform.parent = root;
        }

        if(dontDestroyOnLoad)
            DontDestroyOnLoad(m_instance.gameObject);

        return m_instance;
    }

    //销毁释放
    public void DestroyInstance()
    {
        // Acts on the static instance, so calling it on any T object removes the singleton's
        // GameObject.
        if (null != m_instance)
        	Destroy (m_instance.gameObject);
        m_instance = null;
    }

    public virtual void AEUpdate()
	{
	}
}
