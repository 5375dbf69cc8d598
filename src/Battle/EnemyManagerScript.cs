/*
 * Keeps the stage's enemy roster and clear progress as a scene-wide singleton. Awake indexes every
 * direct child of the Stage's Enemies object by EnemyScript ID and counts each clear and star
 * flag. AddDestroyedEnemyInfo counts each kill by flag, rechecks star and mission conditions, and
 * updates the kill counter and score. Other code can look enemies up by ID, list live ones,
 * activate them or make them all immune to damage.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Battle
{
    public class EnemyManagerScript : MonoBehaviour
    {
        #region プロパティ

        public static EnemyManagerScript Instance
        {
            get;
            private set;
        }

        public int ClearTargetCount
        {
            get;
            private set;
        }

        public int DestroyedClearTargetCount
        {
            get;
            private set;
        }

        public int DestroyedEnemyCount
        {
            get;
            private set;
        }

        #endregion プロパティ

        #region メソッド

        public int GetDestroyedStarTargetCount(int starID)
        {
            // starID is a zero-based index: STAR_1 kills are stored at 0, STAR_2 at 1 and STAR_3
            // at 2. An index outside the array throws.
            return destroyedStarTargetCount[starID];
        }

        public void BecomeInvincible()
        {
            foreach (var enemy in enemies.Values)
            {
                // Destroyed enemies stay in the dictionary but compare equal to null, so they are
                // skipped.
                if (enemy != null)
                {
                    enemy.GetComponent<EnemyScript>().ShouldTakeDamage = false;
                }
            }
        }

        public void AddDestroyedEnemyInfo(EnemyScript enemy)
        {
            switch (enemy.TargetFlg)
            {
                case Defined.E_CLEAR_ID.CLEAR:
                    DestroyedClearTargetCount++;
                    break;
                case Defined.E_CLEAR_ID.STAR_1:
                    destroyedStarTargetCount[0]++;
                    break;
                case Defined.E_CLEAR_ID.STAR_2:
                    destroyedStarTargetCount[1]++;
                    break;
                case Defined.E_CLEAR_ID.STAR_3:
                    destroyedStarTargetCount[2]++;
                    break;
                default:
                    break;
            }
            // The counts are raised before the condition checks so those checks see this kill.
            // Every kill adds to DestroyedEnemyCount, whatever its flag.
            DestroyedEnemyCount++;
            StarConditionScript.Instance.CheckConditions();
            MissionClearManagerScript.Instance.CheckConditions();
            UiKillCountScript.Increment();
            UiScoreScript.AddScore(enemy.GetDestructionScore());
        }

        public int GetStarFlagEnemyCount(int starID)
        {
            return starFlagEnemyCounts[starID];
        }

        public void ActivateEnemies(int[] ids)
        {
            foreach (var id in ids)
            {
                // Unknown ids are skipped without error.
                if ( enemies.ContainsKey(id) ) 
                {
                    enemies[id].SetActive(true);
                }
            }
        }

        public bool IsDestroyedEnemy(int id)
        {
            if (enemies.ContainsKey(id))
            {
                // A registered enemy counts as destroyed once its GameObject is destroyed, because
                // Unity's == null is then true.
                return enemies[id] == null;
            }
            else
            {
                // キーがない場合は、まだ生成されていない。
                return true;
            }
        }

        public GameObject GetEnemy(int id)
        {
            if (enemies.ContainsKey(id))
            {
                return enemies[id];
            }
            else
            {
                return null;
            }
        }

        public GameObject[] GetActiveEnemies()
        {
            var ls = enemies.Values.ToList();
            // Also drops enemies that are still active but have NowHp at or below 0.
            ls.RemoveAll(o => o == null || !o.activeSelf || o.GetComponent<EnemyScript>().NowHp <= 0f);
            return ls.ToArray();
        }

        #endregion メソッド

        #region MonoBehaviour メソッド

        private void Awake()
        {
            // Set in Awake so other components can use Instance from their Start; OnDestroy clears
            // it again.
            Instance = this;

            ClearTargetCount = 0;
            DestroyedClearTargetCount = 0;
            for (int i = 0; i < starFlagEnemyCounts.Length; ++i)
            {
                starFlagEnemyCounts[i] = 0;
            }
            for (int i = 0; i < destroyedStarTargetCount.Length; ++i)
            {
                destroyedStarTargetCount[i] = 0;
            }
            DestroyedEnemyCount = 0;

            enemiesObj = GameObject
                            .FindGameObjectWithTag("Stage")
                            .transform.Find("Enemies")
                            .gameObject;
            foreach (var child in GetChildGameObjects(enemiesObj))
            {
                EnemyScript enemy = child.GetComponent<EnemyScript>();
                // Dictionary.Add throws if two enemies share an ID, and every child must carry an
                // EnemyScript.
                enemies.Add(enemy.ID, child);

                switch (enemy.TargetFlg)
                {
                    case Defined.E_CLEAR_ID.CLEAR:
                        ClearTargetCount++;
                        break;
                    case Defined.E_CLEAR_ID.STAR_1:
                        starFlagEnemyCounts[0]++;
                        break;
                    case Defined.E_CLEAR_ID.STAR_2:
                        starFlagEnemyCounts[1]++;
                        break;
                    case Defined.E_CLEAR_ID.STAR_3:
                        starFlagEnemyCounts[2]++;
                        break;
                    default:
                        break;
                }
            }
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        private void Start()
        {
        }

        #endregion MonoBehaviour メソッド

        #region private

        /// <summary>
        /// Assigned in the inspector; AddDestroyedEnemyInfo updates both on every kill.
        /// </summary>
        public UiKillsCountScript UiKillCountScript;
        public UiScoreScript UiScoreScript;
        private GameObject enemiesObj;
        private Dictionary<int, GameObject> enemies = new Dictionary<int, GameObject>();
        private int[] destroyedStarTargetCount = new int[Defined.STAR_COUNT];
        private int[] starFlagEnemyCounts = new int[Defined.STAR_COUNT];

        private GameObject[] GetChildGameObjects(GameObject obj)
        {
            List<GameObject> ls = new List<GameObject>();

            // GetComponentInChildren returns enemiesObj's own Transform. Enumerating a Transform
            // yields only its direct children, active or not, so grandchildren are not registered.
            var tr = enemiesObj.GetComponentInChildren<Transform>();
            foreach (var child in tr)
            {
                ls.Add(((Transform)child).gameObject);
            }

            return ls.ToArray();
        }

        #endregion private
    }
}
