/*
 * Cycles a UI Text's color through m_arColors every m_delay seconds, wrapping to the start. The
 * first change applies index 1. Without a Text component, nothing runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
public class ColorAnim : MonoBehaviour {

	public Color[] m_arColors;
	public float m_delay;


	void Start () {
	if (GetComponent<Text>())
		StartCoroutine(AnimateText());
	}

	//------------------------------------------------------------------------
	IEnumerator AnimateText()
	{
		int index = 0;
		Text text = GetComponent<Text>();
		while (true)
		{
			yield return new WaitForSeconds(m_delay);
			index++;
			if (index >= m_arColors.Length)
				index = 0;

			text.color = m_arColors[index];


		}
	}
}
}
