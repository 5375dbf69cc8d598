/*
 * Places an enemy's radar icon in world x/z space and pins it to the radar square's edge when the
 * enemy is out of view. Start caches the tagged radar camera and builds the square's four edges.
 * For non-obstacle owners it also subscribes to OnRadarChanged and places the icon once. After
 * that, Update repositions the icon every frame, and a radar change also rescales it. Outside the
 * square, the icon goes where the segment from the owner to the player crosses an edge.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle
{
    /// <summary>
    /// レーダー上の敵アイコン
    /// </summary>
    public class EnemyRadarIconScript : MonoBehaviour
    {
        /// <summary>
        /// 描画範囲　レーダーの円形からどこまで線を伸ばすか
        /// </summary>
        private const float MARGIN = 0.96f;

        /// <summary>
        /// 寄生している普通の敵
        /// </summary>
        public EnemyScript Owner;

        /// <summary>
        /// カメラ情報
        /// </summary>
        private RadarCameraScript radarCamera;

        /// <summary>
        /// ロックオン表示の更新処理
        /// </summary>
        public delegate void UpdateFunc();
        /// <summary>
        /// Invoked at the end of each UpdatePosition, after the icon has moved. When it is null
        /// nothing runs.
        /// </summary>
        public UpdateFunc LockOnUpdateFunc;

        /// <summary>
        /// 半径の1倍を基準にした枠の情報(描画範囲)
        /// </summary>
        private Vector2[,] boundaries = new Vector2[2, 4];

        /// <summary>
        /// 交差判定用
        /// </summary>
        private Vector2 p1 = new Vector2();
        /// <summary>
        /// p1 is the owner and p2 the player in x/z. Both are overwritten on each UpdatePosition.
        /// </summary>
        private Vector2 p2 = new Vector2();

        /// <summary>
        /// マスクするための変数
        /// </summary>
        private Vector2 ownerPos = new Vector2();
        /// <summary>
        /// The radar's visible square in x/z, rebuilt on each UpdatePosition.
        /// </summary>
        private Rect rect = new Rect();

        /// <summary>
        /// 初期スケール
        /// </summary>
        private Vector3 initialScale;

        /// <summary>
        /// 開始時の処理
        /// </summary>
        private void Start()
        {
            // Requires an object tagged RadarCamera that carries RadarCameraScript.
            radarCamera = GameObject.FindGameObjectWithTag("RadarCamera").GetComponent<RadarCameraScript>();

            // レーダーの範囲(レーダーカメラのOrthgraphicSizeの値を基準にした枠)
            this.boundaries[0, 0] = new Vector2(-MARGIN, -MARGIN);
            // Column i holds one edge, from boundaries[0, i] to boundaries[1, i]: bottom, right,
            // top, left. The values are in units of the orthographic size, already scaled by
            // MARGIN.
            this.boundaries[1, 0] = new Vector2(MARGIN, -MARGIN);
            this.boundaries[0, 1] = new Vector2(MARGIN, -MARGIN);
            this.boundaries[1, 1] = new Vector2(MARGIN, MARGIN);
            this.boundaries[0, 2] = new Vector2(MARGIN, MARGIN);
            this.boundaries[1, 2] = new Vector2(-MARGIN, MARGIN);
            this.boundaries[0, 3] = new Vector2(-MARGIN, MARGIN);
            this.boundaries[1, 3] = new Vector2(-MARGIN, -MARGIN);

            //初期スケールを保持
            this.initialScale = this.transform.localScale;

            // Obstacle icons skip registration and first placement, so they keep their scene scale
            // and position.
            if (Owner.IsObstacle == false)
            {
                //OnRadarChanged()を登録
                this.radarCamera.OnRadarChanged.AddListener(OnRadarChanged);

                //アイコンの初期化
                this.UpdateScale();
                this.UpdatePosition();
            }
        }

        /// <summary>
        /// A destroyed icon is no longer called when the radar changes.
        /// </summary>
        private void OnDestroy()
        {
            if (this.radarCamera != null)
            {
                this.radarCamera.OnRadarChanged.RemoveListener(OnRadarChanged);
            }
        }

        /// <summary>
        /// レーダー画面変化時の処理
        /// </summary>
        private void OnRadarChanged()
        {
            this.UpdateScale();
            this.UpdatePosition();
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        private void Update()
        {
            if (Owner.IsObstacle == false)
            {
                this.UpdatePosition();
            }
        }

        /// <summary>
        /// 現在の拡大率でスケールを更新
        /// </summary>
        private void UpdateScale()
        {
            // Scales from the size captured in Start, so repeated calls do not compound. IconScale
            // 2 always means twice the original size.
            this.transform.localScale = this.initialScale * this.radarCamera.IconScale;
        }

        /// <summary>
        /// 寄生した敵アイコンを指定した座標に表示
        /// </summary>
        private void UpdatePosition()
        {
            //レーダー画像の大きさと位置を決める
            Vector2 center = this.rect.center;
            center.x = this.radarCamera.transform.position.x;
            center.y = this.radarCamera.transform.position.z;
            float orthographicSize = this.radarCamera.OrthographicSize;
            // Example: orthographic size 50 gives a side of 50 * 2 * 0.96 = 96, which puts each
            // edge 48 units from the camera's x/z.
            this.rect.width = orthographicSize * 2.0f * MARGIN;
            this.rect.height = orthographicSize * 2.0f * MARGIN;
            this.rect.center = center;

            //敵のrig位置
            this.ownerPos.x = this.Owner.transform.position.x;
            this.ownerPos.y = this.Owner.transform.position.z;

            //レーダー画像より寄生している生き物が外にいたら
            if (this.rect.Contains(this.ownerPos) == false)
            {
                //敵からプレイヤーへの線分
                this.p1.x = this.Owner.transform.position.x;
                this.p1.y = this.Owner.transform.position.z;
                this.p2.x = PlayerScript.Instance.transform.position.x;
                this.p2.y = PlayerScript.Instance.transform.position.z;

                // Edges are tried in order and the first crossing wins. If the segment crosses
                // none, the icon keeps its last position.
                for (int i = 0; i < this.boundaries.GetLength(1); ++i)
                {
                    // Multiplying the MARGIN-sized corners by the orthographic size puts each edge
                    // exactly on rect's border.
                    Vector2 p3 = boundaries[0, i] * orthographicSize + rect.center;
                    Vector2 p4 = boundaries[1, i] * orthographicSize + rect.center;

                    Vector2 intersection;
                    if (LineSegmentsIntersection(p1, p2, p3, p4, out intersection) == true)
                    {
                        //仮想オブジェクトの位置
                        Vector3 vistualObjectPos = this.transform.position;
                        // Only x and z change; the icon keeps its own height.
                        vistualObjectPos.x = intersection.x;
                        vistualObjectPos.z = intersection.y;
                        this.transform.position = vistualObjectPos;

                        break;
                    }
                }
            }
            // 外に出ていない場合は敵の座標を描画しているに過ぎない
            else
            {
                // Inside the square the icon sits directly on the owner, height included.
                this.transform.position = this.Owner.transform.position;
            }

            if(this.LockOnUpdateFunc != null)
            {
                this.LockOnUpdateFunc();
            }
        }

        /// <summary>
        /// 交差判定
        /// </summary>
        /// <param name="p1">ベクトルの出発地点</param>
        /// <param name="p2">ベクトルの停止地点</param>
        /// <param name="p3">ベクトルの出発地点2</param>
        /// <param name="p4">ベクトルの停止地点2</param>
        /// <param name="intersection">交点</param>
        /// <returns>成功か失敗</returns>
        private bool LineSegmentsIntersection(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, out Vector2 intersection)
        {
            intersection = Vector2.zero;

            // d is the 2D cross product of the two directions. Zero means the segments are
            // parallel or one has zero length.
            float d = (p2.x - p1.x) * (p4.y - p3.y) - (p2.y - p1.y) * (p4.x - p3.x);

            if (d == 0.0f)
            {
                // 平行
                return false;
            }

            // u is the fraction along p1 to p2 and v the fraction along p3 to p4 where the lines
            // meet. Example: p1 (0,0), p2 (2,0), p3 (1,-1), p4 (1,1) give d 4, u 0.5, v 0.5, and
            // intersection (1,0).
            float u = ((p3.x - p1.x) * (p4.y - p3.y) - (p3.y - p1.y) * (p4.x - p3.x)) / d;
            float v = ((p3.x - p1.x) * (p2.y - p1.y) - (p3.y - p1.y) * (p2.x - p1.x)) / d;

            // Both fractions must lie in 0..1 for the segments themselves, not just their lines,
            // to cross.
            if (u < 0.0f || u > 1.0f || v < 0.0f || v > 1.0f)
            {
                return false;
            }

            intersection.x = p1.x + u * (p2.x - p1.x);
            intersection.y = p1.y + u * (p2.y - p1.y);
            return true;
        }
    }
}
