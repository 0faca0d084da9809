using UnityEngine;
using Data;

namespace Platformer
{
public class Game
{
	static Game s_instance;
	GameData m_data;

	//------------------------------------------------------------------
	public static Game Instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new Game();
			return s_instance;
		}
	}

	//------------------------------------------------------------------
	Game()
	{
		m_data = GameDataLoader.LoadInstance();
		if (m_data == null)
			m_data = new GameData();
	}

	//------------------------------------------------------------------
	public GameData Data
	{
		get
		{
			return m_data;
		}
	}

	//------------------------------------------------------------------
	public void OnLevelStart()
	{
		if (m_data.Player.m_liveCount.Value <= 0)
			m_data.Player.m_liveCount.Value = 3;
	}

	//------------------------------------------------------------------
	public void OnDeath(Player player)
	{
		if (m_data.Player.m_liveCount.Value > 0)
			m_data.Player.m_liveCount.Value--;
	}

	//------------------------------------------------------------------
	public void OnRevive(Player player)
	{
	}

	//------------------------------------------------------------------
	public bool IsCanSpawn()
	{
		return m_data.Player.m_liveCount.Value > 0;
	}

	//------------------------------------------------------------------
	public Vector2 GetSpawnPos(Vector2 vStartPos)
	{
		return vStartPos;
	}

	//------------------------------------------------------------------
	public void OnCantSpawn(Player player)
	{
		Application.LoadLevel("select_level");
	}

	//------------------------------------------------------------------
	public void OnCollectedReward()
	{
		m_data.Player.m_liveCount.Value++;
	}
}
}
