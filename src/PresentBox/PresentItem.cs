/*
 * Script on one present row that claims that single present. TapGetPresent finds the present by
 * the row's name, checks parts capacity and sends its id through JsonResponse.PresentGet.
 * PresentCallBack then shows a popup with the present's name and icon, reports metal or parts
 * gains to PresentBoxManager for analytics, adds the present to the received list, saves, and
 * destroys the row.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace PresentBox
{
	/// <summary>
	/// プレゼントボックススクロールバーにくっついています。
	/// </summary>
	public class PresentItem : MonoBehaviour
	{
		public GameObject MyPrefab;
		public GameObject PresentGetPrefab;
		/// <summary>
		/// Guards against repeated taps; it is cleared on the capacity failure and after the
		/// callback.
		/// </summary>
		bool isPushReloadButton = false;
		public GameObject PartsOverPopup;

		private UserPresentHash GetPresent;

		/// <summary>
		/// プレゼントを受け取る
		/// </summary>
		public void TapGetPresent()
		{
			//▼　多重押し対策
			if (isPushReloadButton) {
				return;
			}
			isPushReloadButton = true;
			
			// PresentBoxManager named the row with the present id; a name that is not an int makes
			// int.Parse throw.
			GetPresent = SaveDataManager.UserPresentList.Find (f => f.id == int.Parse(name));

			//パーツを受け取る場合は、所持数に空きがあるかをチェックする
			if(GetPresent.type == (int)GeneralDefine.GIFT_TYPE_ID.PARTS && (SaveDataManager.UserGame.basePartsNum + SaveDataManager.UserGame.adjustPartsNum - SaveDataManager.UserPartsList.Count) < GetPresent.num)
			{
				// Shown when free slots (base plus adjust minus owned parts) are fewer than this
				// present's num, e.g. 2 free slots against a present of 3 parts.
				Instantiate (PartsOverPopup, GameObject.Find ("Canvas").transform);
				SoundManager.Instance.PlaySE (1);
				isPushReloadButton = false;
				return;
			}

			long[] Id = new long[1];
			Id [0] = GetPresent.id;

			GetComponent<JsonResponse> ().PresentGet (Id, PresentCallBack);
						SoundManager.Instance.PlaySE (0);

		}

		public void PresentCallBack ()
		{
						SoundManager.Instance.PlaySE (6);
			GameObject presentGetPopup = Instantiate (PresentGetPrefab);
			// The popup takes the row's name, so it carries the same present id.
			presentGetPopup.name = this.name;
			presentGetPopup.transform.SetParent (GameObject.FindGameObjectsWithTag ("Canvas") [0].transform, false);

			Text ItemName = presentGetPopup.transform.Find ("NewsWindow/Contents/ItemNameText").GetComponent<Text> ();
			Image ItemImage = presentGetPopup.transform.Find ("NewsWindow/Contents/Image").GetComponent<Image> ();

			// GetPresent is null when the id was not in UserPresentList; the popup still opens
			// with the prefab's text and the row is still destroyed.
			if (GetPresent != null) {
				
				if (GetPresent.type == (int)GeneralDefine.GIFT_TYPE_ID.NORMA_METAL) {
					ItemName.text = "メタル";
					ItemImage.sprite = AssetBundleLoad.AssetLoadSprite ("itemicon", 1.ToString ());

					GameObject.Find ("PresentBoxManager").GetComponent<PresentBoxManager> ().SetEventAnalyticsGetMetal (GetPresent.num);
				} else if (GetPresent.type == (int)GeneralDefine.GIFT_TYPE_ID.RARE_METAL_CHARGE || GetPresent.type == (int)GeneralDefine.GIFT_TYPE_ID.RARE_METAL_FREE) {
					ItemName.text = "レアメタル";
					ItemImage.sprite = AssetBundleLoad.AssetLoadSprite ("itemicon", 2.ToString ());
				} else if (GetPresent.type == (int)GeneralDefine.GIFT_TYPE_ID.ITEM) {
					//該当のアイテム
					MasterItemHash item = SaveDataManager.MasterData.MasterItemList.Find (f => f.id == GetPresent.objectId);
					ItemName.text = item.name;
					ItemImage.sprite = AssetBundleLoad.AssetLoadSprite ("itemicon", item.id.ToString ());

				} else if (GetPresent.type == (int)GeneralDefine.GIFT_TYPE_ID.PARTS) {
					//該当のパーツ
					MasterPartsHash Parts = SaveDataManager.MasterData.MasterPartsList.Find (f => f.id == GetPresent.objectId);
					ItemName.text = Parts.name;
					ItemImage.sprite = AssetBundleLoad.AssetLoadSprite ("partsicon", Parts.GetIconId());

					GameObject.Find ("PresentBoxManager").GetComponent<PresentBoxManager> ().SetEventAnalyticsGetParts (Parts.id);
				}
				SaveDataManager.USD.ReceivedPresentList.Add (GetPresent);
				SaveDataManager.WriteUserSaveData ();
			}

			// Removes the object MyPrefab refers to and releases the tap guard.
			Destroy (MyPrefab);
			isPushReloadButton = false;
		}
	}
}
