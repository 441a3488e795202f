// Stand-in of the sky package (Time of Day): the sky's date and hour; no sky is drawn.
using UnityEngine;

public class TOD_Sky : MonoBehaviour
{
	public TOD_CycleParameters Cycle = new TOD_CycleParameters();
}

[System.Serializable]
public class TOD_CycleParameters
{
	public float Hour = 12;
	public int Day = 1, Month = 1, Year = 2000;
}
