/*
 * Main menu. Start initializes in-app purchases if needed, initializes the ad manager, preloads an
 * interstitial ad and applies the saved sound setting. The setting is stored in PlayerPrefs under
 * "sound" as 1 (on, the default) or 0 (off), and ApplySound mirrors it in the label and the
 * AudioListener. Escape quits.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
public class StartScreen : MonoBehaviour {

	public Text m_soundText;

	void Start () {
		if (!UM_InAppPurchaseManager.Instance.IsInited)
		{
			UM_InAppPurchaseManager.Instance.Init();
		}

		UM_AdManager.Init();
		 
		UM_AdManager.LoadInterstitialAd();
		ApplySound();
	}

	//------------------------------------------------------------------
	public void OnStartGame()
	{
		Application.LoadLevel("select_level");
	}

	//------------------------------------------------------------------
	public void OnSound()
	{
		int iSound = PlayerPrefs.GetInt("sound", 1);

		// 1 - value toggles between the two states: 1 becomes 0 and 0 becomes 1.
		PlayerPrefs.SetInt("sound", 1 - iSound);
		PlayerPrefs.Save();

		ApplySound();
	}

	//------------------------------------------------------------------
	public void OnPressExit()
	{
		Application.Quit();
	}

	//------------------------------------------------------------------
	public void OnPressOpenEveryplay()
	{
		Everyplay.Show();
	}

	//------------------------------------------------------------------
	void ApplySound()
	{
		int iSound = PlayerPrefs.GetInt("sound", 1);
		if (iSound == 1)
		{
			m_soundText.text = "Sound: on";
		}

		if (iSound == 0)
		{
			m_soundText.text = "Sound: off";
		}

		// Any value other than 0 leaves audio on, though only 1 and 0 update the label.
		if (iSound == 0)
		{
			AudioListener.pause = true;
			AudioListener.volume = 0;
		}
		else
		{
			AudioListener.pause = false;
			AudioListener.volume = 1;
		}
	}
	//------------------------------------------------------------------
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	}
}
}
