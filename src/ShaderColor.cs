/*
 * Draws three IMGUI sliders at the top left for R, G and B in the range 0 to 255. Each OnGUI pass
 * writes the chosen colour into _Color of the panel's first material, with full opacity.
 */
using UnityEngine;

public class ShaderColor : MonoBehaviour
{
	public GameObject _panel;
	private float rValue;
	private float gValue;
	private float bValue;
	private Vector2 size = new Vector2 (200, 30);
	private float labelWidth = 20;

	//マテリアルの色を変える
    private void changeColor()
    {
        // Dividing by 255 maps slider values to Unity's 0 to 1 range; for example, 128 becomes
        // about 0.5.
        Color _color = new Color(rValue / 255, gValue / 255, bValue / 255, 1);

        // Renderer.materials returns this renderer's own material instances, so other objects
        // sharing the material are not affected.
        _panel.GetComponent<Renderer>().materials[0].SetColor("_Color", _color);

    }//private void changeColor() end

    //スライダーを３つ配置する
    void OnGUI()
    {
        GUI.Label(new Rect(0, 10, labelWidth, size.y), "R");
        GUI.Label(new Rect(0, 10 + size.y, labelWidth, size.y), "G");
        GUI.Label(new Rect(0, 10 + size.y * 2, labelWidth, size.y), "B");
        // Slider rows are spaced one row height apart, 30 pixels, starting at y 10.
        rValue = GUI.HorizontalSlider(new Rect(labelWidth, 10 + size.y * 0 + 4, size.x, size.y), rValue, 0, 255);
        gValue = GUI.HorizontalSlider(new Rect(labelWidth, 10 + size.y * 1 + 4, size.x, size.y), gValue, 0, 255);
        bValue = GUI.HorizontalSlider(new Rect(labelWidth, 10 + size.y * 2 + 4, size.x, size.y), bValue, 0, 255);

        //スライダーでマテリアルの色を変える
        changeColor();

    }//void OnGUI() end
}//public class ShaderColor : MonoBehaviour end
