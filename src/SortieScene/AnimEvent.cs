/*
 * Animation event receiver that forwards the end of the sortie animation to
 * SortieManager.LoadBattleScene.
 */
using UnityEngine;

namespace SortieScene{
	public class AnimEvent : MonoBehaviour {

		public SortieManager SortieManager;

		public void OnFinishedAnim () {
			SortieManager.LoadBattleScene ();
		}
	}
}
