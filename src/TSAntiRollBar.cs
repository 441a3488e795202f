/*
 * Each physics step, sets equal and opposite forces on two wheels, scaled from how much their
 * compressions differ.
 */
using UnityEngine;

public class TSAntiRollBar : MonoBehaviour 
{
	public TSSimpleCar_Wheel wheel1;
	public TSSimpleCar_Wheel wheel2;
	
	public float coefficient = 6000;
	void FixedUpdate () 
{
	var value = (wheel1.compression - wheel2.compression) * coefficient;
	wheel1.AntiRollBarForce = value;
	wheel2.AntiRollBarForce = -value;
}
}
