/*
 * Shows one daily mission row and lets the player claim its reward. Init fills the title, the gift
 * text and the icon from the gift master looked up by the mission's gift id, and enables the
 * receive button when the manager reports the mission's condition met. A tap sends a reward
 * request for the mission id. The reply callback plays a sound and opens a gift popup with an icon
 * chosen by gift type. It then records the claim, saves and asks the scene manager to rebuild the
 * list.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace DailyMission
{
    public class DailyMissionItem : MonoBehaviour {

        public GameObject PresentGetPrefab;
        public Text TitleText;
        public Text GiftText;

        public GiftIcon GiftIcon;

        public Button RecieveButton;

        public MasterDailyMissionHash Master{get;private set;}
        public MasterGiftHash GiftMaster{get;private set;}

        public bool IsCleared{ get;private set;}

        /// <summary>
        /// Set on the first tap and cleared only when the callback finishes or the parts check
        /// stops the claim, so repeated taps send only one request.
        /// </summary>
        bool isPushReloadButton = false;

        public GameObject PartsOverPopup;
        
        public void Init(MasterDailyMissionHash master)
        {
            Master = master;

            TitleText.text = master.title;

            GiftMaster = MasterAccessor.GetGiftMaster(master.giftId);
            // Builds the label as name, "x", then count, so a gift named Bolt with num 3 shows as
            // "Boltx3".
            GiftText.text = GiftMaster.GetGiftName()  +"x"+GiftMaster.num;

            GiftIcon.SetGiftMaster(GiftMaster);

            // The button is only enabled here; when the condition is unmet it keeps the
            // interactable state it already had.
            if(DailyMissionManager.Instance.IsCleared(master.condType,master.condId,master.condValue))
            {
                RecieveButton.interactable = true;
                this.IsCleared = true;
            }
            else
            {
            this.IsCleared = false;
            }
        }

        public void TapGetPresent()
        {
            if (isPushReloadButton) {
                return;
            }
            isPushReloadButton = true;

            if (GiftMaster.type == MasterGiftHash.GIFT_TYPE_PARTS) {
                // The free parts slots must hold every part of the gift, e.g. 50 - 50 = 0 holds
                // none. The claim then stops with a popup instead of asking the server.
                if (SaveDataManager.UserGame.basePartsNum + SaveDataManager.UserGame.adjustPartsNum - SaveDataManager.UserPartsList.Count < GiftMaster.num) {
                    GameObject.Instantiate(PartsOverPopup, GameObject.Find("Canvas").transform);
                    SoundManager.Instance.PlaySE((int)SoundConfig.SEPath.BUZZER);
                    isPushReloadButton = false;
                    return;
                }
            }

            // The id goes as a one-element array, and DailyMissionCallBack runs when the response
            // arrives.
            GetComponent<JsonResponse>().GetDailyMissionReward(new long[]{Master.id}, new JsonResponse.CallbackFunc(DailyMissionCallBack));
            SoundManager.Instance.PlaySE ((int)SoundConfig.SEPath.TAP);
        }

        public void DailyMissionCallBack()
        {
            SoundManager.Instance.PlaySE ((int)SoundConfig.SEPath.ITEMGET);
            var PresentGetObj = Instantiate(PresentGetPrefab);
            PresentGetObj.name = this.name;
            // Passing false keeps the popup's prefab layout under the first object tagged Canvas
            // instead of preserving its world position.
            PresentGetObj.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);
            var text = PresentGetObj.transform.Find("NewsWindow/Contents/ItemNameText").GetComponent<Text>();
            var image = PresentGetObj.transform.Find("NewsWindow/Contents/Image").GetComponent<Image>();
            text.text = GiftMaster.GetGiftName();

            // Metal and rare metal use fixed itemicon names, while items and parts load by the
            // gift's objectId. Any other type leaves the prefab's own sprite.
            if (GiftMaster.type == MasterGiftHash.GIFT_TYPE_METAL) {
                image.sprite = AssetBundleLoad.AssetLoadSprite("itemicon", (1).ToString());
            }else if(GiftMaster.type == MasterGiftHash.GIFT_TYPE_RARE_METAL || GiftMaster.type == MasterGiftHash.GIFT_TYPE_LIMITED_RARE_METAL){
                image.sprite = AssetBundleLoad.AssetLoadSprite("itemicon", (2).ToString());
            }else if(GiftMaster.type == MasterGiftHash.GIFT_TYPE_ITEM){
                image.sprite = AssetBundleLoad.AssetLoadSprite("itemicon", GiftMaster.objectId.ToString());
            }else if(GiftMaster.type == MasterGiftHash.GIFT_TYPE_PARTS){
                image.sprite = AssetBundleLoad.AssetLoadSprite("partsicon", GiftMaster.objectId.ToString());
            }

            // Recorded and written only after the server reply, so the claim persists locally, and the
            // list is built again without this mission.
            SaveDataManager.USD.ClearedDailyMissionIds.Add(Master.id);
            SaveDataManager.WriteUserSaveData();
            ((DailyMissionSceneManager)FindObjectOfType(typeof(DailyMissionSceneManager))).CreateDailyMissionList();
            // Cleared last, after the list rebuild, so this row accepts taps again only once the
            // claim is fully handled.
            isPushReloadButton = false;
        }
    }
}
