/*
 * Builds the scrollable friend list. Each build first destroys the existing rows under content,
 * then copies and sorts the saved friend formations and puts the player's own main formation
 * first. It then clones one row from the FriendItem template per entry. Each row shows a name,
 * level and status totals, an airframe name and two icons from the "partsicon" asset bundle,
 * chosen from the part master of the first core-type part in that formation. Start builds the list
 * once, and FriendListCreate can be called again to rebuild it.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FriendAndRecord
{
    public class FriendWindow : MonoBehaviour
    {
        public RectTransform FriendItem;
        public RectTransform content;

        // Start is called before the first frame update
        void Start()
        {
            FriendListCreate();
        }

        //----------------------------------------
        //友達リスト作成
        //----------------------------------------
        public void FriendListCreate()
        {
            FriendListDelete();
            // The saved list is copied into a new List, so the sort and insert below leave
            // SaveDataManager.FriendFormation in its saved order.
            List<UserPartsSettingHash> FriendFormationSort = new List<UserPartsSettingHash>(SaveDataManager.FriendFormation);
            // Sorts by userId, highest first: comparing ids 5 and 9 gives 9 - 5 = 4, so 9 goes
            // ahead of 5.
            FriendFormationSort.Sort((a, b) => (int)b.userId - (int)a.userId);
            //自分の機体データを取り出してリストに加える
            UserPartsSettingHash MainFormation = SaveDataManager.UserPartsSettingMain;
            // Index 0 now always holds the player's own entry, which the i == 0 branch below
            // relies on.
            FriendFormationSort.Insert(0, MainFormation);
            for (int i = 0; i < FriendFormationSort.Count; i++)
            {
                //複製データと親の設定をして配置
                RectTransform FriendItemPrefab = Instantiate(FriendItem);
                FriendItemPrefab.SetParent(content, false);

                if (i == 0)
                {
                    // The player's own row takes its name from the user's game data rather than
                    // from the formation, and it gets the highlighted background.
                    FriendItemPrefab.Find("UserName").GetComponent<Text>().text = SaveDataManager.UserGame.name;
                    FriendItemPrefab.GetComponent<Image>().sprite = Resources.Load<Sprite>("Graphics/UI/9patch_user_list_emphasis");
                }
                else
                {
                    FriendItemPrefab.Find("UserName").GetComponent<Text>().text = FriendFormationSort[i].name;
                }
                // Each row's object name is that entry's userId.
                FriendItemPrefab.name = FriendFormationSort[i].userId.ToString();
                FriendItemPrefab.Find("TotalLv/TotalLvNum").GetComponent<Text>().text = FriendFormationSort[i].combatStatus.totalLv.ToString();
                FriendItemPrefab.Find("TotalStatus/TotalStatusNum").GetComponent<Text>().text = FriendFormationSort[i].combatStatus.totalStatus.ToString();
                FriendItemPrefab.Find("AirFrameName").GetComponent<Text>().text = "機体名：" + FriendFormationSort[i].combatStatus.coreName;
				// Both icons come from the first core-type part of the formation.
				List<UserPartsHash> CoreList = UserAccessor.GetSelectTypePartsList(FriendFormationSort[i].partsList, GeneralDefine.PARTS_TYPE_ID.CORE_ID);
				MasterPartsHash MPC = MasterAccessor.GetPartsMaster(CoreList[0].partsId);
		        FriendItemPrefab.Find("CharaIcon").GetComponent<Image>().sprite = AssetBundleLoad.AssetLoadSprite ("partsicon", MPC.characterId.ToString ());
                FriendItemPrefab.Find("AirframeFrame/AirframeImage").GetComponent<Image>().sprite = AssetBundleLoad.AssetLoadSprite("partsicon", MPC.GetIconId());

            }

        }
        //リストを全消しにする(スクロールビューを再配置する時用)
        public void FriendListDelete()
        {

            // Destroys every row under content so that a rebuild does not stack new rows on old
            // ones.
            foreach (Transform n in content.transform)
            {
                Destroy(n.gameObject);
            }
        }
    }
}
