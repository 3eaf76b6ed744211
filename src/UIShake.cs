using UnityEngine;

public class UIShake : MonoBehaviour {
	/// <summary>
	/// Shake direction.
	/// </summary>

	public Vector3 direction = Vector3.zero;
}
