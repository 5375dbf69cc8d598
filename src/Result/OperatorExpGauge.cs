/*
 * Holds the objects of an experience gauge and level display, and SetLevel writes a level number
 * into digit images.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Common;

namespace Result
{
    public class OperatorExpGauge : MonoBehaviour
    {
        private const float ANIMATION_TIME = 1f;

		public GameObject NormalGaugeObj;
        public Slider ExpSlider;
        public Sprite[] NumberSprites;
        public Image[] LvSprites;

		public GameObject MaxGaugeObj;
		public Text Text;

		void Start()
		{
		}

		public void AddExp(int exp)
		{
			StartCoroutine ("AddExpCoroutine",exp);
		}

		IEnumerator AddExpCoroutine ( int exp)
		{
			yield return null;
		}


		private void SetLevel(int lv)
		{
			
			// LvSprites[0] gets the ones digit, [1] the tens and so on; e.g. lv 42 with three
			// images shows 2, 4, 0. Digits beyond the array length are dropped.
			for (int a = 0; a < LvSprites.Length; a++)
			{
				LvSprites[a].sprite = NumberSprites[lv % 10];
				lv = lv / 10;
			}
		}
	}
}
