/*
 * Holds up to three star conditions for the current mission and shows their stars. Awake registers
 * the singleton and hides every star icon, and Start reveals the stars already earned. Each Add
 * method attaches a condition component and stores it at its star's index. CheckConditions runs
 * the checks during play and CheckConditionAtGameClear at the end; either one lights a star and
 * plays a sound the first time its condition is met.
 */
using UnityEngine;

namespace Battle
{
    public class StarConditionScript : MonoBehaviour
    {
        // inspectorで保持
        public GameObject[] AcquiredStartObjs;
        /// <summary>
        /// This array and AcquiredStartObjs are indexed by star ID, so each needs at least
        /// NUM_STARS entries.
        /// </summary>
        public GameObject[] ClearedStarObjs;
        public UiPauseScript UiPauseScript; // エフェクト表示のため

        public static StarConditionScript Instance { get; private set; }

        private const int NUM_STARS = 3;
        /// <summary>
        /// Slot i holds the condition for star ID i, so star IDs must be 0 to 2; an empty slot
        /// counts as not cleared.
        /// </summary>
        private StarConditionBase[] conditions = new StarConditionBase[NUM_STARS];

        private void Awake()
        {
            Instance = this;

            foreach (var obj in AcquiredStartObjs)
            {
                obj.SetActive(false);
            }

            foreach (var obj in ClearedStarObjs)
            {
                obj.SetActive(false);
            }
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        private void Start()
        {
            // clearStarIdIntValues lists star IDs earned before, and they are used directly as
            // indices; with no selected mission, nothing is shown.
            var selectedUserMission = Common.UserAccessor.GetSelectedUserMission();
            if (selectedUserMission != null)
            {
                foreach (var starId in selectedUserMission.clearStarIdIntValues)
                {
                    AcquiredStartObjs[starId].SetActive(true);
                }
            }
        }

        /// <summary>
        /// Each Add method adds a new component and overwrites the slot; a second call for the same
        /// ID leaves the first component on the GameObject but no longer checked.
        /// </summary>
        public void AddStarTargetCondition(int starID, int num)
        {
            var condition = this.gameObject.AddComponent<StarTargetCondition>();
            condition.Init(starID, num);
            conditions[starID] = condition;
        }

        public void AddElapsedTimeCondition(int starID, float time)
        {
            var condition = this.gameObject.AddComponent<ElapsedTimeCondition>();
            condition.Init(starID, time);
            conditions[starID] = condition;
        }

        public void AddDestoyedEnemyCountCondition(int starID, int num)
        {
            var condition = this.gameObject.AddComponent<DestoyedEnemyCountCondition>();
            condition.Init(starID, num);
            conditions[starID] = condition;
        }

        public void AddPlayerHPCondition(int starID, float hp)
        {
            var condition = this.gameObject.AddComponent<PlayerHPCondition>();
            condition.Init(starID, hp);
            conditions[starID] = condition;
        }

        public void AddClearTimeCondition(int starID, float time)
        {
            var condition = this.gameObject.AddComponent<ClearTimeCondition>();
            condition.Init(starID, time);
            conditions[starID] = condition;
        }

        /// <summary>
        /// none is not read; this condition needs only its star ID.
        /// </summary>
        public void AddNoContinueCondition(int starID, float none)
        {
            var condition = this.gameObject.AddComponent<NoContinueCondition>();
            condition.Init(starID);
            conditions[starID] = condition;
        }

        public void AddAllEnemyDestructionCondition(int starID, float none)
        {
            var condition = this.gameObject.AddComponent<AllEnemyDestructionCondition>();
            condition.Init(starID);
            conditions[starID] = condition;
        }

        public bool IsCleared(int starId)
        {
            if (conditions[starId] == null) { return false; }
            return conditions[starId].IsAccomplished;
        }

        /// <summary>
        /// Checks only conditions not yet accomplished and passes false, so conditions that wait
        /// for game clear do nothing here. A newly met condition lights its cleared star, notifies
        /// the pause UI and plays a sound.
        /// </summary>
        public void CheckConditions()
        {
            for(int i = 0; i < conditions.Length; ++i)
            {
                var condition = conditions[i];

                if(condition == null)
                {
                    continue;
                }

                if (condition.IsAccomplished)
                {
                    continue;
                }

                condition.CheckCondition(false);

                if(condition.IsAccomplished)
                {
                    this.ClearedStarObjs[i].SetActive(true);
                    this.UiPauseScript.SetStar(i);
                    Common.SoundManager.Instance.PlaySE(3);
                }
            }
        }

        // ゲームクリア時に条件を点検し、新規獲得した星を表示
        public void CheckConditionAtGameClear()
        {
            // Passes true, so game-clear conditions are evaluated; unlike CheckConditions, this
            // does not call UiPauseScript.SetStar.
            for (int i = 0; i < conditions.Length; ++i)
            {
                var condition = conditions[i];

                if (condition == null)
                {
                    continue;
                }

                if (condition.IsAccomplished)
                {
                    continue;
                }

                condition.CheckCondition(true);

                if (condition.IsAccomplished)
                {
                    this.ClearedStarObjs[i].SetActive(true);
                    Common.SoundManager.Instance.PlaySE(3);
                }
            }
        }
    }
}
