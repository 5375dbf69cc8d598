/*
 * Opens a FriendDetailPopup on the first Canvas and gives it this item's name, from which the
 * popup parses the user id.
 */
using UnityEngine;
using Common;

namespace FriendAndRecord
{
	public class FriendItem : MonoBehaviour
	{
		public GameObject FriendDetailPopup;

		public void TapFriendItem ()
		{
			GameObject newFriendDetailPopup = Instantiate (FriendDetailPopup);
			newFriendDetailPopup.name = this.name;
			newFriendDetailPopup.transform.SetParent (GameObject.FindGameObjectsWithTag ("Canvas") [0].transform, false);

			SoundManager.Instance.PlaySE (0);
		}
	}
}
