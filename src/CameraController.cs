using UnityEngine;

/// <summary>
/// Holds the rotation its camera takes.
/// </summary>
public class CameraController : MonoBehaviour
{
	public Vector3 CameraRotation;

	void Update()
	{
		transform.rotation = Quaternion.Euler(CameraRotation);
	}
}
