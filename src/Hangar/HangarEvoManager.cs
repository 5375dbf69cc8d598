/*
 * Drives the part evolution screen. SelectEvoParts must already be set when Start runs. Start
 * fills the panel with the current and next rank and lists every other owned part with the same
 * partsId and level as material. It also preselects the first such part in SelectMaterialId. The
 * evolve button sends both ids to the server, and its callback removes the used material from
 * every saved setting, clears the selection, logs analytics and loads the evolution_mv scene.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hangar
{
    public class HangarEvoManager : MonoBehaviour
    {
        public RectTransform PartsListIconPrefab;
        public RectTransform content;

        /// <summary>
        /// This class reads it but never sets it, so it must hold a part before Start runs.
        /// </summary>
        public static UserPartsHash SelectEvoParts;
        /// <summary>
        /// Id of the owned part to be used up; 0 means no material is chosen.
        /// </summary>
        public static long SelectMaterialId;

        public Image EvoPartsImage;

        public Text PartsLimitText;
        public Text PartsNameText;

        public Text BeforPartsRankText;
        public Text AfterPartsRankText;

        public Text BeforPartsLvText;
        public Text AfterPartsLvText;

        public Text RequiredMetalText;
        public Text BeforMetalText;
        public Text AfterMetalText;

        public Button BtnEvo;
        public Sprite GraySprite;

        public GameObject NotMaterialText;
        public GoogleAnalyticsV4 googleAnalytics;

        // Start is called before the first frame update
        void Start()
        {
            //容量UI反映
            PartsLimitText.text = SaveDataManager.UserPartsList.Count.ToString() + " / " + (SaveDataManager.UserGame.basePartsNum + SaveDataManager.UserGame.adjustPartsNum).ToString();

            //パーツアイコンの設定
            MasterPartsHash MP = MasterAccessor.GetPartsMaster(SelectEvoParts.partsId);
            EvoPartsImage.sprite = AssetBundleLoad.AssetLoadSprite("partsicon", MP.GetIconId());

            //パネル上の文字の設定
            PartsNameText.text = MP.name + GeneralDefine.RankString[MP.rankId];

            BeforPartsRankText.text = GeneralDefine.RankString[MP.rankId];
            // Shows the current level over the rank's maximum, for example level 12 at a rank with
            // max 20 gives "Lv.12/20".
            BeforPartsLvText.text = "Lv." + SelectEvoParts.lv + "/" + MasterAccessor.GetRankMaster(MP.rankId).maxLv;

            // The after column reads rank rankId + 1, so RankString and the rank master need an
            // entry one rank above the current one.
            AfterPartsRankText.text = GeneralDefine.RankString[MP.rankId + 1];
            // After evolving, the part restarts at level 1, and the new rank's max level is shown
            // in green.
            AfterPartsLvText.text = "Lv.1/<color=#59ffb3>" + MasterAccessor.GetRankMaster(MP.rankId + 1).maxLv + "</color>";

            //最初に表示される次に進化によって消えるパーツIDを取得
            UserPartsHash FirstMaterial = SaveDataManager.UserPartsList.Find(f => f.id != HangarEvoManager.SelectEvoParts.id && f.partsId == HangarEvoManager.SelectEvoParts.partsId && f.lv == HangarEvoManager.SelectEvoParts.lv);
            // The material must be a different part with the same partsId and level. If there is
            // none, 0 makes TapBtnEvo refuse to send a request.
            SelectMaterialId = FirstMaterial != null ? FirstMaterial.id : 0;

            //所持パーツリスト作成
            CreateMaterialPartsList();

        }

        //--------------------------------
        //所持パーツリスト作成
        //--------------------------------
        public void CreateMaterialPartsList()
        {
            //パーツリスト削除
            DeletePartsList();

            //自分以外の同じパーツ一覧リスト作成
            List<UserPartsHash> SamePartsList = new List<UserPartsHash>(SaveDataManager.UserPartsList.FindAll(f => f.id != HangarEvoManager.SelectEvoParts.id && f.partsId == HangarEvoManager.SelectEvoParts.partsId && f.lv == HangarEvoManager.SelectEvoParts.lv));

            //対象のパーツがあった場合
            if (SamePartsList.Count != 0)
            {
                // Each material icon's object name is that part's id.
                for (int i = 0; i < SamePartsList.Count; i++)
                {
                    //複製データと親の設定をして配置
                    RectTransform PartsListIconPrefabClone = Instantiate(PartsListIconPrefab);
                    PartsListIconPrefabClone.SetParent(content, false);
                    PartsListIconPrefabClone.name = SamePartsList[i].id.ToString();

                }

                NotMaterialText.SetActive(false);

            }
            //素材に適したパーツがなかった場合
            else
            {
                // The grey sprite also serves as the disabled state that TapBtnEvo compares
                // against.
                BtnEvo.image.sprite = GraySprite;
                NotMaterialText.SetActive(true);

            }

        }

        //パーツリスト削除
        public void DeletePartsList()
        {

            foreach (Transform n in content.transform)
            {
                Destroy(n.gameObject);
            }
        }

        /// <summary>
        /// When the button is disabled or no material is chosen, this plays sound 1 and stops.
        /// Otherwise it plays sound 0 and sends the request whose callback is EvoPartsCallBack.
        /// </summary>
        public void TapBtnEvo()
        {
            //押せるかチェック
            if (BtnEvo.image.sprite == GraySprite || SelectMaterialId == 0)
            {
                SoundManager.Instance.PlaySE(1);
                return;
            }

            SoundManager.Instance.PlaySE(0);
            GetComponent<JsonResponse>().EvoParts(SelectEvoParts.id, SelectMaterialId, new JsonResponse.CallbackFunc(this.EvoPartsCallBack));
        }

        public void EvoPartsCallBack()
        {
            //交換したパーツを編成から削除
            for (int i = 0; i < SaveDataManager.USD.UserPartsSettingAll.Count; i++)
            {
                UserPartsHash UPH = SaveDataManager.USD.UserPartsSettingAll[i].partsList.Find(f => f.id == HangarEvoManager.SelectMaterialId);
                // If the material's master type is PARTS_TYPE_HEAD, the whole setting is removed;
                // any other type is removed from that setting alone.
                if (UPH != null)
                {
                    //コアなら編成ごと削除
                    if (MasterAccessor.GetPartsMaster(UPH.partsId).type == GeneralDefine.PARTS_TYPE_HEAD)
                        SaveDataManager.USD.UserPartsSettingAll.Remove(SaveDataManager.USD.UserPartsSettingAll[i]);
                    else
                        SaveDataManager.USD.UserPartsSettingAll[i].partsList.Remove(UPH);
                }
            }

            //選択したマテリアルを初期化
            HangarEvoManager.SelectMaterialId = 0;

            //-----GoogleAnalytics-----
            MasterPartsHash MPH = MasterAccessor.GetPartsMaster(HangarEvoManager.SelectEvoParts.partsId);
            // Logs three events, each with count 1: the evolution from the old id to nextPartsId,
            // gaining nextPartsId, and selling the old id.
            googleAnalytics.LogEvent("パーツ", "進化", "パーツID：" + HangarEvoManager.SelectEvoParts.partsId + "　→　パーツID：" + MPH.nextPartsId, 1);
            googleAnalytics.LogEvent("パーツ", "取得", "パーツID：" + MPH.nextPartsId, 1);
            googleAnalytics.LogEvent("パーツ", "売却", "パーツID：" + HangarEvoManager.SelectEvoParts.partsId, 1);

            // The scene change comes last, after the local settings and the selection have been
            // updated.
            SceneloadManager.Instance.SceneChange("evolution_mv");
        }
    }
}
