/*
 * Builds one airframe model in the result scene according to Type. It then collects the model's
 * child Animators so PlayShootAnimation can play the Shoot state on all of them, once.
 */
using UnityEngine;
using Common;
using System.Collections.Generic;

namespace Result {
	public class Robo : MonoBehaviour {
		public RoboType Type;

		private Animator[] animators;

		private bool isPlayed;

		// Use this for initialization
		void Start () {
			switch (Type) {
			case RoboType.MAIN:
				AirFrameCreate.CreateMainAirFrame (this.gameObject);
				break;
			case RoboType.WINGMAN1:
				// A userId of 0 marks an empty wingman slot, so nothing is built.
				if (SaveDataManager.USD.Sub1FormationId.userId != 0) {
					AirFrameCreate.CreateAirFrame(UserAccessor.GetSub1UserFormation (), this.gameObject);
				}
				break;
			case RoboType.WINGMAN2:
				if (SaveDataManager.USD.Sub2FormationId.userId != 0) {
					// The second wingman may be one of the player's own formations or a friend's;
					// if the friend's formation is not found, nothing is built.
					if (SaveDataManager.USD.Sub2FormationId.userId == SaveDataManager.USD.User.id) {
						AirFrameCreate.CreateAirFrame (UserAccessor.GetSub2UserFormation (), this.gameObject);
					} else {
						var friendsFormation = UserAccessor.GetFriendsFormation (SaveDataManager.USD.Sub2FormationId.userId);
						if (friendsFormation != null) {
							AirFrameCreate.CreateAirFrame (friendsFormation, this.gameObject);
						}
					}
				}
				break;
			case RoboType.BLACK:
				// BLACK gets an airframe built from an empty parts list.
				AirFrameCreate.CreateAirFrame(new List<UserPartsHash>(), this.gameObject);
				break;
			default:
				break;
			}

			// Collected after building so the Animators of the new model are included.
			animators = gameObject.GetComponentsInChildren<Animator> ();
		}

		public void PlayShootAnimation () {
			// Makes the shot sound and animation play only once per object.
			if (isPlayed) {
				return;
			}

			SoundManager.Instance.PlaySE (4);
			foreach (Animator animator in this.animators) {
				animator.Play ("Shoot");
			}
			isPlayed = true;
		}
	}
}
