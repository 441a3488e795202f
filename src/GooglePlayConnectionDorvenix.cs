/*
 * Subscribes to the connection-result event before calling Connect, so the result of this very
 * attempt reaches the handler, which logs success or the failure code.
 */
using UnityEngine;

public class GooglePlayConnectionDorvenix : MonoBehaviour {
	
	void Start () {
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
		GooglePlayConnection.Instance.Connect();
	}

	void Update () {
	}

	void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
		if (result.IsSuccess) {
			Debug.Log("Connected!");

		} else {
			Debug.Log("Cnnection failed with code: " + result.code.ToString());
		}
	}

}
