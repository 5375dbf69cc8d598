/*
 * Drives one warehouse part icon whose GameObject name is the user part's id. Start parses that
 * name to find the owned part and its master record, then sets the sprite, rank frame, rarity
 * stars and level text, and the lock, evolution, selection and equipped badges; which static
 * selection decides the highlight depends on the active scene. Pointer down and up events feed a
 * timer in Update that opens a detail popup after a half-second hold in the Hangar scene.
 * TapPartsIcon handles a normal tap: it edits the Hangar's current loadout or toggles the part in
 * the sell, strengthen or evolve selection, then asks the matching manager to refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Common;

namespace Hangar
{
    /// <summary>
    /// Implements the pointer handlers only to time long presses; short-tap behaviour lives in
    /// TapPartsIcon, which nothing in this class calls itself.
    /// </summary>
    public class PartsIcon : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public Image PartsImage;
        public Image FrameImage;
        /// <summary>
        /// Start indexes this array from 0 to GeneralDefine.RARITY_MAX - 1, so it must hold at
        /// least RARITY_MAX entries.
        /// </summary>
        public Image[] RareStar = new Image[5];
        public Image LockIconImage;
        public Image EvoIconImage;
        public Image EquipmentIconImage;
        public Image CharaIconImage;
        public Text LvText;

        /// <summary>
        /// Indexed directly by the master part's rankId, so it needs one sprite for every rank id
        /// from 0 up to the highest rank in use.
        /// </summary>
        public Sprite[] RankFrameSprite;
        public Image SelectImage;

        /// <summary>
        /// Set on pointer down and cleared on pointer up or when the popup opens; while it is true,
        /// Update adds frame time to timeElapsed and compares it with LongTapTime.
        /// </summary>
        private bool PartsLongTapFlag = false;
        /// <summary>
        /// Seconds a press must last before the detail popup opens; Update uses a strict
        /// greater-than comparison.
        /// </summary>
        private const float LongTapTime = 0.5f;
        private float timeElapsed = 0;

        public GameObject PartsDetailPopup;
        public GameObject WeaponDetailPopup;
        public GameObject NotForSalePopup;
        public GameObject NotForSaleEquipmentPopup;
        public GameObject Last1Popup;

        public GameObject EquipmentPopup;

        /// <summary>
        /// Cached in Start and read by Update to choose between the weapon and parts detail popups;
        /// TapPartsIcon looks the master record up again into a local of the same name.
        /// </summary>
        MasterPartsHash masterParts;

        private void Start()
        {
            // Badges start hidden, and the checks below switch on only the ones that apply.
            EquipmentIconImage.gameObject.SetActive(false);
            EvoIconImage.gameObject.SetActive(false);
            LockIconImage.gameObject.SetActive(false);
            SelectImage.gameObject.SetActive(false);
            // The icon's name must be a numeric user part id: int.Parse throws on any other name,
            // and if no owned part has that id, thisParts is null and the next line throws.
            UserPartsHash thisParts = SaveDataManager.UserPartsList.Find(f => f.id == int.Parse(this.name));

            masterParts = MasterAccessor.GetPartsMaster(thisParts.partsId);

            PartsImage.sprite = AssetBundleLoad.AssetLoadSprite("partsicon", masterParts.GetIconId());
            FrameImage.sprite = RankFrameSprite[masterParts.rankId];
            // Shows the first rarity stars and hides the rest: with rarity 3 and RARITY_MAX 5,
            // stars 0 to 2 are active and 3 to 4 are hidden.
            for (int i = 0; i < GeneralDefine.RARITY_MAX; i++)
            {
                if (masterParts.rarity > i)
                {
                    RareStar[i].gameObject.SetActive(true);
                }
                else
                {
                    RareStar[i].gameObject.SetActive(false);
                }
            }
            // Shows the current level against the cap for the part's rank; a part at lv 12 whose
            // rank master has maxLv 30 reads "Lv.12/30".
            LvText.text = "Lv." + thisParts.lv + "/" + MasterAccessor.GetRankMaster(masterParts.rankId).maxLv;
            // Only core parts show a character portrait, loaded from the same bundle by character
            // id; every other type hides the portrait.
            if (masterParts.type == (int)GeneralDefine.PARTS_TYPE_ID.CORE_ID)
            {
                CharaIconImage.sprite = AssetBundleLoad.AssetLoadSprite("partsicon", masterParts.characterId.ToString());
            }
            else
            {
                CharaIconImage.gameObject.SetActive(false);
            }
            //パーツのステータスに鍵がかかっている、もしくは出撃中の場合
            if ((thisParts.status & (int)GeneralDefine.PARTS_STATUS.LOCK) != 0 || (thisParts.status & (int)GeneralDefine.PARTS_STATUS.SORTIE) != 0)
            {
                // status is a bit field, and either the LOCK or the SORTIE flag on its own is
                // enough to show the lock badge.
                LockIconImage.gameObject.SetActive(true);
            }
            else
            {
                LockIconImage.gameObject.SetActive(false);
            }
            //パーツのレベルが限界値、かつ最大ランクに到達していない。
            if (thisParts.lv == MasterAccessor.GetRankMaster(masterParts.rankId).maxLv && masterParts.rankId != GeneralDefine.RANK_MAX)
            {
                //進化可能な合成素材があるか判定する
                List<UserPartsHash> materialParts = new List<UserPartsHash>(SaveDataManager.UserPartsList.FindAll(f => f.id != thisParts.id && f.partsId == thisParts.partsId && f.lv == thisParts.lv));
                //進化素材が存在する場合、アイコンを表示する
                if (materialParts.Count != 0)
                {
                    // Evolution needs a part at its rank's maxLv and below RANK_MAX, plus at least
                    // one other owned copy with the same partsId at the same level. Two capped
                    // copies of a part therefore both show the badge, while a single capped copy
                    // does not.
                    EvoIconImage.gameObject.SetActive(true);
                }
            }
            // In the Hangar scene the highlight follows the loadout being edited,
            // HangarManager.NowSettingPartsList, instead of a sell or material selection.
            if(SceneManager.GetActiveScene().name == "Hangar")
            {
                //all equipment check
                if(HangarManager.NowSettingPartsList.Find(f => f.id == thisParts.id) != null)
                {
                    SelectImage.gameObject.SetActive(true);
                    // A part already in the current loadout is highlighted and its id is reported
                    // to HangarManager through TapPartsCheck.
                    GameObject.Find("HangarManager").GetComponent<HangarManager>().TapPartsCheck(thisParts.id);
                }
                else if (masterParts.type != (int)GeneralDefine.PARTS_TYPE_ID.CORE_ID)
                {
                    // A non-core part outside the current loadout is checked against every saved
                    // setting; the badge shows the core character of a setting that holds the part
                    // under a different core from the one being edited.
                    for (int i = 0; i < SaveDataManager.USD.UserPartsSettingAll.Count; i++)
                    {
                        if(SaveDataManager.USD.UserPartsSettingAll[i].partsList.Find(f => f.id == thisParts.id) != null)
                        {
                            // Indexing [0] requires the current loadout to contain a core part. If
                            // several settings qualify, the last one in the loop sets the badge
                            // sprite.
                            if (SaveDataManager.USD.UserPartsSettingAll[i].GetCoreParts().id != UserAccessor.GetSelectTypePartsList(HangarManager.NowSettingPartsList, GeneralDefine.PARTS_TYPE_ID.CORE_ID)[0].id)
                            {
                                EquipmentIconImage.gameObject.SetActive(true);
                                UserPartsHash selectUserParts = SaveDataManager.USD.UserPartsSettingAll[i].GetCoreParts();
                                EquipmentIconImage.sprite = AssetBundleLoad.AssetLoadSprite("hangaricon", MasterAccessor.GetPartsMaster(selectUserParts.partsId).characterId.ToString());
                            }
                        }
                    }
                }
            }
            else if(SceneManager.GetActiveScene().name == "HangarSellParts" || SceneManager.GetActiveScene().name == "HangarStrengthen" || SceneManager.GetActiveScene().name == "HangarEvo")
            {
                // In the sell, strengthen and evolve scenes the highlight mirrors that scene
                // manager's static selection, so an icon created while a selection already exists
                // shows as selected.
                if (SceneManager.GetActiveScene().name == "HangarSellParts")
                {
                    if (HangarSellPartsManager.SelectSellPartsList.Find(f => f.id == thisParts.id) != null)
                    {
                        SelectImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        SelectImage.gameObject.SetActive(false);
                    }
                }
                else if (SceneManager.GetActiveScene().name == "HangarStrengthen")
                {
                    if (HangarStrengthenManager.SelectMaterialPartsList.Find(f => f.id == thisParts.id) != null)
                    {
                        SelectImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        SelectImage.gameObject.SetActive(false);
                    }
                }
                else if (SceneManager.GetActiveScene().name == "HangarEvo")
                {
                    // Evolution keeps one selected material id rather than a list, and 0 means
                    // nothing is selected.
                    if (HangarEvoManager.SelectMaterialId == thisParts.id)
                    {
                        SelectImage.gameObject.SetActive(true);

                        // If the remembered material is now locked or equipped (CheckPartsSell
                        // returns 1 or 2), the highlight is hidden and the selection is reset to
                        // 0.
                        if (thisParts.CheckPartsSell() == 1 || thisParts.CheckPartsSell() == 2)
                        {
                            SelectImage.gameObject.SetActive(false);
                            HangarEvoManager.SelectMaterialId = 0;
                        }
                    }
                    else
                    {
                        SelectImage.gameObject.SetActive(false);
                    }
                }

                //出撃中
                for (int i = 0; i < SaveDataManager.USD.UserPartsSettingAll.Count; i++)
                {
                    if (SaveDataManager.USD.UserPartsSettingAll[i].partsList.Find(f => f.id == thisParts.id) != null)
                    {
                        //パーツが一つの場合は無視
                        if(SaveDataManager.USD.UserPartsSettingAll[i].partsList.Count >= 2)
                        {
                            // Unlike the Hangar branch, any setting with two or more parts marks
                            // this part, whichever core it uses; when several match, the last
                            // one's character wins.
                            EquipmentIconImage.gameObject.SetActive(true);
                            UserPartsHash selectUserParts = SaveDataManager.USD.UserPartsSettingAll[i].GetCoreParts();
                            EquipmentIconImage.sprite = AssetBundleLoad.AssetLoadSprite("hangaricon", MasterAccessor.GetPartsMaster(selectUserParts.partsId).characterId.ToString());
                        }
                    }
                }
                // Parts that cannot be picked (CheckPartsSell 1 or 2) are dimmed by tinting every
                // child Image and Text, this object included, to 0.3 grey. GetComponentsInChildren
                // without includeInactive skips objects that are inactive at this point. The
                // equipment badge's images are then set back to white so the character stays
                // readable.
                if (thisParts.CheckPartsSell() == 1 || thisParts.CheckPartsSell() == 2)
                {
                    Image[] myImage = this.GetComponentsInChildren<Image>();
                    for (int i = 0; i < myImage.Length; i++)
                    {
                        myImage[i].color = new UnityEngine.Color(0.3f, 0.3f, 0.3f, 1);
                    }
                    Text[] myText = this.GetComponentsInChildren<Text>();
                    for (int i = 0; i < myText.Length; i++)
                    {
                        myText[i].color = new UnityEngine.Color(0.3f, 0.3f, 0.3f, 1);
                    }
                    Image[] eqImage = EquipmentIconImage.GetComponentsInChildren<Image>();
                    for (int i = 0; i < eqImage.Length; i++)
                    {
                        eqImage[i].color = new UnityEngine.Color(1, 1, 1, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Long-press timer: while the pointer is held, timeElapsed grows by each frame's
        /// deltaTime. Once it passes LongTapTime in the Hangar scene, a detail popup opens and both
        /// flag and timer reset, so one press opens one popup.
        /// </summary>
        private void Update()
        {
            //倉庫の売却画面で使用されている場合はパーツ概要画面を呼ばない
            if (this.transform.parent.gameObject.name == "SellPartsContent")
                return;

            // Outside the Hangar scene the flag and timer stay set until pointer up, so holding
            // there opens nothing.
            if (PartsLongTapFlag)
            {
                timeElapsed += Time.deltaTime;
                if (timeElapsed > LongTapTime)
                {
                    if (SceneManager.GetActiveScene().name == "Hangar")
                    {
                        GameObject popup;
                        // Main and sub weapons get the weapon detail popup, and every other type
                        // gets the parts popup.
                        if(masterParts.type == (int)GeneralDefine.PARTS_TYPE_ID.SUB_WEAPON_ID || masterParts.type == (int)GeneralDefine.PARTS_TYPE_ID.MAIN_WEAPON_ID)
                        {
                            popup = Instantiate(WeaponDetailPopup);
                        }
                        else
                        {
                            popup = Instantiate(PartsDetailPopup);
                        }
                        // The popup takes this icon's name, so it carries the same user part id.
                        popup.name = this.name;

                        // Parented to the first object tagged Canvas with worldPositionStays
                        // false, keeping its local layout; if no such object exists, the index
                        // throws.
                        popup.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);

                        SoundManager.Instance.PlaySE((int)GeneralDefine.SE.TapPartsIcon);

                        PartsLongTapFlag = false;
                        timeElapsed = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Only arms the timer; timeElapsed is reset by OnPointerUp and after a popup opens, not
        /// here.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            PartsLongTapFlag = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Releasing before LongTapTime cancels the long press; the short tap is handled
            // separately through TapPartsIcon.
            timeElapsed = 0;
            PartsLongTapFlag = false;
        }

        /// <summary>
        /// 倉庫内パーツアイコンをタップしたときに呼ばれる関数
        /// </summary>
        public void TapPartsIcon()
        {
            //倉庫の売却画面で使用されている場合はパーツ概要画面を呼ばない
            if (this.transform.parent.gameObject.name == "SellPartsContent")
                return;

            // Reads the part again by name instead of using Start's data, so the same numeric-name
            // precondition applies and the current status is used.
            UserPartsHash tapParts = SaveDataManager.UserPartsList.Find(f => f.id == int.Parse(this.name));
            MasterPartsHash masterParts = MasterAccessor.GetPartsMaster(tapParts.partsId);

            if (SceneManager.GetActiveScene().name == "Hangar")
            {
                if (masterParts.type == (int)GeneralDefine.PARTS_TYPE_ID.CORE_ID)
                {
                    // Tapping a core hands the switch of the edited loadout to
                    // HangarManager.NowSettingCoreChange; this method does not touch the list for
                    // cores.
                    GameObject.Find("HangarManager").GetComponent<HangarManager>().NowSettingCoreChange(tapParts.id);
                }
                else
                {
                    //選択済みのパーツをタップで解除
                    if (HangarManager.NowSettingPartsList.Find(f => f.id == tapParts.id) != null)
                    {
                        // Deselecting removes the loadout entry matched by master type, not by id.
                        HangarManager.NowSettingPartsList.Remove(HangarManager.NowSettingPartsList.Find(f => MasterAccessor.GetPartsMaster(f.partsId).type == MasterAccessor.GetPartsMaster(tapParts.partsId).type));
                    }
                    else
                    {
                        // A part held by a saved setting under another core opens EquipmentPopup,
                        // named with this part's id, and returns. The loadout stays unchanged, and
                        // the refresh, save and sounds below are skipped.
                        for (int i = 0; i < SaveDataManager.USD.UserPartsSettingAll.Count; i++)
                        {
                            if (SaveDataManager.USD.UserPartsSettingAll[i].partsList.Find(f => f.id == tapParts.id) != null)
                            {
                                if (SaveDataManager.USD.UserPartsSettingAll[i].GetCoreParts().id != UserAccessor.GetSelectTypePartsList(HangarManager.NowSettingPartsList, GeneralDefine.PARTS_TYPE_ID.CORE_ID)[0].id)
                                {
                                    GameObject popup = Instantiate(EquipmentPopup, GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);
                                    popup.name = this.name;
                                    SoundManager.Instance.PlaySE((int)GeneralDefine.SE.TapPartsIcon);
                                    return;
                                }
                            }
                        }
                        // Equipping works by slot: an entry of the same type is removed first, so
                        // the tapped part replaces it instead of sitting beside it.
                        UserPartsHash deleteParts = HangarManager.NowSettingPartsList.Find(f => MasterAccessor.GetPartsMaster(f.partsId).type == MasterAccessor.GetPartsMaster(tapParts.partsId).type);
                        if (deleteParts != null)
                        {
                            HangarManager.NowSettingPartsList.Remove(deleteParts);
                        }
                        HangarManager.NowSettingPartsList.Add(tapParts);

                    }
                    // After any non-core change the air frame is rebuilt and the loadout is saved.
                    // The sound and TapChoiceMenu below also run after a core tap.
                    GameObject.Find("HangarManager").GetComponent<HangarManager>().CreateNowSettingAirFrame();
                    GameObject.Find("HangarManager").GetComponent<HangarManager>().TapBtnSave();
                }
                SoundManager.Instance.PlaySE((int)GeneralDefine.SE.PartsSetSE);
                GameObject.Find("HangarManager").GetComponent<HangarManager>().TapChoiceMenu(masterParts.type);
            }
            else
            {
                // CheckPartsSell decides: 0 allows the scene's selection logic, while 1, 2 and 3
                // only play the refusal sound, and 3 also shows Last1Popup.
                switch (tapParts.CheckPartsSell())
                {
                    case 0:
                        //パーツ売却画面
                        if (SceneManager.GetActiveScene().name == "HangarSellParts")
                        {
                            //選択済みのパーツをタップして解除
                            if (HangarSellPartsManager.SelectSellPartsList.Find(f => f.id == tapParts.id) != null)
                            {
                                HangarSellPartsManager.SelectSellPartsList.Remove(tapParts);
                                SelectImage.gameObject.SetActive(false);
                                SoundManager.Instance.PlaySE((int)GeneralDefine.SE.NoTapSE);
                            }
                            //パーツリストの最後の1つだった場合はスルーする
                            else if ((UserAccessor.GetSelectTypePartsList(SaveDataManager.UserPartsList, (GeneralDefine.PARTS_TYPE_ID)(masterParts.type)).Count - 1) == UserAccessor.GetSelectTypePartsList(HangarSellPartsManager.SelectSellPartsList, (GeneralDefine.PARTS_TYPE_ID)(masterParts.type)).Count)
                            {
                                // Selecting is refused once all but one owned part of this type
                                // are already chosen. With 5 owned parts of a type and 4 selected,
                                // tapping the fifth shows Last1Popup, so one part of the type
                                // stays unselected.
                                Instantiate(Last1Popup, GameObject.FindGameObjectsWithTag("Canvas")[0].transform);
                                SoundManager.Instance.PlaySE((int)GeneralDefine.SE.NoTapSE);
                            }
                            //編成中、アドベンチャー中以外は選択できるようにする
                            else
                            {
                                HangarSellPartsManager.SelectSellPartsList.Add(tapParts);
                                SelectImage.gameObject.SetActive(true);
                                SoundManager.Instance.PlaySE((int)GeneralDefine.SE.TapPartsIcon);
                            }
                        }
                        //パーツ強化画面
                        else if(SceneManager.GetActiveScene().name == "HangarStrengthen")
                        {
                            //選択済みのパーツをタップして解除
                            if (HangarStrengthenManager.SelectMaterialPartsList.Find(f => f.id == tapParts.id) != null)
                            {
                                HangarStrengthenManager.SelectMaterialPartsList.Remove(tapParts);
                                SelectImage.gameObject.SetActive(false);
                                SoundManager.Instance.PlaySE((int)GeneralDefine.SE.NoTapSE);
                            }
                            //強化対象のパーツがレベル上限の場合、それ以上選択できない
                            else
                            {
                                //上限数を超える選択は不可
                                if(HangarStrengthenManager.SelectMaterialPartsList.Count >= HangarStrengthenManager.PartsMaterial_MAX)
                                {
                                    // The material list is capped at PartsMaterial_MAX entries; an
                                    // extra tap returns before ChangeMaterialPartsList runs.
                                    SoundManager.Instance.PlaySE((int)GeneralDefine.SE.NoTapSE);
                                    return;
                                }
                                MasterPartsHash strengthenMasterParts = MasterAccessor.GetPartsMaster(HangarStrengthenManager.SelectStrengthenParts.partsId);

                                // Projects the target's level through its level table lvId from
                                // its own exp plus HangarStrengthenManager.TotalExp.
                                int baseLvStruct = MasterAccessor.GetPartsLv(strengthenMasterParts.lvId, HangarStrengthenManager.SelectStrengthenParts.exp + HangarStrengthenManager.TotalExp);

                                // Once the projected level reaches the rank's maxLv, no more
                                // material is accepted; with maxLv 30 and a projection of 30 the
                                // tap is refused.
                                if (baseLvStruct >= MasterAccessor.GetRankMaster(strengthenMasterParts.rankId).maxLv)
                                {
                                    SoundManager.Instance.PlaySE((int)GeneralDefine.SE.NoTapSE);
                                    return;
                                }
                                else
                                {
                                    HangarStrengthenManager.SelectMaterialPartsList.Add(tapParts);
                                    SelectImage.gameObject.SetActive(true);
                                    SoundManager.Instance.PlaySE((int)GeneralDefine.SE.TapPartsIcon);
                                }
                            }
                            // Reached after a deselect or an accepted add, since refusals return
                            // earlier, so the manager recomputes from the changed list.
                            GameObject.Find("HangarStrengthenManager").GetComponent<HangarStrengthenManager>().ChangeMaterialPartsList();
                        }
                        //パーツ進化画面
                        else if(SceneManager.GetActiveScene().name == "HangarEvo")
                        {
                            // Tapping the selected material again clears it to 0, and tapping
                            // another replaces it. Only the replace path asks the manager to
                            // rebuild its material list.
                            if(HangarEvoManager.SelectMaterialId == tapParts.id)
                            {
                                HangarEvoManager.SelectMaterialId = 0;
                                SelectImage.gameObject.SetActive(false);
                                SoundManager.Instance.PlaySE((int)GeneralDefine.SE.NoTapSE);
                            }
                            else
                            {
                                HangarEvoManager.SelectMaterialId = tapParts.id;
                                SelectImage.gameObject.SetActive(true);
                                SoundManager.Instance.PlaySE((int)GeneralDefine.SE.TapPartsIcon);
                                GameObject.Find("HangarEvoManager").GetComponent<HangarEvoManager>().CreateMaterialPartsList();
                            }
                        }
                        break;
                    case 1:
                        //ロックされています
                        SoundManager.Instance.PlaySE((int)GeneralDefine.SE.NoTapSE);
                        break;
                    case 2:
                        //装備中
                        SoundManager.Instance.PlaySE((int)GeneralDefine.SE.NoTapSE);
                        break;
                    case 3:
                        //一つのパーツは売却／強化できません
                        Instantiate(Last1Popup, GameObject.FindGameObjectsWithTag("Canvas")[0].transform);
                        SoundManager.Instance.PlaySE((int)GeneralDefine.SE.NoTapSE);
                        break;
                }
            }
        }
    }
}
