// Stand-in of the traffic AI package: each frame it asks its owner for the speed and hands it the
// steering, brake and throttle that its fields hold; no route is driven.
using UnityEngine;

public class TSTrafficAI : MonoBehaviour
{
	public delegate void UpdateCarSpeedDelegate(out float speed);
	public delegate void OnUpdateAIDelegate(float steering, float brake, float throttle, bool isUpSideDown);

	public UpdateCarSpeedDelegate UpdateCarSpeed;
	public OnUpdateAIDelegate OnUpdateAI;
	public float steering, brake, throttle, currentSpeed;

	void Update()
	{
		if (UpdateCarSpeed != null) UpdateCarSpeed(out currentSpeed);
		if (OnUpdateAI != null) OnUpdateAI(steering, brake, throttle, transform.up.y < 0);
	}
}

public class TSSimpleCar_Wheel : MonoBehaviour
{
	public float compression, AntiRollBarForce;
}
