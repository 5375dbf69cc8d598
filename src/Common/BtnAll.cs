/*
 * Handles UI button taps for the common screens. Most handlers ask the SceneloadManager singleton
 * to switch to a named scene and play a tap sound effect. Others open or destroy window objects
 * under the canvas, quit the application, open an external page in the browser, or unload the
 * active scene after recording it. TapBtnSceneClose writes the PrevScene value into the user save
 * data, and TapBtnPrev later reads it back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Common
{
    public class BtnAll : MonoBehaviour
    {
        /// <summary>
        /// Window prefab that TapBtnContact clones under the canvas, so it must be assigned in the
        /// inspector.
        /// </summary>
        public GameObject ContactUsPanel;

        public void TapOpenWindow(GameObject prefab)
        {
            GameObject obj = Instantiate(prefab);
            // At least one object tagged Canvas must be loaded, or indexing the empty array from
            // FindGameObjectsWithTag throws before the sound plays. Passing false to SetParent
            // keeps the prefab's local position, rotation and scale relative to the canvas instead
            // of its world placement.
            obj.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);

            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_TAP_BTN);
        }

        public void TapCloseWindow(GameObject prefab)
        {
            // The argument is the window object itself, not a prefab asset, and Destroy takes
            // effect at the end of the frame.
            Destroy(prefab);

            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_CLOSE_BTN);
        }

        //ゲーム終了ボタン
        public void TapGameEnd()
        {
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_CLOSE_BTN);

            // Application.Quit is ignored in the editor, so there the close sound is the only
            // visible effect.
            Application.Quit();
        }

        //直前のシーンへ
        public void TapBtnPrev()
        {
            // Goes to the scene name that TapBtnSceneClose last stored, and plays no sound.
            SceneloadManager.Instance.SceneChange(SaveDataManager.USD.PrevScene);
        }

        //シーンを閉じる。
        //基本はMainSceneにシーンを移すが古いシーンは残ったままなので、その対処で作成
        public void TapBtnSceneClose()
        {
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_TAP_BTN);

            // The name is read and saved before unloading, because once the scene is gone it is no
            // longer active and TapBtnPrev could not return to it.
            SaveDataManager.USD.PrevScene = SceneManager.GetActiveScene().name;

            SaveDataManager.WriteUserSaveData();

            SceneManager.UnloadScene(SceneManager.GetActiveScene().name);
        }

        //ホーム画面へ
        public void TapBtnHome()
        {
            SceneloadManager.Instance.SceneChange("Home");
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_TAP_BTN);
        }

        //エリア選択画面へ
        public void TapBtnAreaMap()
        {
            SceneloadManager.Instance.SceneChange("AreaMap");
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_TAP_BTN);
        }

        //お知らせリストへ
        public void TapBtnNewsList()
        {
            SceneloadManager.Instance.SceneChange("NewsList");
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_TAP_BTN);
        }

        //プレゼントボックスへ
        public void TapBtnPresentBox()
        {
            SceneloadManager.Instance.SceneChange("PresentBox");
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_TAP_BTN);
        }

        //格納庫へ
        public void TapBtnHangar()
        {
            SceneloadManager.Instance.SceneChange("Hangar");
        }

        //研究所へ
        public void TapBtnLab()
        {
            // Resets the static gacha number to 1 before requesting the Lab scene.
            Lab.LabManager.NowGachaNo = 1;
            SceneloadManager.Instance.SceneChange("Lab");
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_TAP_BTN);
        }

        //フレンド画面へ
        public void TapBtnFriend()
        {
            SceneloadManager.Instance.SceneChange("FriendAndRecord");
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_TAP_BTN);
        }

        //メタルショップへ
        public void TapBtnMetalShop()
        {
            SceneloadManager.Instance.SceneChange("MetalShop");
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_TAP_BTN);
        }

        //部隊編成へ
        public void TapBtnOrgnization()
        {
            SceneloadManager.Instance.SceneChange("BattleFormation");
        }

        //戦果へ
        public void TapBtnMedal()
        {
            SceneloadManager.Instance.SceneChange("MedalList");
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_TAP_BTN);
        }

        //設定画面へ
        public void TapBtnOption()
        {
            SceneloadManager.Instance.SceneChange("Setting");
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_TAP_BTN);
        }

        //お問い合わせ画面へ
        public void TapBtnContact()
        {
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_TAP_BTN);
            // This overload parents the clone to the first object tagged Canvas and, like
            // TapOpenWindow, keeps its local placement.
            Instantiate(ContactUsPanel, GameObject.FindGameObjectWithTag("Canvas").transform);
        }

        //ヘルプ画面へ
        public void TapBtnHelp()
        {
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_TAP_BTN);
            Application.OpenURL("http://gamestudio.example/guren/help.html");
        }

        public void TapBtnTitle()
        {
            SceneloadManager.Instance.SceneChange("Title");
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_TAP_BTN);
        }


        public void TapBtnStory()
        {
            SceneloadManager.Instance.SceneChange("StoryIntro");
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_TAP_BTN);
        }
        public void TapBtntutrialGacha()
        {
            SceneloadManager.Instance.SceneChange("TutorialGacha");
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_TAP_BTN);
        }

        //デイリーミッション画面へ
        public void TapBtnDailyMission()
        {
             SceneloadManager.Instance.SceneChange("DailyMission");
            SoundManager.Instance.PlaySE(SoundManager.SE_NAME.TYPE_TAP_BTN);
        }

        public void TapBtnUpdate()
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.redLotus");
        }
    }
}
