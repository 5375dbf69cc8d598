/*
 * Fills the help text from the SerifData row whose first column equals the active scene name, and
 * hides the window when its button is tapped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HelpWIndow : MonoBehaviour
{
    public Text HelpSerifText;

    private void Start()
    {

        // The loop stops at the table end or a null scene name; with no match the text keeps its
        // existing value.
        for (int i = 0; i < SerifData.GetLength(0) && SerifData[i,0] != null; i++)
        {
            if (SceneManager.GetActiveScene().name == SerifData[i,0])
            {
                HelpSerifText.text = SerifData[i,1];
                break;
            }
        }
    }

    public void TapBtnHelpWindow()
    {
        Common.SoundManager.Instance.PlaySE(1);
        // The window is only deactivated, and Start does not run again when it is reshown.
        this.gameObject.SetActive(false);
    }

    //[画面名,表示テキスト]
    public static string[,] SerifData = new string[,]
    {
        {"Home","ホーム画面じゃ！\nここで準備を整えるのじゃ" },//ホーム
        {"NewsList","お知らせ画面じゃ！\n最新のお知らせを確認するのじゃ" },//お知らせ
        {"Hangar","格納庫画面じゃ！\nパーツのセットと売却ができるのじゃ" },//格納庫
        {"Development","開発画面じゃ！\nレアメタルを使って新しいパーツをゲットじゃ" },//開発
        {"Battle","対戦画面じゃ！\nユーザーIDを使って仲間と対戦じゃ" },//対戦
        {"Ranking","ランキング画面じゃ！\n自分のランキングを確認じゃ" },//ランキング
        {"WorldMap","ワールドマップ画面じゃ！\nマップを選んで出撃じゃ" },//出撃
        {"MetalShop","レアメタル購入画面じゃ！\nご利用は計画的にじゃ" },//レアメタル購入
        {"Competition","対戦画面じゃ！\nライバルの機体とバトルじゃ" },//闘技場
    }; 
}
