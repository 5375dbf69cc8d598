/*
 * Scales the outline drawn by AreaLineRenderer to fit the box collider on start-up. Each stored
 * vertex has x and z multiplied by half the collider's x size, so size 200 turns (1, y, -1) into
 * (100, y, -100).
 */
using UnityEngine;

namespace Battle
{
    public class BattleShowAreaScript : MonoBehaviour
    {

        BoxCollider boxCollider;
        GameObject cameraObj;
        Camera mainCamera;
        public LineRenderer AreaLineRenderer;

        void Awake()
        {
            boxCollider = GetComponent<BoxCollider>();
            cameraObj = GameObject.FindGameObjectWithTag("RadarCamera");
            mainCamera = cameraObj.GetComponent<Camera>();
            var verts = new Vector3[AreaLineRenderer.positionCount];
            AreaLineRenderer.GetPositions(verts);
            // Only the x size is used, for both axes, and y is left unchanged.
            var halfSize = boxCollider.size.x / 2;
            for (var i = 0; i < verts.Length; i++)
            {
                verts[i].x *= halfSize;
                verts[i].z *= halfSize;
            }
            AreaLineRenderer.SetPositions(verts);
        }
    }
}
