/*
 * Steps through a fixed tutorial sequence of eleven stages kept in PlayerPrefs under
 * "TutorialProgress". NextTutorial advances and saves the stage and then calls TutorialCheck,
 * which prepares save data for battle stages and loads the stage's scene; odd stages are story
 * scenes.
 */
using UnityEngine;
using SortieScene;

// チュートリアルの進行度に応じてシーン遷移する
namespace Common
{
    public class TutorialManager : MonoBehaviour
    {
        // 呼び出して指定シーンに遷移させる関数(チュートリアル終了時はfalse、継続時はtrueを返す）
        public static bool NextTutorial()
        {
            // チュートリアル開始時は、progress_idを更新した後にシーン遷移
            // TutorialProgressの値を読み込んで、シーン遷移を決める

            var id = PlayerPrefs.GetInt("TutorialProgress");

            id = id + 1;

            // After stage 11 the next call gives 12, so the key is deleted and no scene is loaded;
            // a later call starts again at stage 1.
            if (id > 11)
            {
                // 終了時にキー削除
                PlayerPrefs.DeleteKey("TutorialProgress");
                return false;
            }
            else
            {
                PlayerPrefs.SetInt("TutorialProgress", id);
                PlayerPrefs.Save();
                TutorialCheck();
                return true;
            }

        }

        // progressが変わるたびにシーン遷移する関数
        public static void TutorialCheck()
        {
            // A stored value of 0 or above 11 matches no case, so nothing happens.
            switch (PlayerPrefs.GetInt("TutorialProgress"))
            {
                case 1:
                    SceneloadManager.Instance.SceneChange("Story");
                    break;
                case 2:
                    // Stage 2 uses the S-rank tutorial settings, mission 10002 and both friend
                    // slots before opening Sortie, while stages 4 and 6 go straight to Battle.
                    SaveDataManager.SetSRankTutorialSettings();
                    SaveDataManager.SelectedMissionId = 10002;
                    SortieScene.SortieManager.ShouldShowFriend1 = true;
                    SortieScene.SortieManager.ShouldShowFriend2 = true;
                    SceneloadManager.Instance.SceneChange("Sortie");
                    break;
                case 3:
                    SceneloadManager.Instance.SceneChange("Story");
                    break;
                case 4:
                    SaveDataManager.SetTutorialSettings();
                    SaveDataManager.SelectedMissionId = 10004;
                    SceneloadManager.Instance.SceneChange("Battle");
                    break;
                case 5:
                    SceneloadManager.Instance.SceneChange("Story");
                    break;
                case 6:
                    SaveDataManager.SetTutorialSettings();
                    SaveDataManager.SelectedMissionId = 10006;
                    SceneloadManager.Instance.SceneChange("Battle");
                    break;
                case 7:
                    // The parts setting and parts list are emptied here, before the story scene
                    // and the gacha at stage 8.
                    SaveDataManager.UserPartsSettingMain = new UserPartsSettingHash();
                    SaveDataManager.UserPartsList.Clear();
                    SceneloadManager.Instance.SceneChange("Story");
                    break;
                case 8:
                    SceneloadManager.Instance.SceneChange("TutorialGacha");
                    break;
                case 9:
                    SceneloadManager.Instance.SceneChange("Story");
                    break;
                case 10:
                    SceneloadManager.Instance.SceneChange("Hangar");
                    break;
                case 11:
                    SceneloadManager.Instance.SceneChange("Story");
                    break;
            }
        }
    }
}
