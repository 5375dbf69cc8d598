/*
 * Handles a popup that confirms a move to another scene. Yes closes the popup, stores the current
 * scene as the previous one, saves, shows a loading UI under the first object tagged Canvas and
 * loads the scene asynchronously. No closes the popup with a sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using Common;

namespace Hangar
{
	public class MoveAlertPopup : MonoBehaviour
	{
		public GameObject MyPrefab;

		public void TapBtnYes()
		{
			Destroy(MyPrefab);

			SoundManager.Instance.PlaySE(GeneralDefine.SE_BTN_YES);

			// The save is written before loading starts, so PrevScene records the scene being
			// left.
			SaveDataManager.USD.PrevScene = SceneManager.GetActiveScene().name;
			SaveDataManager.WriteUserSaveData();

			// loadingUI生成
			GameObject canvas = GameObject.FindGameObjectsWithTag("Canvas")[0];
			GameObject loading = Instantiate((GameObject)Resources.Load("Prefabs/Common/" + "Loading"), canvas.transform);

			// The target scene name is this object's own name.
			// The loading UI stays until the scene has loaded.
			StartCoroutine(LoadScene(this.name, loading));
		}
		public void TapBtnNo()
		{
			Destroy(MyPrefab);

			SoundManager.Instance.PlaySE(GeneralDefine.SE_BTN_NO);
		}

		public IEnumerator LoadScene(string SceneName, GameObject loading)
		{
			AsyncOperation async = SceneManager.LoadSceneAsync(SceneName);

			// 読み込み完了まで待機
			while (!async.isDone)
			{
				yield return null;
			}
			// Checked once per frame, so the loading UI is removed only once isDone is true.
			Destroy(loading);
		}
	}
}
