/*
 * Each frame sets the main texture offset of this renderer's shared material back to zero, holding
 * the texture still.
 */
using UnityEngine;

public class catapult_tunnel_anim : MonoBehaviour {
	public float speed = 0.1f;
	
	void Update() {
		Vector2 uv_offset = new Vector2(0f, 0);
		
		Renderer renderer = (Renderer) this.gameObject.GetComponent(typeof(Renderer));
		renderer.sharedMaterial.SetTextureOffset("_MainTex", uv_offset);
	}
}
