/*
 * Shows the player's life count in a UI Text. When the count changes while the object is active,
 * it enlarges the font by 40 points and shrinks it back, and can play one of five clips. It
 * subscribes in Start and unsubscribes in OnDestroy. OnChange ignores changes while the object is
 * inactive, so OnEnable rewrites the text from the current value.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LiveView : MonoBehaviour {

	public bool m_bSound;
	Text m_text;
	int m_iStartFontSize;

	AudioSource m_audio;
	AudioClip[] m_clips = new AudioClip[5];

	void Start()
	{
		m_text = GetComponent<Text>();
		m_iStartFontSize = m_text.fontSize;
		// Passing true makes PropValue call OnChange at once with the current value. This happens
		// before the AudioSource exists, so that first animation runs without sound because
		// AnimateGold checks m_audio for null.
		Platformer.Game.Instance.Data.Player.m_liveCount.AddListener(OnChange, true);
		if (m_bSound)
		{
			m_audio = gameObject.AddComponent<AudioSource>();
			m_audio.playOnAwake = false;
			m_clips[0] = Resources.Load<AudioClip>("Sound/coin_1");
			m_clips[1] = Resources.Load<AudioClip>("Sound/coin_2");
			m_clips[2] = Resources.Load<AudioClip>("Sound/coin_3");
			m_clips[3] = Resources.Load<AudioClip>("Sound/coin_4");
			m_clips[4] = Resources.Load<AudioClip>("Sound/coin_5");
		}
	}

	//----------------------------------------------------------------------
	void OnEnable()
	{
		m_text = GetComponent<Text>();
		m_text.text = Platformer.Game.Instance.Data.Player.m_liveCount.Value.ToString();
	}

	//----------------------------------------------------------------------
	void OnDestroy()
	{
		Platformer.Game.Instance.Data.Player.m_liveCount.RemoveListener(OnChange);
	}




	void Update () {
	}

	//---------------------------------------------------------------------
	void OnChange(int iNewCount)
	{
		if(gameObject.activeInHierarchy)
		{
			m_text.text = iNewCount.ToString();
			StartCoroutine(AnimateGold());
		}
	}

	System.Collections.IEnumerator AnimateGold()
	{
		if (m_bSound && m_audio != null)
		{
			m_audio.clip = m_clips[Random.Range(0, m_clips.Length)];
			m_audio.Play();
		}
		

		// The font drops one point per step, so it reaches the start size after 40 decrements and
		// 39 waits of 0.02 s, about 0.8 s.
		m_text.fontSize = m_iStartFontSize + 40;
		while (true)
		{
			m_text.fontSize--;
			if (m_text.fontSize <= m_iStartFontSize)
				break;
			yield return new WaitForSeconds(0.02f);
		}
		m_text.fontSize = m_iStartFontSize;
	}
}
