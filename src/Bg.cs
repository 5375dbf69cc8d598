/*
 * Scrolls this object's main texture vertically over time, wrapping the offset within 0 to 1; for
 * example, speed 0.1 at 12 seconds gives an offset of 0.2.
 */
using UnityEngine;

public class Bg : MonoBehaviour
{
	public float speed = 0.1f;
	
	void Update ()
	{
		// UVの移動量，スクロール速度からオフセットを求める．
		float offset = Mathf.Repeat (Time.time * speed, 1f);
		Vector2 uv_offset = new Vector2 (0f, offset);
		
		// オブジェクトのRendererコンポーネントを上で求めたオフセットにセットすることで，テクスチャをスクロールさせる．
		Renderer renderer = (Renderer)this.gameObject.GetComponent (typeof(Renderer));
		renderer.sharedMaterial.SetTextureOffset ("_MainTex", uv_offset);
	}
}
