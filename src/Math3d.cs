using UnityEngine;

/// <summary>
/// Vector helpers.
/// </summary>
public static class Math3d
{
	/// <summary>
	/// The signed angle in degrees, from -180 to 180, that turns dirA onto dirB around axis (both are
	/// first flattened onto the plane normal to axis). Positive is the way Quaternion.Euler turns for
	/// a positive angle about that axis: around up, from forward toward right.
	/// </summary>
	public static float AngleAroundAxis(Vector3 dirA, Vector3 dirB, Vector3 axis)
	{
		dirA = dirA - Vector3.Project(dirA, axis);
		dirB = dirB - Vector3.Project(dirB, axis);
		float angle = Vector3.Angle(dirA, dirB);
		return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
	}
}
