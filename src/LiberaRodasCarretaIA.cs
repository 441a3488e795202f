/*
 * Holds a wheel-collider array set in the inspector; Start and Update do nothing with it.
 */
using UnityEngine;

public class LiberaRodasCarretaIA : MonoBehaviour {
	
	public WheelCollider[] rodas;

	void Start () {
	
	}

	void Update () {
	
	}
}
