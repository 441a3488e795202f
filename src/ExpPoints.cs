using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Exp within the current level; expLevelsPoints[level] is what each level needs to go up.
/// </summary>
public class ExpPoints : MonoBehaviour {
	public ObscuredInt cExp;
	public ObscuredInt cLevel;
	public int[] expLevelsPoints;

	void Start () {
		cExp = ObscuredPrefs.GetInt("cExp");
		cLevel = ObscuredPrefs.GetInt("cLevel");
	}

	/// <summary>
	/// The rest carries over to the next level; the last level keeps adding without going up.
	/// </summary>
	public void AddPoints(int pontos){
		cExp = cExp + pontos;
		while (cLevel < expLevelsPoints.Length - 1 && cExp >= expLevelsPoints[cLevel]) {
			cExp = cExp - expLevelsPoints[cLevel];
			cLevel = cLevel + 1;
		}
		Salva();
	}

	public void DebitaPoints(int pontos){
		cExp = cExp - pontos;
		Salva();
	}

	void Salva(){
		ObscuredPrefs.SetInt("cExp", cExp);
		ObscuredPrefs.SetInt("cLevel", cLevel);
	}
}
