using System.Collections.Generic;
using Utils;

namespace Data
{
public class PlayerContext
{
	public PropValue<int> m_liveCount = new PropValue<int>();
}

//----------------------------------------------------------------------
public class GameData
{
	public PlayerContext m_playerContext = new PlayerContext();
	// The stars of each completed level: level N at index N-1.
	public List<int> m_arLevelStars = new List<int>();

	//------------------------------------------------------------------
	public PlayerContext Player
	{
		get
		{
			return m_playerContext;
		}
	}

	//------------------------------------------------------------------
	public bool IsLevelComplite(int iLevelId)
	{
		return iLevelId > 0 && iLevelId <= m_arLevelStars.Count;
	}

	//------------------------------------------------------------------
	public int GetLevelStars(int iLevelId)
	{
		return m_arLevelStars[iLevelId - 1];
	}
}
}
