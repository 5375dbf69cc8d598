/*
 * Queues level-up results and shows them one at a time. Jobs are added with AddLvUpWindowJob. The
 * coroutine picks the weapon or parts panel for each job, fills it, and waits frame by frame for
 * that panel's OK flag before moving on. After the last job it hides the manager's own GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;

namespace Result {
	public class LvUpPanelManager : MonoBehaviour {

		public LvUpPanel PartsLvUpPanel;
		public LvUpPanel WeaponLvUpPanel;

		private Queue<LvUpWindowJob> jobQueue = new Queue<LvUpWindowJob> ();

		public void AddLvUpWindowJob (MasterPartsHash partsMaster, int exp, int lvBefore, int lvAfter, RoboType target)
		{
			this.jobQueue.Enqueue (new LvUpWindowJob (partsMaster, exp, lvBefore, lvAfter, target));
		}

		public bool HasJob ()
		{
			return this.jobQueue.Count != 0;
		}

		public void ShowLvUpWindow ()
		{
			StartCoroutine ("ShowLvUpWindowCoroutine");
		}

		public IEnumerator ShowLvUpWindowCoroutine ()
		{
			// The queue is enumerated rather than dequeued, so jobs stay in it; enqueuing while
			// this loop runs makes the enumerator throw InvalidOperationException.
			foreach (LvUpWindowJob job in jobQueue) {
				this.PartsLvUpPanel.gameObject.SetActive (false);
				this.WeaponLvUpPanel.gameObject.SetActive (false);
				LvUpPanel panel;
				// Sub and main weapons use the weapon layout; all other types use the parts
				// layout.
				switch (job.PartsMaster.type) {
				case (int)GeneralDefine.PARTS_TYPE_ID.SUB_WEAPON_ID:
				case (int)GeneralDefine.PARTS_TYPE_ID.MAIN_WEAPON_ID:
					panel = this.WeaponLvUpPanel;
					break;
				default:
					panel = this.PartsLvUpPanel;
					break;
				}
				panel.gameObject.SetActive (true);
				panel.Init (job.PartsMaster, job.Exp, job.LvBefore, job.LvAfter, job.Target);
				// yield return null resumes on the next frame, so this polls once per frame until
				// OnClickOk sets the flag.
				while (!panel.IsClickedOk) {
					yield return null;
				}
				// Reset because the same panel is reused for the next job of the same layout and
				// must wait for a fresh click.
				panel.IsClickedOk = false;
			}
			this.gameObject.SetActive (false);
		}


	}
}
