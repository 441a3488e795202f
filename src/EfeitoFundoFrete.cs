/*
 * A component holding only an int id; Cidade numbers its delivery points 1 to 3.
 */
using UnityEngine;

public class EfeitoFundoFrete : MonoBehaviour {
	public int id;
}
