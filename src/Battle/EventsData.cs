/*
 * Serializable list of events plus a BGM number defaulting to 4.
 */
using System.Collections.Generic;

namespace Battle
{
    [System.Serializable]
    class EventsData
    {
        public List<EventData> events;
        public int bgm = 4;
    }
}
