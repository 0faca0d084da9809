/*
 * Rotates the object at a constant rate given in degrees per second on each axis, stepping every
 * 0.05 s. When the object has a SpriteRenderer, its children are shown only while that sprite is
 * visible to a camera.
 */
using UnityEngine;
using System.Collections;


namespace Utils
{
public class ConstRotation : MonoBehaviour {

	public float xangle;
	public float yangle;
	public float zangle;

	//---------------------------------------------------------------------------
	 IEnumerator Start () {
		float fOldTime = Time.time;
		Vector3 vAngl = new Vector3(xangle, yangle, zangle);
		SpriteRenderer spRender = GetComponent<SpriteRenderer>();
		while(true)
		{
			yield return new WaitForSeconds(0.05f);
			float fDt = Time.time - fOldTime;
			{
				// The step is scaled by the real elapsed time; for example, zangle 90 over 0.05 s
				// adds 4.5 degrees, and a longer wait adds proportionally more.
				transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + vAngl * fDt);
				fOldTime = Time.time;
			}
			if(spRender != null)
			{
				for (int i = 0; i < transform.childCount; i++)
				{
					transform.GetChild(i).gameObject.SetActive(spRender.isVisible);
				}
			}

		}
	
	}
}
}
