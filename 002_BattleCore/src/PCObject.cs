/*
 * Holds one pooled GameObject for a PoolCenter. Init makes an inactive copy of the pool's prefab
 * under the pool root, or leaves it to GetGo when the prefab has not loaded yet. PCCreate detaches
 * and activates the copy and runs the caller's callback, or defers that callback until GetGo
 * builds the copy. PCDestroy parks the object again and returns it to the pool's queue. The
 * setters cache the last position and rotation in m_vPosition and m_vRot.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class PCObject
{
    public GameObject m_gameObj = null;
    public Vector3 m_vRot = Vector3.zero;
    public Vector3 m_vPosition = Vector3.zero;
	
	protected PoolCenter _pool = null;
    /// <summary>
    /// Set when PCCreate runs before the instance exists. GetGo runs it once and then clears it.
    /// </summary>
    private Action _onCreateAction = null;
	
	public virtual void Init(PoolCenter poolCenter)
	{
		_pool = poolCenter;
		// If the prefab is still loading, m_gameObj stays null until PoolCenter calls GetGo from
		// its load callback.
		if(_pool._baseGo != null)
		{
            RefreshGo();
		}
	}

    public virtual void GetGo()
    {
        // A second call creates nothing, because the instance already exists.
        if (m_gameObj == null)
        {
            m_gameObj = GameObject.Instantiate(_pool._baseGo) as GameObject;
            // With no pending request the copy is parked inactive. With one, it goes straight into
            // use and the deferred callback runs.
            if (_onCreateAction == null)
            {
                m_gameObj.transform.parent = _pool.PoolTransform;
                m_gameObj.SetActive(false);
            }
            else
            {
                m_gameObj.transform.parent = null;
                m_gameObj.transform.localRotation = Quaternion.identity;
                m_gameObj.SetActive(true);

                _onCreateAction();
                _onCreateAction = null;
            }
        }
    }

    private void RefreshGo()
    {
        m_gameObj = GameObject.Instantiate(_pool._baseGo) as GameObject;
        m_gameObj.transform.parent = _pool.PoolTransform;
        m_gameObj.SetActive(false);
    }
	
    public void SetPos2d(float x, float y)
    {
        // Only x and y change; z keeps its cached value.
        m_vPosition.x = x;
        m_vPosition.y = y;
        m_gameObj.transform.position = m_vPosition;
    }
	
    public void SetPos2d(Vector2 v)
    {
        m_vPosition = new Vector3(v.x, v.y, m_vPosition.z);
        m_gameObj.transform.position = v;
    }
	
	public void SetPos3d(Vector3 v)
	{
		m_vPosition = v;
		m_gameObj.transform.position = v;
	}
	
	public void SetPos3d(float x, float y, float z)
	{
		m_vPosition = new Vector3(x, y, z);
		m_gameObj.transform.position = m_vPosition;
	}

    public void SetRot(float x, float y, float z)
    {
        m_vRot = new Vector3(x, y, z);
        m_gameObj.transform.eulerAngles = m_vRot;
    }
	
	public virtual void PCCreate<T>(Action<T> onCreateAction) where T : PCObject
	{
        if (m_gameObj != null)
		{
            // Detached to the scene root with its rotation reset before the callback sees it.
            m_gameObj.transform.parent = null;
            m_gameObj.transform.localRotation = Quaternion.identity;
            m_gameObj.SetActive(true);

		    onCreateAction(this as T);
		}
		else
		{
            _onCreateAction = () => { onCreateAction(this as T); };
		}
	}

	public virtual void PCDestroy ()
	{
		if(m_gameObj == null)
		{
			Debug.LogError("PCDestroy gameObject == null!! Pool named = " + _pool.PoolName);
		}

        // Only an active object is reparented, has its DOTween tweens killed and is deactivated.
        // The object is returned to the pool queue in every case.
        if (m_gameObj != null && m_gameObj.activeSelf)
        {
            m_gameObj.transform.parent = _pool.PoolTransform;
            m_gameObj.transform.DOKill();
            m_gameObj.SetActive(false);
        }

        _pool.ReturnPoolObject(this);
    }
	
	public void MemDestroy()
	{
        if (m_gameObj != null)
		{
			// allowDestroyingAssets is passed as true.
			GameObject.DestroyImmediate (m_gameObj, true);
		}
	}

	public virtual void Update()
	{
		
	}
}
