/*
 * Shared base for deathblows. Init stores the robot. A subclass's Start calls LoadDeathblowPrefab
 * to fetch its prefab and the cut-in prefab from the "deathblow" bundle. Fire starts the
 * overridable FireCoroutine by name, and subclasses start CutInCoroutine by name to play the
 * cut-in on the Canvas while paused. Any code can read IsActive, but only subclasses set it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    public class DeathblowBase : Pauser
    {
        #region プロパティ

        protected RobotScript Robo
        {
            get;
            private set;
        }
        protected GameObject DeathblowPrefab
        {
            get;
            private set;
        }
        public bool IsActive
        {
            get;
            protected set;
        }

        #endregion プロパティ

        private GameObject cutInPrefab;

        #region public

        protected override void Start()
        {
            base.Start();
            IsActive = false;
        }

        public void Init(RobotScript robo)
        {
            Robo = robo;
        }

        public void Fire()
        {
            // Because the coroutine is started by name, the running type's FireCoroutine override
            // is the one that runs.
            StartCoroutine("FireCoroutine");
        }

        public virtual IEnumerator FireCoroutine()
        {
            yield return null;
        }

        public virtual void Move(Vector2 input)
        {
        }

        public virtual void OnTap(Vector3 pos)
        {

        }

        #endregion public

        #region private

        private IEnumerator CutInCoroutine()
        {
            GameObject canvas = GameObject.FindGameObjectWithTag("Canvas");
            // This needs cutInPrefab, which only LoadDeathblowPrefab sets.
            var cutIn = Instantiate(cutInPrefab, canvas.transform);
            var cutInAnim = cutIn.GetComponent<CutInAnim>();
            Pause();
            // The pause stays in force until CutInAnim reports it has finished.
            yield return new WaitUntil(() => cutInAnim.IsFinished);
            Resume();
            Destroy(cutIn);
        }

        #endregion private

        protected void LoadDeathblowPrefab(string id)
        {
            DeathblowPrefab = Common.AssetBundleLoad.AssetLoadObj("deathblow", ("Deathblow" + id));
            cutInPrefab = Common.AssetBundleLoad.AssetLoadObj("deathblow", "DeathBlowCutIn");
        }
    }
}
