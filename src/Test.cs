using UnityEngine;

/// <summary>
/// Moves forward at 50 units per second regardless of frame rate.
/// </summary>
public class Test : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        transform.position += Vector3.forward * 50 * Time.deltaTime;
    }
}
