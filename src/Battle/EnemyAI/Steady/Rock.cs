/*
 * Spins an enemy's RollObj in place through RollState. The axis and speed can be set or randomised
 * from the inspector context menu.
 */
using UnityEngine;

namespace Battle.EnemyAI.Steady
{
    public class Rock : EnemyAIBase
    {
        #region プロパティ

        public Vector3 Axis;
        public float Speed;
        public GameObject RollObj;

        #endregion プロパティ

        #region public

        protected override void Start()
        {
            base.Start();
            aiStateMachine.AddState("roll", new RollState(Axis, Speed, RollObj, owner, aiStateMachine));
        }

        [ContextMenu("Randomize Value")]
        protected virtual void RandomizeValue()
        {
            Axis.x = Random.Range(0f, 360f);
            Axis.y = Random.Range(0f, 360f);
            Axis.z = Random.Range(0f, 360f);
            // RollState applies speed in degrees per second, so a full turn takes between 60 and
            // 120 seconds.
            Speed = Random.Range(3f, 6f);
        }

        #endregion public
    }
}
