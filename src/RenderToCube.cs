using UnityEngine;

public class RenderToCube : MonoBehaviour {

	public Camera camera;
	public Cubemap cube;

	// Update is called once per frame
	void Update () {
		// Renders all six cube faces every frame.
		camera.RenderToCubemap (cube);
	}
}
