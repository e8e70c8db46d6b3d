/*
 * Turns the camera 90 degrees about y each time RotateMy is called, through
 * CameraController.CameraRotation.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

	public void RotateMy()
	{
		CameraController camCntrl = GetComponent<CameraController>();
		camCntrl.CameraRotation = new Vector3(camCntrl.CameraRotation.x, camCntrl.CameraRotation.y+90,camCntrl.CameraRotation.z); 
	}
}
