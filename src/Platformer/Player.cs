/*
 * Drives the platformer hero. On-screen ButtonEx presses only set flags, and Update turns those
 * flags, joystick buttons and keys into jumps, shots and horizontal movement on a Rigidbody2D.
 * Touching a collider on an enemy layer spawns a death effect, reports to Game, hides the view and
 * starts Revive. After two seconds Revive may show an interstitial ad, then either respawns
 * through ReviveMomental or tells Game that spawning is not possible. While dead, Update only
 * handles the P key.
 */
using UnityEngine;

namespace Platformer
{
public class Player : MonoBehaviour {

	public float m_fMoveSpeed;
	public float m_fJumpPower;
	public Transform m_groundChecker;
	public LayerMask m_groundLayer;
	public LayerMask m_enamyLayer;
	public Transform m_dethEffect;
	public Transform m_view;
	public Transform m_weaponPivot;
	public ButtonEx m_left;
	public ButtonEx m_right;
	public ButtonEx m_A;
	public ButtonEx m_B;
	public Bullet[] m_arWeapons;
	private Rigidbody2D m_rb;
	/// <summary>
	/// Jumps left before landing; a value of two allows one extra jump in the air.
	/// </summary>
	private int m_iJumpsCount = 2;

	private bool m_bGrounded;
	/// <summary>
	/// Time of the last jump, used both to space jumps and to delay the refill of the jump count
	/// after takeoff.
	/// </summary>
	private float m_fJumpTime;

	private Vector2 m_vStartPos;
	private bool m_bIsDead;
	private bool m_bRightPressed;
	private bool m_bLeftPressed;
	private bool m_bJumpPresssed;
	private bool m_bAttackPresssed;
	private int m_iCurrentWeapon;
	private float m_fOldAttackTime;
	private Animator m_animator;

public AudioSource m_soundJumpFinish;
public AudioSource m_soundWalk;

	//------------------------------------------------------------------
	void Start()
	{
		Game.Instance.OnLevelStart();
		m_vStartPos = transform.position;
		m_rb = GetComponent<Rigidbody2D>();
		m_animator = GetComponent<Animator>();
		// Pointer-down sets each held flag and pointer-up clears it. B has no up listener because
		// Update clears the jump flag itself every frame.
		m_right.onPointerDown.AddListener(OnRight);
		m_left.onPointerDown.AddListener(OnLeft);
		m_B.onPointerDown.AddListener(OnJump);
		m_A.onPointerDown.AddListener(OnAttack);
		m_right.onPointerUp.AddListener(OnEndRight);
		m_left.onPointerUp.AddListener(OnEndLeft);
		m_A.onPointerUp.AddListener(OnEndAttack);
	}

	//------------------------------------------------------------------
	void OnRight()
	{
		m_bRightPressed = true;
	}

	//------------------------------------------------------------------
	void OnLeft()
	{
		m_bLeftPressed = true;
	}

	//------------------------------------------------------------------
	void OnEndRight()
	{
		m_bRightPressed = false;
	}

	//------------------------------------------------------------------
	void OnEndLeft()
	{
		m_bLeftPressed = false;
	}

	//------------------------------------------------------------------
	void OnJump()
	{
		m_bJumpPresssed = true;
	}

	//------------------------------------------------------------------
	void OnAttack()
	{
		m_bAttackPresssed = true;
	}

	//------------------------------------------------------------------
	void OnEndAttack()
	{
		m_bAttackPresssed = false;
	}

	//------------------------------------------------------------------
	void OnCollisionEnter2D(Collision2D collision)
	{
		if (m_bIsDead)
			return;

		// Tests the collider's layer bit against the mask; for example, layer 9 gives 1 << 9 =
		// 512, which must be set in m_enamyLayer.
		if ((m_enamyLayer.value & (1 << collision.collider.gameObject.layer)) != 0)
		{
			Transform effect = Instantiate(m_dethEffect, collision.contacts[0].point, Quaternion.identity);
			effect.GetComponent<Animator>().SetTrigger("death");
			Destroy(effect.gameObject, 60.0f);

			Game.Instance.OnDeath(this);
			StartCoroutine(Revive());
			// Once this is set, further contacts during Revive's two-second wait return early, so
			// only one death is counted.
			m_bIsDead = true;
			m_view.gameObject.SetActive(false);
		}
	}

	//------------------------------------------------------------------
	public void ReviveMomental()
	{
		m_animator.SetTrigger("revive");
		Game.Instance.OnRevive(this);
		m_bIsDead = false;
		// GetSpawnPos receives the position recorded in Start.
		transform.position = Game.Instance.GetSpawnPos(m_vStartPos);

		m_view.gameObject.SetActive(true);
	}

	/// <summary>
	/// These counters are static, so they are shared by all Player instances and survive scene
	/// reloads.
	/// </summary>
	static int s_AdsCount = 3;
	static int s_VideoCount = 3;

