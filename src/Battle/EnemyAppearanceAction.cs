/*
 * Activates the enemies whose IDs are given as parameters and plays an entry effect at each one's
 * position.
 */
using UnityEngine;

namespace Battle
{
    public class EnemyAppearanceAction : Action
    {
        private int[] ids;

        public override void SetParams(string[] param)
        {
            // Every parameter must parse as an integer, or SetParams throws.
            ids = System.Array.ConvertAll(param, int.Parse);
        }

        public override void DoAction()
        {
            EnemyManagerScript.Instance.ActivateEnemies(ids);
            var prefab = ResourceManager.Instance.GetGameObject("Prefabs/Battle/Effects/enemy_entry");
            foreach(var id in ids)
            {
                var enemyObj = EnemyManagerScript.Instance.GetEnemy(id);
                GameObject entry = Instantiate(prefab, enemyObj.transform.position, Quaternion.identity);
                // Each effect is removed after five seconds.
                Destroy(entry, 5.0f);
            }
            IsFinished = true;
        }
    }
}
