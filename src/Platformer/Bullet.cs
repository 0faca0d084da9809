using UnityEngine;

namespace Platformer
{
public class Bullet : MonoBehaviour {

	public float m_fAttackDelay;
	public float m_fSpeed;

	//------------------------------------------------------------------
	public void OnShoot(bool bRight)
	{
		GetComponent<Rigidbody2D>().velocity = new Vector2(bRight ? m_fSpeed : -m_fSpeed, 0.0f);
	}
}
}
