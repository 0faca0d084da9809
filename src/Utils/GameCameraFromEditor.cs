/*
 * Holds an inspector flag m_bEnable; Start, Update and OnDrawGizmos have empty bodies.
 */
using UnityEngine;

namespace Utils
{
public class GameCameraFromEditor : MonoBehaviour {

	public bool m_bEnable;

	void Start () {
	 
	}

	//-----------------------------------------------------------------
	void OnDrawGizmos()
	{
	}
	
	void Update () {
	 
	}
}
}
