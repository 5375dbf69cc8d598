/*
 * Confirms cache clearing: Yes deletes master data and Unity's downloaded asset cache, then closes
 * the panel; No only closes it.
 */
using UnityEngine;
using Common;

namespace Title
{
	public class ClearCachePanel : MonoBehaviour {

		public void OnClickYes(){
			SoundManager.Instance.PlaySE (0);
			SaveDataManager.RemoveMasterData ();
			Debug.Log("ClearCache : " + Caching.ClearCache());
			gameObject.SetActive (false);
		}

		public void OnClickNo(){
			SoundManager.Instance.PlaySE (1);
			gameObject.SetActive (false);
		}
	}
}
