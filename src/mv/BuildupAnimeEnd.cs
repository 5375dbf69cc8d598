/*
 * Turns on the experience gauge object when AnimeEnd is called.
 */
using UnityEngine;

namespace mv
{
    public class BuildupAnimeEnd : MonoBehaviour
    {
        public GameObject ExpGauge; //・経験値バーオブジェクト

        public void AnimeEnd()
        {
            ExpGauge.SetActive(true);
        }
    }
}
