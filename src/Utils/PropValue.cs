/*
 * An observable value. Every assignment to Value, even of an equal value, calls all listeners with
 * the new value. AddListener with bInitCall also calls the new listener once with the current
 * value. The listener delegate is excluded from serialization.
 */
using System;

namespace Utils
{
[Serializable]
public class PropValue<T>
{
	private T m_value;

	[NonSerialized]
	private Action<T> m_listeners;

	//----------------------------------------------------------
	public PropValue()
	{
	 
	}

	//----------------------------------------------------
	public T Value
	{
		get
		{
			return m_value;
		}
		set
		{
			m_value = value;
			// The null check is needed because the delegate is null until a listener is added.
			if (m_listeners != null)
			{
				m_listeners(m_value);
			}
		}
	}

	//--------------------------------------------------
	public void AddListener(Action<T> action)
	{
		m_listeners += action;
	}

	//-----------------------------------------------------
	public void AddListener(Action<T> action, bool bInitCall)
	{
		AddListener(action);
		if(bInitCall)
			action(Value);
	}

	//------------------------------------------------------
	public void RemoveListener(Action<T> action)
	{
		m_listeners -= action;
	}
}
}
