/*
 * A level-select entry. Start shows the level number and one of three images: completed with its
 * earned stars lit, open if the previous level is completed or this is level 1, otherwise closed.
 * EnterToLevel loads the level's scene under the same unlock rule.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
public class LevelElement : MonoBehaviour {

	public int m_levelId;
	public Image m_active;
	public Image m_close;
	public Image m_complite;
	public Text m_number;
	public Image[] m_arStars;

	void Start()
	{
		m_number.text = m_levelId.ToString();
		m_active.gameObject.SetActive(false);
		m_close.gameObject.SetActive(false);
		m_complite.gameObject.SetActive(false);

		if (Platformer.Game.Instance.Data.IsLevelComplite(m_levelId))
		{
			int stars = Platformer.Game.Instance.Data.GetLevelStars(m_levelId);
			// The stored star count must not exceed m_arStars.Length, or the loop indexes past the
			// array.
			for (int i = 0; i < stars; i++)
			{
				m_arStars[i].color = Color.white;
			}
			m_complite.gameObject.SetActive(true);
			return;
		}

		if (Platformer.Game.Instance.Data.IsLevelComplite(m_levelId - 1) || m_levelId == 1)
			m_active.gameObject.SetActive(true);
		else
			m_close.gameObject.SetActive(true);
	}

	public void EnterToLevel()
	{
		if (Platformer.Game.Instance.Data.IsLevelComplite(m_levelId - 1) || m_levelId == 1)
		{
			// Levels below 10 get a zero-padded scene name; for example, level 7 loads Cave07 and
			// level 12 loads Cave12.
			if(m_levelId < 10)
				Application.LoadLevel("Cave0" + m_levelId.ToString());
			else
				Application.LoadLevel("Cave" + m_levelId.ToString());
		}
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.LoadLevel("Start");
	}
}
}
