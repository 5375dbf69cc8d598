/*
 * Plays the boss entry cutscene through CutsceneAction with a fixed scene name, after storing the
 * boss index and name in BossEntry's static fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Battle
{
    public class BossEntryAction : CutsceneAction
    {
        private int bossIndex;
        private string bossName;

        public override void SetParams(string[] param)
        {
            //CutsceneActionのパラメータになる
            base.SetParams(new string[]{ "BossEntry_mv" });
            
            bossIndex = int.Parse(param[0]);
            bossName = param[1];
        }

        public override void DoAction()
        {
            // Both values are set before base.DoAction starts loading the scene.
            BossEntry.BossIndex = bossIndex;
            BossEntry.BossName = bossName;
            base.DoAction();
        }
    }
}
