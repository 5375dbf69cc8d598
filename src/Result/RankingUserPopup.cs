/*
 * Popup for one entry of SaveDataManager.FriendFormation, chosen by parsing the GameObject's own
 * name as the list index. Start shows that entry's user id, core part id and core icon. The follow
 * and release buttons send a friend register or remove request through a JsonResponse on the same
 * object, and each callback destroys PopupPrefab. The isPushReloadButton flag blocks a second
 * request until a callback runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Common;
using System.Collections.Generic;

namespace Result{

	public class RankingUserPopup : MonoBehaviour {

		//===================================================
		//===========public変数==============================
		//===================================================
		public GameObject PopupPrefab;

		public Image CoreImage;
		public Image RealityIcon;
		public Text UserNameText;
		public Text CoreNameText;
		public Text CPText;
		public Text GPText;

		//===================================================
		//===========private変数=============================
		//===================================================
		private List<UserPartsSettingHash> DispMVPList;
		//また押せるまで押せなくするため
		private bool isPushReloadButton = false;

		//===================================================
		//===========関数始め================================
		//===================================================
		/// <summary>
		/// 初期化処理
		/// </summary>
		private void Start () {
			DispMVPList = SaveDataManager.FriendFormation;

			// The GameObject name must be a decimal integer inside the list range, e.g. "2" for
			// the third entry, or Int32.Parse or the indexer throws.
			UserNameText.text = DispMVPList [Int32.Parse (this.name)].userId.ToString ();
			CoreNameText.text = DispMVPList [Int32.Parse (this.name)].GetCoreParts().partsId.ToString();
			// The sprite key is the core part id as a string, the same value shown in
			// CoreNameText.
			CoreImage.sprite = AssetBundleLoad.AssetLoadSprite ("partsicon", DispMVPList [Int32.Parse (this.name)].GetCoreParts().partsId.ToString());
		}

		public void TapBtnFollow()
		{
			if (isPushReloadButton)
				return;
			// Set before the request so repeated taps return early; only the two callbacks clear
			// it again.
			isPushReloadButton = true;
			// SEの作成
			SoundManager.Instance.PlaySE(0);
			// リクエスト送信
			GetComponent<JsonResponse>().FriendResist(DispMVPList[Int32.Parse(this.name)].userId, FriendResistCallBack);
		}
		public void TapBtnRelease()
		{
			if (isPushReloadButton)
				return;
			isPushReloadButton = true;
			// SEの作成
			SoundManager.Instance.PlaySE(0);

			// Needs a JsonResponse component on this same GameObject, as the follow request does.
			GetComponent<JsonResponse>().FriendRemove(DispMVPList[Int32.Parse(this.name)].userId, FriendRemovetCallBack);
		}

		public void FriendResistCallBack()
		{
			Destroy (PopupPrefab);
			isPushReloadButton = false;
		}
		public void FriendRemovetCallBack()
		{
			Destroy (PopupPrefab);
			isPushReloadButton = false;
		}
	}
}
