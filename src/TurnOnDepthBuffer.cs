using UnityEngine;
using UnityEngine.Rendering;

public class TurnOnDepthBuffer : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Needs a camera tagged MainCamera at Start. This enables the depth texture for shaders
        // that sample it.
        Camera.main.depthTextureMode = DepthTextureMode.Depth;
	}
	
}
