/*
 * Builds the login bonus screen in Start, then waits for the stamp animation before showing
 * today's reward popup. Start reads the consecutive login count from save data and sorts the
 * monthly CONTINUE rewards so that list index i is day i+1. It then spawns the character, fills
 * today's panel, greys out earlier days and prepares later ones. Finally it either places and
 * plays the stamp or, past the last cell, hides the stamp and schedules the popup. Update polls
 * the stamp animator and schedules the popup once, guarded by PopupFlag. ItemPopupCreate rebuilds
 * today's reward inside the popup and sends an analytics event for some reward types.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace LoginBonus
{
    /// <summary>
    /// ログインボーナスの管理クラス
    /// </summary>
    public class LoginBonusManager : MonoBehaviour
    {
        /// <summary>
        /// Number of day cells on the board: DayItems[0..19] are days 1..20. Both loops in Start
        /// and the 5-by-4 stamp grid rely on this value.
        /// </summary>
        const int MAX_LOGIN_NUM = 20;
        public GameObject ItemPopup;    //アイテム獲得のポップアップ
        public GameObject CharaParent;  //キャラクターをロードする場所
        public GameObject TodayItem;    //当日の報酬
        public GameObject[] DayItems;   //当日以外の報酬

        public GameObject Stamp;        //パネルに押されるハンコ
        private const float StampPosY = -1.4f;    //ハンコの縦位置の移動量
        private const float StampPosX = 1.3f;     //ハンコの横位置の移動量
        public Text MonthText;          //月数を入れるText
        public Text SerifText;          //キャラクターが話す台詞を格納するText
        /// <summary>
        /// Filled from CSV rows whose first column is "1"; CharaSerif20 is filled from rows with
        /// "2". Either stays null if its row is missing, and the random line pick later reads the
        /// Length of whichever one applies.
        /// </summary>
        string[] CharaSerif;            //キャラクターの台詞
        string[] CharaSerif20;          //20日目にキャラクターが話す台詞

        //前回ログインからの日数と合計ログイン日数を入れる
        public int seqLoginNum;
        public int totalLoginNum;


        /// <summary>
        /// Set false in Start and true once Update has scheduled the popup, so the per-frame
        /// animator check fires only once.
        /// </summary>
        private bool PopupFlag;     //一度にポップアップが生成されるのを防ぐ

        public GoogleAnalyticsV4 googleAnalytics;       // GoogleAnalytics送信用スクリプト

        /// <summary>
        /// 初期化処理
        /// </summary>
        void Start()
        {
            //今月のログインボーナスのオブジェクトを取得
            List<Common.MasterLoginBonusHash> monthlyLoginBonus = Common.SaveDataManager.MasterData.MasterLoginBonusList.FindAll(f => f.type == Common.MasterLoginBonusHash.LoginBonusType.CONTINUE);

            //月間ログインボーナスの報酬を連続ログイン日数の若い順にソートする
            monthlyLoginBonus.Sort((a, b) => a.value - b.value);
            
            // Day n sits at DayItems[n - 1] and, after the ascending sort by value above, at
            // monthlyLoginBonus[n - 1]. This holds as long as the master has one CONTINUE entry
            // per day.
            seqLoginNum = Common.SaveDataManager.UserLogin.seqCnt;
            totalLoginNum = Common.SaveDataManager.UserLogin.totalCnt;

            PopupFlag = false;


            // Spawns the character under CharaParent; the serif file loaded next is likewise fixed
            // to chara1.
            Common.CharaCreate.CreateChara(1, 1, 1, 1, 1, 1, CharaParent);

            //ログインしたキャラクターの台詞を読み込む
            TextAsset textDataCSV = Common.AssetBundleLoad.AssetLoadCsv("serif", string.Format("chara" + 1));
            // Each CSV row is split on commas: column 0 is the kind ("1" normal, "2" for the
            // day-20 lines) and column 1 holds several lines joined by '#'. For example, the row
            // 1,A#B#C gives CharaSerif = {A, B, C}. A later row of the same kind overwrites an
            // earlier one, and rows with any other key, such as a blank trailing line, are
            // ignored.
            string[] serifs = textDataCSV.text.Split('\n');
            for (int i = 0; i < serifs.Length; i++)
            {
                string[] line = serifs[i].Split(',');
                if (line[0] == "1")
                    CharaSerif = line[1].Split('#');
                else if (line[0] == "2")
                    CharaSerif20 = line[1].Split('#');
            }

            // Today's cell shows the consecutive-day count and the reward the master assigns to
            // that count. It looks that reward up directly instead of reading monthlyLoginBonus.
            TodayItem.transform.Find("DayText").GetComponent<Text>().text = seqLoginNum.ToString();   //本日の日付をセットする
            var todaygift = Common.MasterAccessor.GetGiftMaster(Common.MasterAccessor.GetLoginBonusMaster(Common.MasterLoginBonusHash.LoginBonusType.CONTINUE, seqLoginNum).giftId); //今日の報酬の詳細を取得
            TodayItem.transform.Find("ItemNum").GetComponent<Text>().text = "×" + todaygift.num.ToString();   //報酬の個数をテキストで表示
            // Picks icon and label by gift type: metal and (limited) rare metal use the fixed item
            // icons "1" and "2", items use their objectId as the icon name, and parts use the
            // parts master's icon and add a rank line. Any other type leaves the prefab's image
            // and name unchanged.
            if(todaygift.type == Common.MasterGiftHash.GIFT_TYPE_METAL)
            {
                TodayItem.transform.Find("ItemImage").GetComponent<Image>().sprite = Common.AssetBundleLoad.AssetLoadSprite("itemicon", 1.ToString());  //. 報酬アイテムの画像を取得
                TodayItem.transform.Find("ItemNameBG/ItemName").GetComponent<Text>().text = "メタル";    //報酬アイテムの名前を表示
            }else if (todaygift.type == Common.MasterGiftHash.GIFT_TYPE_RARE_METAL || todaygift.type == Common.MasterGiftHash.GIFT_TYPE_LIMITED_RARE_METAL)//. 報酬アイテムがレアメタルの時
            {
                TodayItem.transform.Find("ItemImage").GetComponent<Image>().sprite = Common.AssetBundleLoad.AssetLoadSprite("itemicon", 2.ToString());  //. 報酬アイテムの画像を取得
                TodayItem.transform.Find("ItemNameBG/ItemName").GetComponent<Text>().text = "レアメタル";    //報酬アイテムの名前を表示
            }
            else if (todaygift.type == Common.MasterGiftHash.GIFT_TYPE_ITEM)
            {
                TodayItem.transform.Find("ItemImage").GetComponent<Image>().sprite = Common.AssetBundleLoad.AssetLoadSprite("itemicon", todaygift.objectId.ToString());  //. 報酬アイテムの画像を取得
                TodayItem.transform.Find("ItemNameBG/ItemName").GetComponent<Text>().text = Common.MasterAccessor.GetItemMaster(todaygift.objectId).name;    //報酬アイテムの名前を表示
            }
            else if (todaygift.type == Common.MasterGiftHash.GIFT_TYPE_PARTS)
            {
                TodayItem.transform.Find("ItemImage").GetComponent<Image>().sprite = Common.AssetBundleLoad.AssetLoadSprite("partsicon", Common.MasterAccessor.GetPartsMaster(todaygift.objectId).GetIconId());  //. 報酬アイテムの画像を取得
                TodayItem.transform.Find("ItemNameBG/ItemName").GetComponent<Text>().text = Common.MasterAccessor.GetPartsMaster(todaygift.objectId).name;    //報酬アイテムの名前を表示
                // RankString is indexed by the parts' rankId, so rankId must lie within that
                // array.
                TodayItem.transform.Find("ItemNameBG/ItemName").GetComponent<Text>().text += "\nランク" + Common.GeneralDefine.RankString[Common.MasterAccessor.GetPartsMaster(todaygift.objectId).rankId];                 //パーツランクの文字を表示
            }


            //キャラクターのセリフをランダムに選択してセットする
            if (seqLoginNum > MAX_LOGIN_NUM)
                SerifText.text = CharaSerif20[Random.Range(0, CharaSerif20.Length)];
            else
                SerifText.text = CharaSerif[Random.Range(0, CharaSerif.Length)];

            //今月の日付をテキストにセットする
            MonthText.text = System.DateTime.Now.Month.ToString();

            //過去の報酬をすべてロードする
            for (int i = 0; i < seqLoginNum - 1; i++)
            {
                // Past loop: days 1 to seqLoginNum-1 (indices 0 to seqLoginNum-2) are greyed out.
                // The break caps this at the 20 cells, so with seqLoginNum 25 all 20 are greyed.
                if (i >= MAX_LOGIN_NUM)
                    break;

                var imageObjs = DayItems[i].GetComponentsInChildren<Image>();   //Imageコンポーネントをすべて取り出す
                foreach (var obj in imageObjs)
                {
                    // Past cells hide their Next marker entirely and tint every other image, the
                    // stamp image included, to 50% grey. This marks those days as already passed.
                    if (obj.name == "Next")
                        obj.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);  //Nextの画像は透明にする
                    else
                        obj.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);  //それ以外の画像はすべてグレーアウトさせる
                }

                var textObjs = DayItems[i].GetComponentsInChildren<Text>();   //Textコンポーネントをすべて取り出す
                foreach (var obj in textObjs)
                {
                    obj.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);  //テキストの色もグレーアウトさせる
                }
                // The reward for day i+1 comes from the sorted list. The type branches match
                // today's cell, but only the icon and the count are set here, not the name.
                var gift = Common.MasterAccessor.GetGiftMaster(monthlyLoginBonus[i].giftId); //i日目の報酬の詳細を取得

                if (gift.type == Common.MasterGiftHash.GIFT_TYPE_METAL) //報酬がメタルだった場合
                {
                    DayItems[i].transform.Find("ItemImage").GetComponent<Image>().sprite = Common.AssetBundleLoad.AssetLoadSprite("itemicon", 1.ToString());  //報酬のアイテム画像を取得
                }
                else if (gift.type == Common.MasterGiftHash.GIFT_TYPE_RARE_METAL || gift.type == Common.MasterGiftHash.GIFT_TYPE_LIMITED_RARE_METAL)//報酬がレアメタルだった場合
                {
                    DayItems[i].transform.Find("ItemImage").GetComponent<Image>().sprite = Common.AssetBundleLoad.AssetLoadSprite("itemicon", 2.ToString());  //報酬のアイテム画像を取得
                }
                else if (gift.type == Common.MasterGiftHash.GIFT_TYPE_ITEM)//報酬がその他アイテムだった場合
                {
                    DayItems[i].transform.Find("ItemImage").GetComponent<Image>().sprite = Common.AssetBundleLoad.AssetLoadSprite("itemicon", gift.objectId.ToString());  //報酬のアイテム画像を取得
                }
                else if (gift.type == Common.MasterGiftHash.GIFT_TYPE_PARTS)//報酬がパーツだった場合
                {
                    DayItems[i].transform.Find("ItemImage").GetComponent<Image>().sprite = Common.AssetBundleLoad.AssetLoadSprite("partsicon", Common.MasterAccessor.GetPartsMaster(gift.objectId).GetIconId());  //報酬のアイテム画像を取得
                }
                DayItems[i].transform.Find("ItemNum").GetComponent<Text>().text = "×" + gift.num.ToString();   //報酬の個数をテキストで表示
            }

            //未来の報酬をすべてロードする
            for (int i = seqLoginNum - 1; i < MAX_LOGIN_NUM; i++)
            {
                // Future loop: from today's index (seqLoginNum-1) up to 19, each cell's own stamp
                // image is hidden, so today's stamp appears only through the animated Stamp
                // object. When seqLoginNum exceeds 20, the start index is at least 20 and the loop
                // does not run.
                DayItems[i].transform.Find("Stamp").GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, 0.0f);  //スタンプ画像は透明にする
                // Next stays visible only on index seqLoginNum, the cell for tomorrow. For
                // example, on day 3 only DayItems[3] (day 4) keeps it.
                if (i != seqLoginNum)
                {
                    DayItems[i].transform.Find("Next").GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, 0.0f);    //次ページへ移動する画像も透明にする
                }
                var gift = Common.MasterAccessor.GetGiftMaster(monthlyLoginBonus[i].giftId); //i日目の報酬の詳細を取得
                if (gift.type == Common.MasterGiftHash.GIFT_TYPE_METAL) //報酬がメタルだった場合
                {
                    DayItems[i].transform.Find("ItemImage").GetComponent<Image>().sprite = Common.AssetBundleLoad.AssetLoadSprite("itemicon", 1.ToString());  //報酬のアイテム画像を取得
                }
                else if (gift.type == Common.MasterGiftHash.GIFT_TYPE_RARE_METAL || gift.type == Common.MasterGiftHash.GIFT_TYPE_LIMITED_RARE_METAL)//報酬がレアメタルだった場合
                {
                    DayItems[i].transform.Find("ItemImage").GetComponent<Image>().sprite = Common.AssetBundleLoad.AssetLoadSprite("itemicon", 2.ToString());  //報酬のアイテム画像を取得
                }
                else if (gift.type == Common.MasterGiftHash.GIFT_TYPE_ITEM)//報酬がその他アイテムだった場合
                {
                    DayItems[i].transform.Find("ItemImage").GetComponent<Image>().sprite = Common.AssetBundleLoad.AssetLoadSprite("itemicon", gift.objectId.ToString());  //報酬のアイテム画像を取得
                }
                else if (gift.type == Common.MasterGiftHash.GIFT_TYPE_PARTS)//報酬がパーツだった場合
                {
                    DayItems[i].transform.Find("ItemImage").GetComponent<Image>().sprite = Common.AssetBundleLoad.AssetLoadSprite("partsicon", Common.MasterAccessor.GetPartsMaster(gift.objectId).GetIconId());  //報酬のアイテム画像を取得
                }
                DayItems[i].transform.Find("ItemNum").GetComponent<Text>().text = "×" + gift.num.ToString();   //報酬の個数をテキストで表示

            }

            //20日目になるかどうか
            if (seqLoginNum > MAX_LOGIN_NUM)
            {
                //20日目の場合はスタンプを押すアニメーションを再生しない
                OneSecondItemPopupCreate();
                // Beyond 20 days there is no cell to stamp, so the stamp object is switched off
                // and the popup is scheduled here directly.
                Stamp.gameObject.SetActive(false);
            }
            else
            {
                //20日目じゃない場合は、スタンプを押すアニメーションを再生する
                Stamp.transform.Translate((seqLoginNum - 1) % 5 * StampPosX, ((seqLoginNum - 1) / 5) * StampPosY, 0.0f); //ハンコの位置を曜日に基づいたサイズだけ移動する
                // The stamp is first moved from its own position on a 5-column grid: column
                // (n-1)%5 times 1.3 to the right, and row (n-1)/5 times 1.4 down. For day 7,
                // (7-1)%5 = 1 and (7-1)/5 = 1, so it shifts by (1.3, -1.4). Activating it starts
                // its animator, which Update then watches.
                Stamp.gameObject.SetActive(true);   //スタンプオブジェクトをアクティブにして、再生を始める
                Common.SoundManager.Instance.PlaySE(Common.SoundManager.SE_TYPE.STAMP); //スタンプ音再生
            }
        }

        /// <summary>
        /// Runs every frame until the stamp animator's layer 0 state passes normalizedTime 1,
        /// meaning its first full play has ended. It then schedules the popup and sets PopupFlag so
        /// this happens only once.
        /// </summary>
        void Update()
        {
            //連続した日数で遊んだときにハンコのアニメーションが終わったらアイテムゲットのポップアップをだす
            if (!PopupFlag)
            {
                if (Stamp.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f)
                {
                    OneSecondItemPopupCreate();
                    PopupFlag = true;
                }
            }
        }


        /// <summary>
        /// ログインボーナスボタンをタッチしたときに呼ばれる
        /// </summary>
        public void TapLoginBonusBG()
        {
            // Loads the Home scene.
            Common.SceneloadManager.Instance.SceneChange("Home");
        }

        /// <summary>
        /// 一秒後にアイテムポップアップを生成する
        /// </summary>
        public void OneSecondItemPopupCreate()
        {
            // Invoke finds ItemPopupCreate by name on this component after one second. Renaming
            // the method without changing the string stops the popup with no compile error.
            Invoke("ItemPopupCreate", 1.0f);
        }

        /// <summary>
        /// アイテムポップアップを生成する
        /// </summary>
        public void ItemPopupCreate()
        {
            //タップできるように
            GameObject.Find("PopupCanvas/TouchField").GetComponent<Button>().interactable = true;
            // The TouchField button is made interactable just before the popup is built, so taps
            // on the popup canvas are accepted from here on.
            GameObject go;
            go = Instantiate(ItemPopup); //スタンプが押されたらポップアップをだす
            // Passing false keeps the prefab's local layout under PopupCanvas instead of its world
            // position.
            go.transform.SetParent(GameObject.Find("PopupCanvas").transform, false);
            // The title uses the consecutive count; for example, day 5 gives 出勤5日目報酬.
            go.transform.Find("PopupWindow/Contents/LoginPopupTitleText").GetComponent<Text>().text = "出勤" + seqLoginNum + "日目報酬";    //ポップアップのタイトルに連続ログイン日数を入力する
            // Today's gift is fetched again from the master rather than reused from Start.
            var todaygift = Common.MasterAccessor.GetGiftMaster(Common.MasterAccessor.GetLoginBonusMaster(Common.MasterLoginBonusHash.LoginBonusType.CONTINUE, seqLoginNum).giftId); //今日の報酬の詳細を取得

            // Name and count share one label: the name, then " ×" and the count, with parts also
            // getting " / ランク" plus the rank string. Analytics is sent only in the metal branch
            // (count as value) and the parts branch (parts id in the label, value 1).
            if (todaygift.type == Common.MasterGiftHash.GIFT_TYPE_METAL) //報酬がメタルだった場合
            {
                go.transform.Find("PopupWindow/Contents/ItemImage").GetComponent<Image>().sprite = Common.AssetBundleLoad.AssetLoadSprite("itemicon", 1.ToString());  //報酬のアイテム画像を取得
                go.transform.Find("PopupWindow/Contents/LoginPopupItemName").GetComponent<Text>().text = "メタル";   //報酬の名前をテキストで表示
                go.transform.Find("PopupWindow/Contents/LoginPopupItemName").GetComponent<Text>().text += " ×" + todaygift.num.ToString();   //報酬の個数をテキストで表示
                googleAnalytics.LogEvent("メタル", "獲得", "ログインボーナス", todaygift.num);       // GoogleAnalyticsにログインボーナスの記録を送信
            }
            else if (todaygift.type == Common.MasterGiftHash.GIFT_TYPE_RARE_METAL || todaygift.type == Common.MasterGiftHash.GIFT_TYPE_LIMITED_RARE_METAL)//報酬がレアメタルだった場合
            {
                go.transform.Find("PopupWindow/Contents/ItemImage").GetComponent<Image>().sprite = Common.AssetBundleLoad.AssetLoadSprite("itemicon", 2.ToString());  //報酬のアイテム画像を取得
                go.transform.Find("PopupWindow/Contents/LoginPopupItemName").GetComponent<Text>().text = "レアメタル"; //報酬の名前をテキストで表示
                go.transform.Find("PopupWindow/Contents/LoginPopupItemName").GetComponent<Text>().text += " ×" + todaygift.num.ToString();   //報酬の個数をテキストで表示
            }
            else if (todaygift.type == Common.MasterGiftHash.GIFT_TYPE_ITEM)
            {
                go.transform.Find("PopupWindow/Contents/ItemImage").GetComponent<Image>().sprite = Common.AssetBundleLoad.AssetLoadSprite("itemicon", todaygift.objectId.ToString());  //. 報酬アイテムの画像を取得
                go.transform.Find("PopupWindow/Contents/LoginPopupItemName").GetComponent<Text>().text = Common.MasterAccessor.GetItemMaster(todaygift.objectId).name;    //報酬アイテムの名前を表示
                go.transform.Find("PopupWindow/Contents/LoginPopupItemName").GetComponent<Text>().text += " ×" + todaygift.num.ToString();   //報酬の個数をテキストで表示
            }
            else if (todaygift.type == Common.MasterGiftHash.GIFT_TYPE_PARTS)
            {
                go.transform.Find("PopupWindow/Contents/ItemImage").GetComponent<Image>().sprite = Common.AssetBundleLoad.AssetLoadSprite("partsicon", Common.MasterAccessor.GetPartsMaster(todaygift.objectId).GetIconId());  //. 報酬アイテムの画像を取得
                go.transform.Find("PopupWindow/Contents/LoginPopupItemName").GetComponent<Text>().text = Common.MasterAccessor.GetPartsMaster(todaygift.objectId).name;    //報酬アイテムの名前を表示
                go.transform.Find("PopupWindow/Contents/LoginPopupItemName").GetComponent<Text>().text += " / ランク" + Common.GeneralDefine.RankString[Common.MasterAccessor.GetPartsMaster(todaygift.objectId).rankId];  //パーツランクの文字を表示
                go.transform.Find("PopupWindow/Contents/LoginPopupItemName").GetComponent<Text>().text += " ×" + todaygift.num.ToString();   //報酬の個数をテキストで表示
                googleAnalytics.LogEvent("パーツ", "獲得", "パーツID：" + todaygift.objectId, 1);       // GoogleAnalyticsにログインボーナスの記録を送信
            }
        }

    }
}
