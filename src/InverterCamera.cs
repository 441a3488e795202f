using UnityEngine;

public class InverterCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Mirrors the view horizontally by scaling the projection's X by -1; matrices are reset first
	/// so the flip is not applied again on top of the previous frame.
	/// </summary>
	void OnPreCull() {
		GetComponent<Camera>().ResetWorldToCameraMatrix();
		GetComponent<Camera>().ResetProjectionMatrix();
		GetComponent<Camera>().projectionMatrix = GetComponent<Camera>().projectionMatrix * Matrix4x4.Scale(new Vector3(-1, 1, 1));
	}

	void OnPreRender() {
		// The mirror reverses triangle winding, so backface culling is flipped while this camera
		// renders and restored afterwards.
		GL.SetRevertBackfacing(true);
	}

	void OnPostRender() {
		GL.SetRevertBackfacing(false);
	}
}
