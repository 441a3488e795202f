using UnityEngine;

public class Mapa : MonoBehaviour {
	/// <summary>
	/// Route agent spawned for each job; it carries the ShowGoldenPath route line.
	/// </summary>
	public GameObject prefabMapAgent;
}
