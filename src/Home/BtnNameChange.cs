/*
 * Name change dialog. Start fills the field with the current user name, and the button rejects
 * names that match any NG word pattern before sending the name to the server. The callback updates
 * the home header's name and destroys the dialog prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using Common;

namespace Home
{
    public class BtnNameChange : MonoBehaviour
    {
        public GameObject Prefab;
        public InputField NameIF;
        public Text NgWordText;

        void Start()
        {
            NameIF.text = SaveDataManager.UserGame.name;
            NgWordText.gameObject.SetActive(false);
        }

        public void TapBtnNameChange()
        {
            // An empty entry falls back to the current name, so an empty submit resends the
            // existing name.
            if (NameIF.text == string.Empty)
            {
                NameIF.text = SaveDataManager.UserGame.name;
            }

            for (int i = 0; i < SaveDataManager.MasterData.MasterNgWordList.Count; i++)
            {
                // Each NG word is used as a regular expression, so a match anywhere in the name
                // rejects it, and metacharacters in a word act as regex syntax.
                if (Regex.IsMatch(NameIF.text, SaveDataManager.MasterData.MasterNgWordList[i].word))
                {
                    NgWordText.gameObject.SetActive(true);
                    SoundManager.Instance.PlaySE((int)GeneralDefine.SE.NoTapSE);
                    return;
                }
            }
            SoundManager.Instance.PlaySE((int)GeneralDefine.SE.TapBtnSE);
            GetComponent<JsonResponse>().NameEdit(NameIF.text, NameEditCallBack);
        }

        public void NameEditCallBack()
        {
            GameObject.Find("Canvas/SafeArea/HomeHeader/UserNameText").GetComponent<Text>().text = SaveDataManager.UserGame.name;
            Destroy(Prefab);
        }
    }
}
