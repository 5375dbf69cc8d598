/*
 * Drives one unit button in the formation list. The button's object name is a number: a core id in
 * the own list, or a user id in the friend and support lists, as chosen by
 * OrganizationManager.NowListState. At start it shows the unit's level and total status, and dims
 * itself if that unit fills the selected slot. Holding it for more than half a second opens a
 * detail popup named after the button. Tapping it places the unit in the selected slot, rebuilds
 * the list and that slot's armour model, and then has OrganizationManager refresh the weapon text
 * and the total status.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Common;

namespace Organization
{
    public class BtnCore : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
    {
        /// <summary>
        /// Indexed by SelectPosition, so position 0 finds AirFrameSub1, 1 finds AirFrameMain and 2
        /// finds AirFrameSub2.
        /// </summary>
        private string[] AirFrames = { "AirFrameSub1", "AirFrameMain", "AirFrameSub2" };

        private GameObject AirFrame;

        //パーツのロングタップ判定に使うフラグ
        private bool PartsLongTapFlag;
        //パーツロングタップの判定に使う押してる時間
        private const float LongTapTime = 0.5f;
        /// <summary>
        /// Seconds held so far; reset on release and after the popup opens.
        /// </summary>
        private float timeElapsed = 0;

        public GameObject AirFrameDetailPopup;

        public Text LvText;
        public Text CpText;


        void Start()
        {
            if (OrganizationManager.NowListState == OrganizationManager.FormationListState.None)
            {
                // Each list is searched once per text; the own list matches on the core part id,
                // the friend and support lists on userId.
                LvText.text = SaveDataManager.USD.UserPartsSettingAll.Find(f => f.GetCoreParts().id == int.Parse(this.name)).combatStatus.totalLv.ToString();
                CpText.text = SaveDataManager.USD.UserPartsSettingAll.Find(f => f.GetCoreParts().id == int.Parse(this.name)).combatStatus.totalStatus.ToString();
            }
            else if (OrganizationManager.NowListState == OrganizationManager.FormationListState.Friend)
            {
                LvText.text = SaveDataManager.FriendFormation.Find(f => f.userId == int.Parse(this.name)).combatStatus.totalLv.ToString();
                CpText.text = SaveDataManager.FriendFormation.Find(f => f.userId == int.Parse(this.name)).combatStatus.totalStatus.ToString();
            }
            else if (OrganizationManager.NowListState == OrganizationManager.FormationListState.Support)
            {
                LvText.text = SaveDataManager.SupportFormation.Find(f => f.userId == int.Parse(this.name)).combatStatus.totalLv.ToString();
                CpText.text = SaveDataManager.SupportFormation.Find(f => f.userId == int.Parse(this.name)).combatStatus.totalStatus.ToString();
            }

            // The unit already placed in the selected slot is drawn at half brightness; the check
            // compares coreId in the own list and userId in the friend and support lists, as the
            // buttons are named.
            if (this.name == (OrganizationManager.NowListState == OrganizationManager.FormationListState.None ? OrganizationManager.OrganizationFormationID[OrganizationManager.SelectPosition].coreId : OrganizationManager.OrganizationFormationID[OrganizationManager.SelectPosition].userId).ToString())
            {
                Image[] images = this.GetComponentsInChildren<Image>();

                for(int i = 0; i < images.Length; i++)
                {
                    // Image colour multiplies the sprite, so 0.5 halves each RGB channel and alpha
                    // stays at 1.
                    images[i].color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                }
            }
        }

        private void Update()
        {
            if (PartsLongTapFlag)
            {
                timeElapsed += Time.deltaTime;

                // The test is strictly greater than 0.5 s; with 0.2 s frames the popup opens on
                // the third frame, at 0.6 s.
                if (timeElapsed > LongTapTime)
                {
                    GameObject go = Instantiate(AirFrameDetailPopup);
                    go.name = this.name;
                    // The popup is placed under the first object tagged Canvas; false keeps its
                    // local layout instead of its world position.
                    go.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);
                    SoundManager.Instance.PlaySE(0);

                    //フラグを折る
                    PartsLongTapFlag = false;
                    timeElapsed = 0;
                }
            }

        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Only starts the timer; Update counts time, and OnPointerUp cancels it.
            PartsLongTapFlag = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            timeElapsed = 0;
            PartsLongTapFlag = false;
        }


        /// <summary>
        /// 汎用コアを倉庫にもどしてタップしたコアをアーマーに装着
        /// </summary>
        public void TapBtnCore()
        {
            // A unit already in any of the three slots is refused with sound 1, including the one
            // in the selected slot; own units are compared by coreId, the others by userId.
            if (OrganizationManager.NowListState == OrganizationManager.FormationListState.None)
            {
                if (OrganizationManager.OrganizationFormationID[0].coreId == int.Parse(this.name)
                || OrganizationManager.OrganizationFormationID[1].coreId == int.Parse(this.name)
                || OrganizationManager.OrganizationFormationID[2].coreId == int.Parse(this.name))
                { 
                    SoundManager.Instance.PlaySE(1);
                    return;
                }
            }
            else
            {
                if (OrganizationManager.OrganizationFormationID[0].userId == int.Parse(this.name)
                || OrganizationManager.OrganizationFormationID[1].userId == int.Parse(this.name)
                || OrganizationManager.OrganizationFormationID[2].userId == int.Parse(this.name))
                {
                    SoundManager.Instance.PlaySE(1);
                    return;
                }
            }

            SoundManager.Instance.PlaySE(0);

            if (OrganizationManager.NowListState == OrganizationManager.FormationListState.None)
            {
                // An own unit stores its core id together with the player's own userId.
                OrganizationManager.OrganizationFormationID[OrganizationManager.SelectPosition].coreId = int.Parse(this.name);
                OrganizationManager.OrganizationFormationID[OrganizationManager.SelectPosition].userId = SaveDataManager.UserGame.userId;
                // The list is rebuilt only after the slot has been written, so the list code reads
                // the new choice.
                GameObject.Find("OrganizationManager").GetComponent<OrganizationManager>().CreateHangarList();
            }
            else
            {
                // A friend or support unit stores that user's id, and its coreId is set to 0.
                OrganizationManager.OrganizationFormationID[OrganizationManager.SelectPosition].userId = int.Parse(this.name);
                OrganizationManager.OrganizationFormationID[OrganizationManager.SelectPosition].coreId = 0;
                if (OrganizationManager.NowListState == OrganizationManager.FormationListState.Friend)
                {
                    GameObject.Find("OrganizationManager").GetComponent<OrganizationManager>().CreateFriendList();
                }
                else
                {
                    GameObject.Find("OrganizationManager").GetComponent<OrganizationManager>().CreateSupportList();
                }
            }

            // GameObject.Find searches by name among active objects, so the slot's frame must be
            // active in the scene.
            AirFrame = GameObject.Find(AirFrames[OrganizationManager.SelectPosition]);
            if (OrganizationManager.NowListState == OrganizationManager.FormationListState.None)
            {
                UserPartsSettingHash userPartsSettingHash = SaveDataManager.USD.UserPartsSettingAll.Find(f => f.GetCoreParts().id == int.Parse(this.name));
                AirFrameCreate.CreateAirFrame(userPartsSettingHash, AirFrame);
                    
            }
            else if (OrganizationManager.NowListState == OrganizationManager.FormationListState.Friend)
            {
                UserPartsSettingHash userPartsSettingHash = SaveDataManager.FriendFormation.Find(f => f.userId == int.Parse(this.name));
                AirFrameCreate.CreateAirFrame(userPartsSettingHash, AirFrame);

            }
            else if (OrganizationManager.NowListState == OrganizationManager.FormationListState.Support)
            {
                UserPartsSettingHash userPartsSettingHash = SaveDataManager.SupportFormation.Find(f => f.userId == int.Parse(this.name));
                AirFrameCreate.CreateAirFrame(userPartsSettingHash, AirFrame);
            }


            // The weapon text and the total status are refreshed last, after both the slot and its
            // model have changed.
            GameObject go = GameObject.Find("OrganizationManager");

            //コアチップのテキストに武装表示する
            go.GetComponent<OrganizationManager>().SpecON();

            go.GetComponent<OrganizationManager>().TotalStatusAllCalculate();

        }

    }
}
