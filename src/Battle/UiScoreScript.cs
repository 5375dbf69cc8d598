/*
 * Adds points to GameData.Score and redraws the score as digit sprites, filled from the last image
 * (ones digit) toward the first. Example: with three images, 45 shows 0,4,5 and 1234 shows 2,3,4,
 * dropping the higher digits.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle
{
    public class UiScoreScript : MonoBehaviour
    {
        public Image[] Images;
        public Sprite[] NumSprites;

        // Use this for initialization
        void Start()
        {
            UpdateNumberImages();
        }

        public void AddScore(int score)
        {
            GameData.Score += score;
            UpdateNumberImages();
        }

        private void UpdateNumberImages()
        {
            int score = GameData.Score;
            for (int i = 0; i < Images.Length; i++)
            {
                Images[Images.Length - 1 - i].sprite = NumSprites[score % 10];
                score /= 10;
            }
        }
    }
}
