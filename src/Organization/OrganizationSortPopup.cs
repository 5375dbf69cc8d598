/*
 * Lets the player choose a sort type and a sort direction for the formation list, keeping both on
 * SaveDataManager.USD. Start mirrors the saved direction flag onto the two direction buttons and
 * highlights the saved sort type. BtnHighAndLow and BtnSortType change the saved values at once.
 * BtnSortOK writes them to storage, has OrganizationManager refresh its sort label, destroys the
 * popup and reopens the hangar tab.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace Organization
{
	public class OrganizationSortPopup : MonoBehaviour
	{

	public Button BtnSortHigh;
	public Button BtnSortLow;
	public Sprite BtnOnSprite;
	public Sprite BtnOffSprite;
	/// <summary>
	/// Indexed by the integer value of GeneralDefine.SORT_TYPE; every slot must hold a button,
	/// because BtnSortType walks the whole array.
	/// </summary>
	public Button[] BtnSort = new Button[10];


		// Use this for initialization
		void Start ()
		{
			// Only one of the two direction buttons is active at a time, and it is the one
			// matching the saved flag.
			if (SaveDataManager.USD.FormationSortHighFlag == true)
			{
				BtnSortHigh.gameObject.SetActive (true);
				BtnSortLow.gameObject.SetActive (false);
			} else
			{
				BtnSortHigh.gameObject.SetActive (false);
				BtnSortLow.gameObject.SetActive (true);
			}

			BtnSort [(int)SaveDataManager.USD.FormationSortType].image.sprite = BtnOnSprite;
		}

		public void BtnHighAndLow ()
		{
			SoundManager.Instance.PlaySE(0);
			if (SaveDataManager.USD.FormationSortHighFlag == true)
			{
				BtnSortHigh.gameObject.SetActive (false);
				BtnSortLow.gameObject.SetActive (true);
				SaveDataManager.USD.FormationSortHighFlag = false;
			} else
			{
				BtnSortHigh.gameObject.SetActive (true);
				BtnSortLow.gameObject.SetActive (false);
				SaveDataManager.USD.FormationSortHighFlag = true;
			}
		}

		/// <summary>
		/// definition_c.csのSORT_TYPEの値
		/// </summary>
		/// <param name="type">Type.</param>
		public void BtnSortType(int type)
		{
				SoundManager.Instance.PlaySE(0);

			// The raw int is cast without a range check, so type must be a valid SORT_TYPE value
			// and an index inside BtnSort.
			SaveDataManager.USD.FormationSortType = (GeneralDefine.SORT_TYPE)type;

			// Turning every button off before lighting the chosen one leaves exactly one
			// highlighted.
			foreach (Button img in BtnSort)
			{
				img.image.sprite = BtnOffSprite;
			}
			BtnSort [type].image.sprite = BtnOnSprite;
		}

		public void BtnSortOK(GameObject closePrefab)
		{
			SoundManager.Instance.PlaySE(0);
			SaveDataManager.WriteUserSaveData ();

			// Found by object name on each call, so the scene must contain an object named
			// OrganizationManager that carries that component.
			GameObject olgazation = GameObject.Find ("OrganizationManager");
			olgazation.GetComponent<OrganizationManager> ().ChangeBtnSortText ();
			Destroy (closePrefab);
				SoundManager.Instance.PlaySE(1);
				olgazation.GetComponent<OrganizationManager>().TapHangarTab ();
		}
	}
}
