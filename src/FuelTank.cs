/*
 * SaveFuel writes the public _currentFuel to the prefs key mComb.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class FuelTank : MonoBehaviour {
	public float _currentFuel;

	public void SaveFuel(){
		ObscuredPrefs.SetFloat("mComb", _currentFuel);
	}
}
