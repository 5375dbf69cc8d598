/*
 * Shows a left or right edge arrow toward the player's current target while that target is not
 * visible. When there is no target, or the target's EnemyScript reports Visibled, both arrows are
 * hidden. Otherwise the side is chosen from the y component of a cross product. Player.Target must
 * carry an EnemyScript.
 */
using UnityEngine;

namespace Battle
{
    public class UITargetArrowScript : MonoBehaviour
    {
        public GameObject LeftTargetArrow;
        public GameObject RightTargetArrow;

        public PlayerScript player;
        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (player.Target != null)
            {
                if (player.Target.GetComponent<EnemyScript>().Visibled)
                {
                    LeftTargetArrow.SetActive(false);
                    RightTargetArrow.SetActive(false);
                }
                else
                {
                    var toTarget = player.Target.transform.position - player.transform.position;
                    // Example: forward (0,0,1) and a target direction of (1,0,0) give a cross
                    // product of (0,1,0). Its y of 1 is positive, so the right arrow shows. A
                    // target straight ahead or straight behind gives y of 0 and falls to the left
                    // arrow.
                    if (Vector3.Cross(player.transform.forward, toTarget).y > 0)
                    {
                        LeftTargetArrow.SetActive(false);
                        RightTargetArrow.SetActive(true);

                    }
                    else
                    {
                        LeftTargetArrow.SetActive(true);
                        RightTargetArrow.SetActive(false);
                    }
                }
            }
            else
            {
                LeftTargetArrow.SetActive(false);
                RightTargetArrow.SetActive(false);
            }
        }
    }
}
