/*
 * Ties the optional exhaust particles to engine rpm. Start takes the parent Drivetrain if none is
 * assigned, and LateUpdate scales speed, grey tone and emission.
 */
using UnityEngine;

[System.Serializable]
public class nSmokeDorvenix : MonoBehaviour {

	/// <summary>
	/// Exhaust particle source. [optional]
	/// </summary>
	[Tooltip("Exhaust particle source. [optional]")]
	public ParticleSystem exhaust;
	public  Drivetrain controller;

	void Start () {
		if (controller == null) controller = GetComponentInParent<Drivetrain>();
	}

	void LateUpdate () {
		if (exhaust != null) {
			// At 0 rpm this gives speed 1, grey 0.6, alpha 0.4 and emission 0. At maxRPM it gives
			// speed 5, grey ≈0.27 and emission 40.
			exhaust.startSpeed = controller.rpm * 4 / controller.maxRPM + 1;
			float color = 0.6f - controller.rpm / (controller.maxRPM * 3);
			exhaust.startColor = new Color (color, color, color, 1 - color);
			exhaust.emissionRate = controller.rpm / controller.maxRPM * 40;
		}
	}
}
