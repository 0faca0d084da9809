/*
 * Moves any object on an activator layer to the EXIT portal of the same color. EXIT portals add
 * themselves to a static registry in Start and remove themselves in OnDestroy. The sprite is
 * hidden at runtime.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Platformer
{
public class Portal : MonoBehaviour {

	
	 
	public enum EType
	{
		ENTER,
		EXIT,
	}

	public enum EColor
	{
		BLUE,
		RED,
	}

	public EType m_type;
	public EColor m_color;
	public LayerMask m_activator;
	/// <summary>
	/// Holds one exit per color; a second EXIT of the same color makes Dictionary.Add throw.
	/// </summary>
	static Dictionary<EColor, Portal> s_arExits = new Dictionary<EColor, Portal>();

	void Start()
	{
		if (m_type == EType.EXIT)
			s_arExits.Add(m_color, this);

		SpriteRenderer sp = GetComponent<SpriteRenderer>();
		if(sp != null)
			sp.enabled = false;
	}

	void OnDestroy()
	{
		if (m_type == EType.EXIT)
			s_arExits.Remove(m_color);
	}


	void OnTriggerEnter2D(Collider2D col)
	{
		if ((m_activator.value & (1 << col.gameObject.layer)) != 0)
		{
			Portal exit;
			// If no exit of this color is registered, the portal deactivates itself instead of
			// teleporting.
			if (s_arExits.TryGetValue(m_color, out exit))
				col.transform.position = exit.transform.position;
			else
				gameObject.SetActive(false);
		}
	}
}
}
