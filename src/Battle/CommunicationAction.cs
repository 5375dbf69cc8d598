/*
 * Shows a sequence of character messages, each given as a pair of parameters: message scene
 * number, then message index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    public class CommunicationAction : Action
    {
        private string[] param;

        public override void SetParams(string[] param)
        {
            this.param = param;
            // Each pair's file is loaded during SetParams, so a scene listed twice is loaded
            // twice.
            for(int i = 0; i < param.Length; i += 2)
            {
                int scene = int.Parse(param[i]);
                UiCharaMsgScript.Instance.LoadSerifFile(scene);
            }
        }

        public override void DoAction()
        {
            // Example: {"0","6","1","2"} yields Serif(0,6) then Serif(1,2). Parameters must come
            // in pairs.
            List<Serif> serifes = new List<Serif>();
            for (int i = 0; i < param.Length; i += 2)
            {
                int scene = int.Parse(param[i]);
                int index = int.Parse(param[i + 1]);
                serifes.Add(new Serif(scene, index));
            }

            UiCharaMsgScript.Instance.ShowMessages(serifes.ToArray());
            // Marked finished right after the messages are handed over.
            IsFinished = true;
        }

    }
}
