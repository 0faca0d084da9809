/*
 * Pools ObjectInPool instances per prefab name under one parent transform. Instantiate takes an
 * inactive object from that prefab's list, grows the list if none is free, places the object and
 * marks it used. Prefabs requested by name are loaded from Resources once and cached. Objects
 * return themselves by setting Used to false, and the OnUsed and OnNotUsed calls from that setter
 * keep the count of objects in use.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Utils
{
public class ObjectsPool
{
	protected Transform m_parentForAll;
	protected Dictionary<string, ObjectInPool> m_arPrefabs;
	/// <summary>
	/// Keyed by prefab.name, so different prefabs with the same name share one list.
	/// </summary>
	protected Dictionary<string, List<ObjectInPool>> m_arPool;

	protected int m_iObjectsUsed;


	//--------------------------------------------------------
	public ObjectsPool(Transform parentForAll) { 
		m_parentForAll = parentForAll;
		m_arPrefabs = new Dictionary<string, ObjectInPool>();    
		m_arPool = new Dictionary<string, List<ObjectInPool>>();
		m_iObjectsUsed = 0;
	}

	//----------------------------------------------------------
	public int ObjectsUsed
	{
		get
		{
			return m_iObjectsUsed;
		}
	}

	//----------------------------------------------------------
	public ObjectInPool Instantiate(ObjectInPool prefab, Vector3 vPos, Quaternion qRol)
	{
		if(prefab == null)
		{
			Debug.LogError("Instantiate: prefab = null");
			return null;
		}
		if (!m_arPool.ContainsKey(prefab.name))
			CreatePool(prefab);


		List<ObjectInPool> pool = m_arPool[prefab.name];

		ObjectInPool obj = FindFree(pool);

		if(obj == null)	
			obj = IncreasePool(prefab, pool);

		obj.transform.position = vPos;
		obj.transform.rotation = qRol;

		// Used is set last, so the object is activated and counted only after it has been
		// positioned.
		obj.Used = true;

		return obj;
	}

	//----------------------------------------------------------------
	public ObjectInPool Instantiate(ObjectInPool prefab, Transform where)
	{
		return Instantiate(prefab, where.position, where.rotation);
	}

	//---------------------------------------------------------------
	public ObjectInPool Instantiate(string strPrefabName, Transform where)
	{
		ObjectInPool prefab = FindPrefab(strPrefabName);
		if(prefab == null)
		{
			Debug.LogError("Cant find prefab:" + strPrefabName);
			return null;
		}
		return Instantiate(prefab, where);
	}

	//----------------------------------------------------------------
	public ObjectInPool Instantiate(string strPrefabName, Vector3 vPos, Quaternion qRol)
	{
		ObjectInPool prefab = FindPrefab(strPrefabName);
		if (prefab == null)
		{
			Debug.LogError("Cant find prefab:" + strPrefabName);
			return null;
		}
		return Instantiate(prefab, vPos, qRol);
	}

	//------------------------------------------------------------------
	internal void OnNotUsed(ObjectInPool obj)
	{
		m_iObjectsUsed--;

	}

	//-----------------------------------------------------------------
	internal void OnUsed(ObjectInPool obj)
	{
		m_iObjectsUsed++;
	}


	//--------------------------------------------------------
	private void CreatePool(ObjectInPool prefab)
	{
		List<ObjectInPool> pool = new List<ObjectInPool>();
		// A new list is filled with two objects before it is registered.
		IncreasePool(prefab, pool);
		m_arPool.Add(prefab.name, pool);
	}

	//----------------------------------------------------------
	private ObjectInPool IncreasePool(ObjectInPool prefab, List<ObjectInPool> pool)
	{
		ObjectInPool newObj = null;
		// Each growth adds the current count plus two, so a list grows 2, 6, 14, 30, slightly more
		// than doubling each time.
		int iNewPoolCount = pool.Count + 2;

		for (int i = 0; i < iNewPoolCount; i++)
		{
			newObj = Object.Instantiate<ObjectInPool>(prefab);
			newObj.Pool = new WPtr<ObjectsPool>(this);
			newObj.transform.parent = m_parentForAll;
			newObj.Used = false;

			// Deactivation is explicit because the Used setter does nothing when the value is
			// already false.
			newObj.gameObject.SetActive(false);
			pool.Add(newObj);
		}
		// Returns the last object created, which is free, so Instantiate can use it directly.
		return newObj;
	}

	//---------------------------------------------------------
	private ObjectInPool FindFree(List<ObjectInPool> pool)
	{
		foreach (ObjectInPool obj in pool)
		{
			if (!obj.Used)
				return obj;
		}
		return null;
	}

	//-----------------------------------------------------
	private ObjectInPool FindPrefab(string strPrefabName)
	{
		if (m_arPrefabs.ContainsKey(strPrefabName))
			return m_arPrefabs[strPrefabName];

		ObjectInPool prefab = Resources.Load<ObjectInPool>(strPrefabName);
		if (prefab == null)
		{
			Debug.Log("Cant find prefab '" + strPrefabName + "'");
			return null;
		}

		// Only successful loads are cached; a missing name is searched in Resources again on every
		// call.
		m_arPrefabs.Add(strPrefabName, prefab);
		return prefab;
	}
}
}
