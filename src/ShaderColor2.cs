using UnityEngine;

public class ShaderColor2 : MonoBehaviour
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
        // The sliders run 0 to 255 and Color takes 0 to 1, so 255 becomes 1.
        Color _color = new Color(rValue / 255, gValue / 255, bValue / 255, 1);

        // This sets the third material slot, so the renderer needs at least three materials.
        _panel.GetComponent<Renderer>().materials[2].SetColor("_Color", _color);

    }//private void changeColor() end

    //スライダーを３つ配置する
    void OnGUI()
    {
        // Drawn 250 pixels to the right so it does not overlap the ShaderColor sliders at x = 0.
        GUI.Label(new Rect(250, 10, labelWidth, size.y), "R");
        GUI.Label(new Rect(250, 10 + size.y, labelWidth, size.y), "G");
        GUI.Label(new Rect(250, 10 + size.y * 2, labelWidth, size.y), "B");
        rValue = GUI.HorizontalSlider(new Rect(250 + labelWidth, 10 + size.y * 0 + 4, size.x, size.y), rValue, 0, 255);
        gValue = GUI.HorizontalSlider(new Rect(250 + labelWidth, 10 + size.y * 1 + 4, size.x, size.y), gValue, 0, 255);
        bValue = GUI.HorizontalSlider(new Rect(250 + labelWidth, 10 + size.y * 2 + 4, size.x, size.y), bValue, 0, 255);
        //スライダーでマテリアルの色を変える
        changeColor();

    }//void OnGUI() end
}//public class ShaderColor2 : MonoBehaviour end
