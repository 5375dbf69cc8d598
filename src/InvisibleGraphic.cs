/*
 * A UI Graphic whose mesh is emptied, so it draws nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvisibleGraphic : Graphic
{
    protected override void OnPopulateMesh (VertexHelper vh)
    {
        base.OnPopulateMesh (vh);

        //Graphicコンポーネントが表示しないようにする
        vh.Clear ();
    }

}
