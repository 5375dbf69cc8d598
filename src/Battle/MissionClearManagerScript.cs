/*
 * Holds the battle's single clear condition. Each Add method attaches the matching condition
 * component to this object, sets its threshold and makes it current. CheckConditions asks that
 * condition and calls GameMainScript.GameClear when it is met.
 */
using UnityEngine;

namespace Battle
{
    public class MissionClearManagerScript : MonoBehaviour
    {
        #region プロパティ

        // インスタンスへのアクセスを提供するプロパティ
        public static MissionClearManagerScript Instance { get; private set; }

        #endregion

        // クリア条件
        MissionClearConditionBase clearCondition;


        #region MonoBehaviorメソッド

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            Instance = null;
        }
        #endregion

        #region ミッションクリア条件追加
        public void AddElapsedTimeCondition(int time)
        {
            var condition = gameObject.AddComponent<ElapsedTimeClearCondition>();
            condition.Init(time);
            // A later Add call replaces this reference, while the earlier component stays attached
            // to the object.
            clearCondition = condition;
        }

        public void AddTargetDestructionCondition()
        {
            var condition = gameObject.AddComponent<TargetDestructionClearCondition>();
            clearCondition = condition;
        }

        public void AddDestructionCountCondition(int count)
        {
            var condition = gameObject.AddComponent<DestructionCountClearCondition>();
            condition.Init(count);
            clearCondition = condition;
        }
        #endregion

        /// <summary>
        /// Needs an Add call first, because clearCondition is null until then.
        /// </summary>
        public void CheckConditions()
        {
            if(clearCondition.IsCleared())
            {
                GameMainScript.Instance.GameClear();
            }
        }
    }
}