	//-----------------------------------------------------------------------
	System.Collections.IEnumerator Revive()
	{
		yield return new WaitForSeconds(2.0f);

		// Starting at 3, the first ad comes on the fourth death. The reset below sets the counter
		// to 1, because the integer Random.Range excludes its upper bound, so later ads come on
		// every second death.
		s_AdsCount--;
		if (s_AdsCount < 0)
		{
			UM_AdManager.ShowInterstitialAd();
			UM_AdManager.LoadInterstitialAd();
			s_AdsCount = Random.Range(1, 2);
		}

		if(Game.Instance.IsCanSpawn())
			ReviveMomental();
		else
			Game.Instance.OnCantSpawn(this);
	}

	//-------------------------------------------------------------------
	void Update()
	{
		// This check runs before the dead test, so P works while dead too.
		if (Input.GetKeyDown(KeyCode.P))
		{
			Game.Instance.Data.m_playerContext.m_liveCount.Value = 0;
		}

		if (m_bIsDead)
			return;

		///////////////////////////////////////////////////////////
		if ( Input.GetJoystickNames().Length > 0)
		{
			// When any joystick is connected, these reads overwrite the touch flags each frame.
			m_bAttackPresssed = Input.GetButton("Fire1");
			m_bJumpPresssed =  Input.GetButton("Jump");
		}
		///////////////////////////////////////////////////////////

		bool bOldState = m_bGrounded;
		// The hero counts as grounded when a 0.02-radius circle at m_groundChecker overlaps any
		// ground layer.
		m_bGrounded = Physics2D.OverlapCircle(m_groundChecker.position, 0.02f, m_groundLayer);

		///////////////////////////////////////////////////////
		// Если состояние изменилось
		if (bOldState != m_bGrounded)
		{
			// The landing sound plays only on the frame the state turns from airborne to grounded.
			if(m_bGrounded)
				m_soundJumpFinish.Play();
			m_animator.SetBool("ground", m_bGrounded);
		}
		///////////////////////////////////////////////////////

		if (m_bGrounded && (Time.time - m_fJumpTime) > 0.2f)
			m_iJumpsCount = 2;

		// The refill above waits 0.2 s after a jump, so the ground still touched at takeoff does
		// not restore the count. Jumps also need more than 0.3 s between them, so a double jump
		// can come only 0.3 s into the air.
		if (m_bJumpPresssed || Input.GetKeyDown(KeyCode.W))
		{
			if (m_iJumpsCount > 0 && (Time.time - m_fJumpTime) > 0.3f)
			{
				m_iJumpsCount--;

				m_animator.SetTrigger("jump");
				m_fJumpTime = Time.time;
				// Horizontal speed is kept and vertical speed is replaced outright, so a second
				// jump ignores the current falling speed.
				m_rb.velocity = new Vector2(m_rb.velocity.x, m_fJumpPower);
			}
		}

		if (m_rb.velocity.y < -1.0f)
			m_animator.SetBool("fall", true);
		else
			m_animator.SetBool("fall", false);


		//------------------------------------------------------------
		// Атака
		m_bJumpPresssed = false;
		// The jump flag was just cleared, so a touch press gives only one jump attempt. Attack
		// works while held: a shot starts whenever more than the current weapon's m_fAttackDelay
		// has passed.
		if (m_bAttackPresssed || Input.GetKey(KeyCode.Space))
		{
			if ((Time.time - m_fOldAttackTime) > m_arWeapons[m_iCurrentWeapon].m_fAttackDelay)
			{
				m_fOldAttackTime = Time.time;
				StartCoroutine(Attack());
			}
		}


		//------------------------------------------------------------
		// Движение 
		float h = Input.GetAxis("Horizontal");
		// Axis values under 0.5 in size count as no input. The touch buttons then override the
		// axis, and left wins over right.
		if (Mathf.Abs(h) < 0.5f)
			h = 0;
		
		if (m_bLeftPressed)
			h = -1;
		else if (m_bRightPressed)
			h = 1;

		if (m_bGrounded)
		{
			if (h != 0.0f && !m_soundWalk.isPlaying)
				m_soundWalk.Play();
			else if(h == 0.0f)
				m_soundWalk.Stop();
		}
		else
		{
			m_soundWalk.Stop();
		}

		// Horizontal speed is set directly from h every frame, with no acceleration; vertical
		// speed is left to physics and jumps.
		m_rb.velocity = new Vector2(h * m_fMoveSpeed, m_rb.velocity.y);

		// анимация
		m_animator.SetBool("move", h != 0.0f);
		// Поворот спрайта
		if (h < 0.0f)
			m_view.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
		else if (h > 0.0f)
			m_view.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
	}

	//------------------------------------------------------------------
	System.Collections.IEnumerator Attack()
	{
		m_animator.SetTrigger("attack");
		// The bullet appears 0.3 s after the trigger. Its direction comes from the view's scale at
		// that moment, so turning during the delay changes the shot.
		yield return new WaitForSeconds(0.3f);

		// Вытаскиваение патрона
		Bullet bullet = Instantiate(m_arWeapons[m_iCurrentWeapon], m_weaponPivot.position, m_weaponPivot.rotation);
		bullet.OnShoot(m_view.localScale.x > 0);
	}





}
}
