using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// Plays the BGM and SE of every scene. One instance lives across scenes, like SceneloadManager.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        protected static SoundManager instance = null;

        public static SoundManager Instance
        {
            get
            {
                if (instance == null)
                {
                    // Returns null after logging when no instance exists.
                    instance = (SoundManager)FindObjectOfType(typeof(SoundManager));
                    if (instance == null)
                    {
                        Debug.LogError("SoundManager Instance Error");
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// The sounds the title screen needs (BGM0, SE0..SE2) are set in the inspector, and
        /// AssetBundleLoad appends BGM1..BGM11 and SE3..SE20, so an index is the file's number.
        /// </summary>
        public List<AudioClip> BGM = new List<AudioClip>();
        public List<AudioClip> SE = new List<AudioClip>();

        /// <summary>
        /// Set in the inspector; the BGM source loops.
        /// </summary>
        public AudioSource BGMSource;
        public AudioSource SESource;

        private SoundVolume soundVolume = new SoundVolume();

        /// <summary>
        /// Setting it changes the volume of the BGM already playing, as the pause screen does.
        /// </summary>
        public SoundVolume volume
        {
            get { return soundVolume; }
            set
            {
                soundVolume = value;
                BGMSource.volume = soundVolume.Mute ? 0.0f : soundVolume.BGM;
            }
        }

        /// <summary>
        /// Names of the SE indexes.
        /// </summary>
        public static class SE_NAME
        {
            public const int TYPE_TAP_BTN = 0;
            public const int TYPE_CLOSE_BTN = 1;
            public const int TYPE_START_BTN = 2;
        }

        public static class SE_TYPE
        {
            public const int OPTION_DETERMINATION = 0;
            public const int ITEM_BUTTON_CLICK = 0;
            public const int CANCEL = 1;
            public const int START = 2;
            public const int STAMP = 3;
            public const int FIRE = 15;
        }

        /// <summary>
        /// Names of the BGM indexes.
        /// </summary>
        public static class BGM_TYPE
        {
            public const int MENU = 2;
        }

        private void Awake()
        {
            // The copy from a scene loaded later destroys itself, so the first instance survives.
            if (Instance != this)
            {
                Destroy(gameObject);
            }
            else
            {
                DontDestroyOnLoad(gameObject);
            }
        }

        public void PlayBGM(int no)
        {
            BGMSource.volume = soundVolume.Mute ? 0.0f : soundVolume.BGM;
            BGMSource.clip = BGM[no];
            BGMSource.Play();
        }

        public void StopBGM()
        {
            BGMSource.Stop();
        }

        public void PlaySE(int no)
        {
            SESource.volume = soundVolume.Mute ? 0.0f : soundVolume.SE;
            SESource.clip = SE[no];
            SESource.Play();
        }

        public void StopSE()
        {
            SESource.Stop();
        }
    }
}
