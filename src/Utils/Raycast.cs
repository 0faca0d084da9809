/*
 * Casts a ray along the segment between two points while skipping given objects. It moves those
 * objects and all their children to layer 31, casts with a mask that excludes only that layer,
 * then restores the saved layers.
 */
using UnityEngine;

namespace Utils
{
public class Raycast
{
 
	public  const int IgnoredLayerId = 31;
	/// <summary>
	/// int.MaxValue has every bit set except bit 31, so the ray hits every layer but
	/// IgnoredLayerId.
	/// </summary>
	public  const int IgnoredMask = int.MaxValue;
	//---------------------------------------------------------

	public static bool Cast(Vector3 vFrom, Vector3 vTo, out RaycastHit hitInfo, Transform ignoreObject)
	{
		Transform[] ignoreObjects = {ignoreObject};
		return Cast(vFrom, vTo, out hitInfo, ignoreObjects);
	}

	//---------------------------------------------------------

	public static bool Cast(Vector3 vFrom, Vector3 vTo, out RaycastHit hitInfo, Transform[] ignoreObjects)
	{
		LayersInfo saveLayers = new LayersInfo();

		foreach (Transform obj in ignoreObjects)
		{
			Layers.CollectLayersInfo(obj, saveLayers);
			Layers.SetLayerReqursive(obj, IgnoredLayerId);
		}

		Vector3 vDir = vTo - vFrom;
		// The distance is the segment's length, so hits beyond vTo are ignored.
		bool bFinded = Physics.Raycast(vFrom, vDir.normalized, out hitInfo, vDir.magnitude, IgnoredMask);

		foreach (Transform obj in ignoreObjects)
		{
			Layers.SetLayerReqursive(obj, saveLayers);
		}

		return bFinded;

	}
}
}
