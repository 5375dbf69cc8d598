/*
 * Runs the friend screen. Start fills in the user's friend code, the follow count and a follower
 * figure, then opens the friend list window. The two tab buttons swap that window with the search
 * window under WindowParent. A tab whose sprite is BtnSprite[1] counts as active, and tapping an
 * active tab does nothing. Each tab switch destroys the other window by its clone name before
 * creating its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace FriendAndRecord
{
	public class FriendAndRecordManager : MonoBehaviour
	{
		public GameObject FriendWindow;
		public GameObject SearchWindow;
		public GameObject WindowParent;
		public Text UserIdText;			//TOP画面ユーザIDテキスト追加時に使用
		public Text FollowNumText;    	//TOP画面フォロー数テキスト追加時に使用
		public Text FollowerNumText;    //TOP画面被フォロー数テキスト追加時に使用
		public Button BtnTabFriend;  	//フォロー一覧ボタン切り替え用
		public Button BtnTabSearch;  	//フォロー追加ボタン切り替え用
		public Image ArrowFriend;  		//フォロー一覧ボタン》表示切り替え用
		public Image ArrowSearch;  		//フォロー追加ボタン》表示切り替え用
		public Sprite[] BtnSprite;		//ボタン切り替え用スプライト配置用

		// Use this for initialization
		void Start ()
		{
			UserIdText.text = SaveDataManager.UserGame.friendCode;
			FollowNumText.text = SaveDataManager.FriendFormation.Count.ToString();
			// The follower figure is a fixed text rather than a value read from save data.
			FollowerNumText.text = "100";

			//フレンドメインの生成
			GameObject newFriendWindow = Instantiate (FriendWindow);
			newFriendWindow.transform.SetParent (WindowParent.transform, false);
		}

		//フレンドボタンのタップ処理
		public void TapBtnFriend ()
		{
			if (BtnTabFriend.image.sprite == BtnSprite [1]) {
				return;
			}

			//フレンド一覧表示
			Destroy (WindowParent.transform.Find ("SearchWindow(Clone)").gameObject);
			GameObject newFriendWindow = Instantiate (FriendWindow);
			newFriendWindow.transform.SetParent (WindowParent.transform, false);
			
			// The sprite swap marks the friend tab as active, which blocks repeat taps through the
			// check above.
			BtnTabFriend.image.sprite = BtnSprite [1];
			ArrowFriend.gameObject.SetActive (true);
			BtnTabSearch.image.sprite = BtnSprite [0];
			ArrowSearch.gameObject.SetActive (false);
		}

		//チーム検索ボタンのタップ処理
		public void TapBtnSearch ()
		{
			if (BtnTabSearch.image.sprite == BtnSprite [1]) {
				return;
			}
			//サーチメニュー表示
			Destroy (WindowParent.transform.Find ("FriendWindow(Clone)").gameObject);
			GameObject newSearchWindow = Instantiate (SearchWindow);
			newSearchWindow.transform.SetParent (WindowParent.transform, false);
			
			BtnTabFriend.image.sprite = BtnSprite [0];
			ArrowFriend.gameObject.SetActive (false);
			BtnTabSearch.image.sprite = BtnSprite [1];
			ArrowSearch.gameObject.SetActive (true);
		}
	}
}
