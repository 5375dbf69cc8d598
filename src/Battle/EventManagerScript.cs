/*
 * Builds the battle's trigger-and-action events and fires each one once. Start adds four fixed
 * low-HP and low-energy message events. It then reads eventJson, starts its BGM and creates one
 * Event per entry, adding every Trigger, Action and Event as a component on this GameObject. Names
 * in the JSON pick the component type, and each component gets its string parameters through
 * SetParams. Every frame, CheckConditions walks the events in creation order and starts any
 * enabled event whose trigger reports true.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// Serializable so JsonUtility can fill it. It holds a trigger name with its parameters and an
    /// ordered list of actions.
    /// </summary>
    [System.Serializable]
    internal class EventData
    {
        public string trigger;
        public string[] triggerParams;
        public List<ActionData> actions;
    }
    [System.Serializable]
    internal class ActionData
    {
        /// <summary>
        /// action picks the component type; actionParams goes unchanged to that action's SetParams.
        /// </summary>
        public string action;
        public string[] actionParams;
    }
    public class EventManagerScript : MonoBehaviour
    {
        /// <summary>
        /// EventsData, parsed from this text, supplies bgm and the events list.
        /// </summary>
        public TextAsset eventJson;
        // googleアナリティクス用パブリック変数
        public GoogleAnalyticsV4 googleAnalytics;

        /// <summary>
        /// Its order is the order CheckConditions tests events each frame.
        /// </summary>
        private List<Event> events = new List<Event>();

        void Start()
        {
            events.Clear();

            // Fixed event: player HP at or below half shows message scene 0, index 6.
            var trigger = gameObject.AddComponent<PlayerHpTrigger>();
            trigger.SetParams(new string[] { "0.5" });
            var action = gameObject.AddComponent<CommunicationAction>();
            action.SetParams(new string[] { "0", "6"});
            var e = gameObject.AddComponent<Event>();
            e.SetEvent(trigger, new Action[] { action });
            events.Add(e);

            // Same pattern at 10% HP with index 7. A single hit taking HP past both thresholds
            // fires both in the same frame.
            trigger = gameObject.AddComponent<PlayerHpTrigger>();
            trigger.SetParams(new string[] { "0.1" });
            action = gameObject.AddComponent<CommunicationAction>();
            action.SetParams(new string[] { "0", "7" });
            e = gameObject.AddComponent<Event>();
            e.SetEvent(trigger, new Action[] { action });
            events.Add(e);

            // Energy events at 50% and 10% show scene 0, indexes 9 and 10.
            Trigger energyTrigger = gameObject.AddComponent<PlayerEnTrigger>();
            energyTrigger.SetParams(new string[] { "0.5" });
            action = gameObject.AddComponent<CommunicationAction>();
            action.SetParams(new string[] { "0", "9" });
            e = gameObject.AddComponent<Event>();
            e.SetEvent(energyTrigger, new Action[] { action });
            events.Add(e);

            energyTrigger = gameObject.AddComponent<PlayerEnTrigger>();
            energyTrigger.SetParams(new string[] { "0.1" });
            action = gameObject.AddComponent<CommunicationAction>();
            action.SetParams(new string[] { "0", "10" });
            e = gameObject.AddComponent<Event>();
            e.SetEvent(energyTrigger, new Action[] { action });
            events.Add(e);

            // Parsed after the fixed events, so JSON events come later in the check order.
            EventsData eventsData = JsonUtility.FromJson<EventsData>(eventJson.text);

            Common.SoundManager.Instance.PlayBGM(eventsData.bgm);

            foreach (EventData eventData in eventsData.events)
            {
                Trigger newTrigger = null;
                var newActions = new List<Action>();

                // An unknown trigger name skips the whole entry, actions included, because
                // continue jumps to the next one.
                switch (eventData.trigger)
                {
                    case "EnemyDestroyed":
                        newTrigger = gameObject.AddComponent<EnemyDestroyedTrigger>();
                        break;
                    case "PlayerHpEn":
                        newTrigger = gameObject.AddComponent<PlayerHpEnTrigger>();
                        break;
                    case "PlayerHp":
                        newTrigger = gameObject.AddComponent<PlayerHpTrigger>();
                        break;
                    case "PlayerEn":
                        newTrigger = gameObject.AddComponent<PlayerEnTrigger>();
                        break;
                    case "Timer":
                        newTrigger = gameObject.AddComponent<TimerTrigger>();
                        break;
                    case "GameStart":
                        newTrigger = gameObject.AddComponent<GameStartTrigger>();
                        break;
                    case "EnemyHp":
                        newTrigger = gameObject.AddComponent<EnemyHpTrigger>();
                        break;
                    default:
                        continue;
                }
                // Trigger parameters are applied now, in Start. EnemyHpTrigger, for example, looks
                // up its enemy here, so that enemy must already exist.
                if (newTrigger != null)
                    newTrigger.SetParams(eventData.triggerParams);

                foreach (ActionData actionData in eventData.actions)
                {
                    Action newAction = null;
                    // Unknown action names are dropped without error, and the remaining actions
                    // keep their JSON order.
                    switch (actionData.action)
                    {
                        case "Communication":
                            newAction = gameObject.AddComponent<CommunicationAction>();
                            break;
                        case "EnemyAppearance":
                            newAction = gameObject.AddComponent<EnemyAppearanceAction>();
                            break;
                        case "RoboTransform":
                            newAction = gameObject.AddComponent<RoboTransformAction>();
                            break;
                        case "Cutscene":
                            newAction = gameObject.AddComponent<CutsceneAction>();
                            break;
                        case "BossEntry":
                            newAction = gameObject.AddComponent<BossEntryAction>();
                            break;
                        case "TutorialMode":
                            newAction = gameObject.AddComponent<TutorialModeAction>();
                            break;
                        case "ToHideTransformButton":
                            newAction = gameObject.AddComponent<ToHideTransformButtonAction>();
                            break;
                        case "ToHideFireButton":
                            newAction = gameObject.AddComponent<ToHideFireButtonAction>();
                            break;
                        case "ToLoadNextStory":
                            // These two actions log analytics events, so they receive the
                            // reference held here.
                            ToLoadNextStoryAction toLoadNextStory = gameObject.AddComponent<ToLoadNextStoryAction>();
                            toLoadNextStory.googleAnalytics = googleAnalytics;
                            newAction = toLoadNextStory;
                            break;
                        case "TutorialComplete":
                            TutorialCompleteAction tutorialComplete = gameObject.AddComponent<TutorialCompleteAction>();
                            tutorialComplete.googleAnalytics = googleAnalytics;  // googleアナリティクス用。
                            newAction = tutorialComplete;
                            break;
                        case "ToHideAutoButton":
                            newAction = gameObject.AddComponent<ToHideAutoButtonAction>();
                            break;
                        case "ToHideLockChangeIcon":
                            newAction = gameObject.AddComponent<ToHideLockChangeIconAction>();
                            break;
                        case "AnimationPlay":
                            newAction = gameObject.AddComponent<AnimationPlayAction>();
                            break;
                        case "Activate":
                            newAction = gameObject.AddComponent<ActivateAction>();
                            break;
                        case "Move":
                            newAction = gameObject.AddComponent<MoveAction>();
                            break;
                        case "Input":
                            newAction = gameObject.AddComponent<InputAction>();
                            break;
                        case "TutorialSAButton":
                            newAction = gameObject.AddComponent<TutorialSAButtonAction>();
                            break;
                        case "ToShowFireButtonEffect":
                            newAction = gameObject.AddComponent<ToShowFireButtonEffectAction>();
                            break;
                    }
                    if (newAction != null)
                    {
                        // SetParams runs during Start, so CommunicationAction, for example, loads
                        // its message files before the event fires.
                        newAction.SetParams(actionData.actionParams);
                        newActions.Add(newAction);
                    }
                }
                // An event with no actions left still fires once and does nothing.
                Event newEvent = gameObject.AddComponent<Event>();
                newEvent.SetEvent(newTrigger, newActions.ToArray());
                events.Add(newEvent);
            }
        }

        void Update()
        {
            CheckConditions();
        }

        void CheckConditions()
        {
            foreach (Event e in events)
            {
                // Enabled is tested first, so a fired event never re-tests its trigger. Several
                // events can start in one frame and run their actions side by side.
                if (e.Enabled && e.Trigger.IsTriggered())
                {
                    e.DoActions();
                    // Disabled right after starting, so each event fires at most once even while
                    // its actions are still running.
                    e.Enabled = false;
                }
            }
        }
    }
}
