using UnityEngine;

/// <summary>
/// Small transform helpers.
/// </summary>
public class Helper {

	/// <summary>
	/// Negates one local coordinate of t, named "x", "y" or "z".
	/// </summary>
	public static void FlipLocalCoord(Transform t, string axis)
	{
		Vector3 p = t.localPosition;
		switch (axis)
		{
			case "x": p.x = -p.x; break;
			case "y": p.y = -p.y; break;
			case "z": p.z = -p.z; break;
		}
		t.localPosition = p;
	}
}
