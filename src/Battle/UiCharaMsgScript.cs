/*
 * Shows character speech windows during battle. Lines for each character are read from a CSV asset
 * of "id,text" rows and cached under a slot index, together with that character's icon sprite.
 * Slot 0 holds the player's own core-part character and is loaded in Start. ShowMessages stores a
 * batch of Serif requests and restarts MessageCoroutine, which shows each line for ShowTime
 * seconds in either the own or the other character's window. CountCoroutine keeps isSpeaking true
 * for about the batch's length, and new requests arriving in that time are dropped. Instance is a
 * static handle set in Awake and cleared in OnDestroy.
 */
using Common;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Battle
{
    /// <summary>
    /// One line request: CharaId is the slot index in the loaded dictionaries (0 for the player's
    /// own character), and SerifId is the row id in that character's CSV.
    /// </summary>
    public class Serif
    {
        public int CharaId;
        public int SerifId;

        public Serif(int charaId, int serifId)
        {
            CharaId = charaId;
            SerifId = serifId;
        }
    }

    public class UiCharaMsgScript : MonoBehaviour
    {
        public static UiCharaMsgScript Instance { get; private set; }

        public Image MyCharaImage;
        public GameObject MyCharaWindow;
        public Text MyCharaText;
        public GameObject OtherCharaWindow;
        public Text OtherCharaText;
        public Image OtherCharaImage;

        /// <summary>
        /// Slot index maps to a table of line id to raw text. The raw text may hold several
        /// variants separated by '#' and literal "\n" sequences.
        /// </summary>
        private Dictionary<int, Dictionary<int, string>> serif = new Dictionary<int, Dictionary<int, string>>();
        private Dictionary<int, Sprite> charaSprite = new Dictionary<int, Sprite>();
        /// <summary>
        /// Seconds each line stays on screen, also used by CountCoroutine to size the busy period.
        /// </summary>
        private float ShowTime = 4.0f;
        private bool isSpeaking;
        /// <summary>
        /// Written by ShowMessages and read by MessageCoroutine when it starts.
        /// </summary>
        private Serif[] SerifBuffer;

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            Instance = null;
        }

        // Use this for initialization
        void Start() 
        {
            MyCharaWindow.SetActive(false);
            OtherCharaWindow.SetActive(false);
            // The player's character id comes from the core part of the main formation through the
            // parts master. It is stored in slot 0, so a Serif with CharaId 0 means the player's
            // own character.
            var hash = Common.UserAccessor.GetMainUserFormation().GetCoreParts();
            int characterId = Common.MasterAccessor.GetPartsMaster(hash.partsId).characterId;
            LoadSerifFile(characterId, 0);
            // Slot 0 is guaranteed to be present here because the load above either added it or
            // found it already loaded.
            MyCharaImage.sprite = charaSprite[0];
        }

        /// <summary>
        /// Stores the character under a slot equal to its own id, so Serif.CharaId can then be the
        /// character id itself.
        /// </summary>
        public void LoadSerifFile(int charaId)
        {
            LoadSerifFile(charaId, charaId);
        }

        public void LoadSerifFile(int charaId, int index)
        {
            // The check is on the slot, not the character, so loading a different character into a
            // slot that is already used returns without changing anything.
            if (serif.ContainsKey(index))
            {
                // 読み込まれているかの確認
                return;
            }
            // A character id of 0 is resolved to the player's own character, the same way Start
            // does it.
            if (charaId == 0)
            {
                var hash = Common.UserAccessor.GetMainUserFormation().GetCoreParts();
                charaId = Common.MasterAccessor.GetPartsMaster(hash.partsId).characterId;
            }
            TextAsset csv = AssetBundleLoad.AssetLoadCsv("serif", $"chara{charaId}");
            StringReader sr = new StringReader(csv.text);
            var charaSerif = new Dictionary<int, string>();
            // Peek returns -1 at the end of the text. Each non-empty line is split on commas, the
            // first field is parsed as the int id and the second field is the text. So text is cut
            // at its first comma, a repeated id throws from Add, and a non-numeric id throws a
            // FormatException.
            while (sr.Peek() > -1)
            {
                string line = sr.ReadLine();
                if (line != string.Empty)
                {
                    var ary = line.Split(',');
                    charaSerif.Add(int.Parse(ary[0]), ary[1]);
                }
            }
            serif.Add(index, charaSerif);

            // The sprite asset is named by the character id as a string. It is added under the
            // same slot as the lines, so the serif and charaSprite dictionaries stay keyed alike.
            Sprite icon = AssetBundleLoad.AssetLoadSprite("serificon", charaId.ToString());
            charaSprite.Add(index, icon);
        }

        IEnumerator MessageCoroutine()
        {
            // Example: with two requests and ShowTime 4, isSpeaking stays true for 7.9 s, ending
            // just before the last window closes at 8 s. Requests skipped below for missing data
            // still count toward this period.
            StartCoroutine("CountCoroutine", SerifBuffer.Length);
            foreach (Serif serif in SerifBuffer)
            {
                // 条件チェック
                if (!this.serif.ContainsKey(serif.CharaId))
                {
                    Debug.LogError("セリフがロードされていないキャラIDが指定されました。");
                    continue;
                }
                if (!this.serif[serif.CharaId].ContainsKey(serif.SerifId))
                {
                    Debug.LogError("存在しないセリフIDが指定されました。");
                    continue;
                }

                string[] messages = this.serif[serif.CharaId][serif.SerifId].Split('#');
                // Random.Range with ints excludes the upper bound, so any one of the '#'-separated
                // variants can be picked.
                string displayMessage = messages[Random.Range(0, messages.Length)];
                // 改行コードへの変換処理。テキストファイルだとうまくいかないため、ここで変換
                displayMessage = displayMessage.Replace("\\n", "\n");
                if (0 < messages.Length)
                {
                    // メッセージの表示
                    if (serif.CharaId == 0)
                    {
                        MyCharaText.text = displayMessage;
                        MyCharaWindow.SetActive(true);
                    }
                    else
                    {
                        MyCharaImage.gameObject.SetActive(false);
                        OtherCharaImage.sprite = charaSprite[serif.CharaId];
                        OtherCharaText.text = displayMessage;
                        OtherCharaWindow.SetActive(true);
                    }

                    yield return new WaitForSeconds(ShowTime);

                    // Returns to the idle layout (own image visible, both windows closed) before
                    // the next line in the batch.
                    MyCharaImage.gameObject.SetActive(true);
                    MyCharaWindow.SetActive(false);
                    OtherCharaWindow.SetActive(false);
                }
            }
            
        }

        IEnumerator CountCoroutine(int serifCount)
        {
            isSpeaking = true;
            yield return new WaitForSeconds(serifCount * ShowTime - 0.1f);
            isSpeaking = false;
        }

        public void ShowMessage(int charaId, int serifId)
        {
            ShowMessages(new Serif[] { new Serif(charaId, serifId) });
        }

        // charaが0の時は自キャラ、charaIdが含まれているときは他キャラが話しているものとして表示する
        public void ShowMessages(Serif[] serifs)
        {
            // While busy, the whole request is discarded, not queued.
            if (isSpeaking)
            {
                return;
            }
            MyCharaImage.gameObject.SetActive(true);
            MyCharaWindow.SetActive(false);
            OtherCharaWindow.SetActive(false);
            SerifBuffer = serifs;
            // The coroutine is started and stopped by its string name, which is what lets this
            // call end a batch that is still running.
            StopCoroutine("MessageCoroutine");
            StartCoroutine("MessageCoroutine");
        }
    }
}
