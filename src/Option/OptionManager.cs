/*
 * Fills the option screen with the saved player's name, friend code and paid and free rare-metal
 * counts when it starts. It also issues a continue code: the typed password is checked and then
 * sent through the JsonResponse component on this object. When the callback runs, the issue popup
 * is swapped for one that shows the key and password stored in UserContinue.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
namespace Option
{
    public class OptionManager : MonoBehaviour
    {
        public Text PlayerNameText;
        public Text PlayerIDText;
        public Text RareMetalText;
        public Text FreeRareMetalText;
        public GameObject ContinueCodeIssuePopup;
        public GameObject ContinueCodeDispPopup;
        public Text CodeText;
        public Text PassText;
        private void Start()
        {
            PlayerNameText.text = Common.SaveDataManager.UserGame.name;
            PlayerIDText.text = Common.SaveDataManager.UserGame.friendCode;
            // The format string groups thousands and drops decimals, so 1234567 shows as 1,234,567
            // under a culture that uses commas.
            RareMetalText.text = "有償数　" + string.Format("{0:#,0}",Common.SaveDataManager.UserGame.chargeRareMetal);
            FreeRareMetalText.text = "無償数　" + string.Format("{0:#,0}",Common.SaveDataManager.UserGame.freeRareMetal);
        }
        public void PlaySE(int no)
        {
            Common.SoundManager.Instance.PlaySE(no);
        }

        public void TapBtnContinueCodeIssue(InputField pass)
        {
            // The password must be one or more ASCII letters or digits; an empty string, or one
            // such as "ab-1", plays sound 1 and sends nothing.
            if (!Regex.Match(pass.text, "^[a-zA-Z0-9]+$").Success)
            {
                Common.SoundManager.Instance.PlaySE(1);
                return;
            }
            else
            {
                Common.SoundManager.Instance.PlaySE(0);
                // JsonResponse must sit on this same GameObject, and CodeIssueCallBack is passed
                // as its callback.
                this.GetComponent<Common.JsonResponse>().ContinueCodeIssue(pass.text, new Common.JsonResponse.CallbackFunc(CodeIssueCallBack));
            }
        }

        public void CodeIssueCallBack()
        {
            ContinueCodeIssuePopup.SetActive(false);
            ContinueCodeDispPopup.SetActive(true);
            // The shown key and password are read from UserContinue, not from the input field.
            CodeText.text= Common.SaveDataManager.UserContinue.continueKey;
            PassText.text = Common.SaveDataManager.UserContinue.continuePass;
        }
    }
}
