/*
 * Checks a typed user name against the master NG word list and, if no entry matches, registers the
 * member through the JsonResponse component, whose callback moves to the Home scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using Common;

namespace Common
{
    public class BtnNameRegistration : MonoBehaviour
    {
        public Text NgWordText;

        private string UserName;

        void Start()
        {
            //NGワード判定初期化
            NgWordText.gameObject.SetActive(false);
        }

        //ユーザー名登録
        public void TapBtnNameRegistration(InputField name)
        {
            //入力された文字列が空だった場合、適当な名前を入れる
            if (name.text == string.Empty)
            {
                name.text = "ななしさん";
            }

            // By this point an empty entry has been replaced by the default name, which is also
            // written back into the input field.
            UserName = name.text;

            // Each word is used as a regular expression matched anywhere in the name, so an entry
            // abc rejects xabcx. The first match shows the warning, plays the close sound and
            // returns without registering.
            for (int i = 0; i < SaveDataManager.MasterData.MasterNgWordList.Count; i++)
            {
                if (Regex.IsMatch(UserName, SaveDataManager.MasterData.MasterNgWordList[i].word))
                {
                    //パネルを表示
                    NgWordText.gameObject.SetActive(true);
                    SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_CLOSE_BTN);
                    return;           // ▲ メソッドが終了している
                }
            }

            //ユーザーの新規ID作成
            GetComponent<JsonResponse>().MemberRegistration(UserName, MemberRegistrationCallBack);
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_START_BTN);
        }

        //成功時に呼ばれる
        public void MemberRegistrationCallBack()
        {
            //ユーザー名を登録したらホーム画面に来る
            SceneloadManager.Instance.SceneChange("Home");
        }


    }
}
