using UnityEngine;

namespace Battle
{
    public class UiDangerScript : MonoBehaviour
    {
        public PlayerScript Player;
        public GameObject DangerIconObj;
        public float Range = 3.0f;

        void Start()
        {
            DangerIconObj.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {
            bool shouldWarning = false;

            if (0 < Player.Targeted.Count)
            {
                foreach (var enemy in Player.Targeted)
                {
                    if (enemy == null)
                    {
                        continue;
                    }
                    var toEnemy = enemy.transform.position - Player.transform.position;
                    // Example with Range 3: an enemy 2.5 units away continues to the next check,
                    // while one 3.5 units away is skipped.
                    if (toEnemy.magnitude > Range)
                    {
                        continue;
                    }
                    // A positive dot product means the enemy is in the player's forward half. Only
                    // enemies to the side or behind (dot of zero or less) raise the warning.
                    if (0 < Vector3.Dot(Player.transform.forward, toEnemy))
                    {
                        continue;
                    }
                    // ターゲットされている
                    UiCharaMsgScript.Instance.ShowMessage(0, 22);
                    shouldWarning = true;
                    // One qualifying enemy is enough, so the scan stops here.
                    break;
                }
            }

            DangerIconObj.SetActive(shouldWarning);
        }
    }
}
