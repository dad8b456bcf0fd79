/*
 * Applies the chosen depth texture mode to the Camera on this object at Awake, and does nothing if
 * there is no Camera.
 */
using UnityEngine;

namespace tactical.utility{
	public class RenderDepthTexture : MonoBehaviour {
		[SerializeField]private DepthTextureMode mode;
		
		void Awake()
		{
			Camera cam = GetComponent<Camera>();
			if(cam != null)
				cam.depthTextureMode = mode;
		}
	}
}
