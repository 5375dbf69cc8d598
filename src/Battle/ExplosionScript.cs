/*
 * Plays a pooled explosion built from child particle systems at a chosen size multiplier, and
 * returns itself to its pool once its "Dust" child stops living. The first StartExplosion call
 * records each system's authored start size and speed. Every later call scales those recorded
 * values, not the current ones, so calls with 2 and then 0.5 give twice and then half the authored
 * size instead of compounding. Update polls the Dust child each frame and hands the object back
 * through PoolItem.
 */
using UnityEngine;

namespace Battle
{
    public class ExplosionScript : Pauser
    {
        /// <summary>
        /// EnemyExplosionが所属するPoolItem
        /// </summary>
        public ObjectPoolItem PoolItem;
        private ParticleSystem[] systems;
        private ParticleSystem.MinMaxCurve[] initialStartSize;
        private ParticleSystem.MinMaxCurve[] initialStartSpeed;

        void Update()
        {
            //全ての処理が終わったら
            if (!transform.Find("Dust").gameObject.GetComponent<ParticleSystem>().IsAlive())
            {
                //戻す
                PoolItem.ReturnToPoolItem();
            }
        }

        /// <summary>
        /// 爆発エフェクトを実行。爆発のサイズを倍数指定
        /// </summary>
        /// <param name="multiplier">倍率</param>
        public void StartExplosion(float multiplier)
        {
            // Recording happens once, so the baseline is whatever the prefab held at first use.
            if (systems == null)
            {
                systems = GetComponentsInChildren<ParticleSystem>();
                initialStartSize = new ParticleSystem.MinMaxCurve[systems.Length];
                initialStartSpeed = new ParticleSystem.MinMaxCurve[systems.Length];
                for (int i = 0; i < systems.Length; i++)
                {
                    var system = systems[i];
                    initialStartSize[i] = system.main.startSize;
                    initialStartSpeed[i] = system.main.startSpeed;
                }
            }

            for (int i = 0; i < systems.Length; i++)
            {
                var system = systems[i];

                // Clear removes particles left over from an earlier use of this pooled object
                // before it replays.
                system.Clear();
                // MainModule is a struct view onto the system, so assigning startSize and
                // startSpeed back through it updates the system itself.
                var main = system.main;

                var startSize = main.startSize;
                startSize.constant = initialStartSize[i].constant * multiplier;
                startSize.constantMin = initialStartSize[i].constantMin * multiplier;
                startSize.constantMax = initialStartSize[i].constantMax * multiplier;
                startSize.curveMultiplier = initialStartSize[i].curveMultiplier * multiplier;
                main.startSize = startSize;

                var startSpeed = main.startSpeed;
                startSpeed.constant = initialStartSpeed[i].constant * multiplier;
                startSpeed.constantMin = initialStartSpeed[i].constantMin * multiplier;
                startSpeed.constantMax = initialStartSpeed[i].constantMax * multiplier;
                startSpeed.curveMultiplier = initialStartSpeed[i].curveMultiplier * multiplier;
                main.startSpeed = startSpeed;

                system.Play();
            }
        }
    }
}
