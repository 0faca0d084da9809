/*
 * A pickup that tells Game and destroys itself when an object on a collector layer collides with
 * it.
 */
using UnityEngine;

namespace Platformer
{
public class Revard : MonoBehaviour {

	public int m_iCount;
	public LayerMask m_collectors;

	void OnCollisionEnter2D(Collision2D col)
	{
		if ((m_collectors.value & (1 << col.collider.gameObject.layer)) != 0)
		{
			Game.Instance.OnCollectedReward();
			Destroy(gameObject);
		}
	}

}
}
