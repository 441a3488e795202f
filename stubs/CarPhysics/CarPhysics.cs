// Stand-in of the car physics package: the engine's rpm, the controller's choice, the centre of mass and
// the speed, as the scripts read and set them; nothing is simulated.
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
	public float rpm, maxRPM = 6000;
}

public class CarDynamics : MonoBehaviour
{
	public string controller = "axis";
	public Transform centerOfMass;
	public void SetController(string newController) { controller = newController; }
	public void SetCenterOfMass(Transform newCenterOfMass) { centerOfMass = newCenterOfMass; }
}

public class VPTelemetry : MonoBehaviour
{
	/// <summary>The vehicle's readings; speed in m/s.</summary>
	public Vehicle vehicle;

	[System.Serializable]
	public struct Vehicle
	{
		public float speed;
	}
}
