/*
 * Component for pooled objects. Setting Used to true activates the object and notifies its pool;
 * setting it to false deactivates it and notifies the pool, and either happens only when the value
 * changes. While active, LateUpdate returns the object to the pool once m_fAvtoDeleteTime seconds
 * pass, if that time is positive. It also makes the object follow an optional parent transform, by
 * position alone or with rotation, before calling the OnLateUpdate hook.
 */
using UnityEngine;
namespace Utils
{

public class ObjectInPool : MonoBehaviour
{
	public float m_fAvtoDeleteTime;
	protected bool m_bUsed;
	protected Transform m_transformParent;
	/// <summary>
	/// Weak reference back to the owning pool. ObjectsPool assigns it before Used is first set,
	/// because the setter dereferences it.
	/// </summary>
	protected WPtr<ObjectsPool> m_parentPool;
	protected float m_fCreationTime;
	//------------------------------------------------------

	//------------------------------------------------------
	protected bool m_bParentPosOnly = true;

	//------------------------------------------------------
	public bool Used
	{
		get
		{
			return m_bUsed;
		}
		set
		{
			bool oldBool = m_bUsed;
			m_bUsed = value;
			if (oldBool != m_bUsed)
			{
				if (m_bUsed)
				{
					// The creation time resets on each reuse, so auto-delete counts from
					// activation.
					m_fCreationTime = Time.time;
					gameObject.SetActive(true);
					m_parentPool.Obj.OnUsed(this);
					// OnAwakeFromPool runs last and clears any follow target, so
					// SetTransformParent must be called after the object is taken from the pool.
					OnAwakeFromPool();
				}
				else
				{
					m_transformParent = null;
					gameObject.SetActive(false);
					m_parentPool.Obj.OnNotUsed(this);
				}
			}
		}
	}

	//------------------------------------------------------
	public WPtr<ObjectsPool> Pool
	{
		get
		{
			return m_parentPool;
		}
		set
		{
			m_parentPool = value;
		}
	}

	//-----------------------------------------------------
	public void SetTransformParent(Transform obj, bool bPosOnly = false)
	{
		m_transformParent = obj;
		m_bParentPosOnly = bPosOnly;
	}

	//--------------------------------------------------------
	protected virtual void OnAwakeFromPool()
	{
		m_bParentPosOnly = false;
		m_transformParent = null;
	}

	//---------------------------------------------------------
	public void SetNoUse()
	{
		Used = false;
		m_transformParent = null;
	}

	//---------------------------------------------------------
	void LateUpdate()
	{
		if (m_fAvtoDeleteTime > 0.0f && (Time.time - m_fCreationTime) > m_fAvtoDeleteTime)
			SetNoUse();

		if(m_transformParent != null)
		{
			transform.position = m_transformParent.position;
			if (!m_bParentPosOnly)
				transform.rotation = m_transformParent.rotation;
		}
		OnLateUpdate();
	}

	//----------------------------------------------------------
	protected virtual void OnLateUpdate()
	{

	}

	//--------------------------------------------------------
	void OnDestroy()
	{
		if (Pool.IsAlive)
		{
			 
		}
	}
}
}
