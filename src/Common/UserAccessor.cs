/*
 * Static helpers over the player's save data in SaveDataManager, covering missions, parts, items,
 * friends, formations and per-level part stats. The stat getters pass a part's float min and max
 * and its LvType curve id to MasterAccessor.GetPartsStatus. The display getters cast those results
 * to int and scale roll and speed first. The mission and item helpers build an unsaved default
 * record on a miss, while the other Find-based lookups return null.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;

namespace Common
{
	public static class UserAccessor
	{

		//指定したパーツのタイプのパーツリストを取得します
		public static List<UserPartsHash> GetSelectTypePartsList(List<UserPartsHash> searchPartslist, GeneralDefine.PARTS_TYPE_ID selectTypeId)
		{
			// Uses the same filter as MasterAccessor.GetSelectTypePartsList: it keeps input order
			// and needs a parts master row for each partsId. UserPartsHash.CheckPartsSell and
			// UserPartsSettingHash use this copy.
			List<UserPartsHash> resultList = new List<UserPartsHash>();
				
			for(int i = 0; i < searchPartslist.Count; i++){
				int selectPartsType = SaveDataManager.MasterData.MasterPartsList.Find(f=>f.id == searchPartslist[i].partsId).type;
				if(selectPartsType == (int)selectTypeId){
					resultList.Add(searchPartslist[i]);
				}
			}
			
			return resultList;
		}

		//プレイヤーのメインオブジェクト取得
		public static UserPartsSettingHash GetMainUserFormation()
		{	
			return SaveDataManager.UserPartsSettingMain;
		}


		// missionIdに対応するUserMissionを返す
		// 指定したIdに対するクリア情報が無い場合は
		// MissionIdにIDのみを格納し、ClearNum, BestTimeは0が格納された、
		// ClearDataを返す。
		public static UserMissionHash GetUserMissionByMissionId(int id)
		{
			// Unlike GetUserMission, a miss never yields null; instead a record with zero clears,
			// time and score and empty "[]" id lists is built. That record is not added to
			// UserMissionList, so each miss builds a new one and changes to it are not kept there.
			UserMissionHash userMissionHash = SaveDataManager.UserMissionList.Find(f=>f.stageId == id);

			//失敗したら新規作成
			if(userMissionHash == null){
				userMissionHash = new UserMissionHash();
				userMissionHash.userId = SaveDataManager.UserGame.userId;
				userMissionHash.stageId = id;
				userMissionHash.clearNum = 0;
				userMissionHash.bestTime = 0;
				userMissionHash.highScore = 0;
				userMissionHash.clearStarIds = "[]";
				userMissionHash.clearStarIdIntValues = new int[]{};
				userMissionHash.clearRewardIds = "[]";
				userMissionHash.clearRewardIdIntValues = new int[]{};
			}
			
			return userMissionHash;
		}

		//IDからユーザーミッションパラメーターを取得する
		public static UserMissionHash GetUserMission(int missionId)
		{
			return SaveDataManager.UserMissionList.Find(f=>f.stageId == missionId);
		}

		//選択されたUserMissionを取得
		public static UserMissionHash GetSelectedUserMission()
		{
			return SaveDataManager.UserMissionList.Find(f=>f.stageId == SaveDataManager.SelectedMissionId);
		}

		public static UserPartsHash GetUserParts(long id)
		{
			return SaveDataManager.UserPartsList.Find(f=>f.id == id);
		}

		public static UserPartsSettingHash GetSub1UserFormation()
		{
			// Matches a setting by its core part's id against Sub1FormationId.coreId. GetCoreParts
			// returns null for a setting without a core part, and reading .id on null then throws,
			// so every setting in the list needs a core part.
			return SaveDataManager.USD.UserPartsSettingAll.Find(f=>f.GetCoreParts().id == SaveDataManager.USD.Sub1FormationId.coreId);
		}
		
		public static UserPartsSettingHash GetSub2UserFormation()
		{
			// Same match as the Sub1 lookup, using Sub2FormationId.coreId.
			return SaveDataManager.USD.UserPartsSettingAll.Find(f=>f.GetCoreParts().id == SaveDataManager.USD.Sub2FormationId.coreId);
		}

		//idから、フレンドかどうかチェックする
		public static bool IsFriend(long userId)
		{
			// Matches the argument against each friend row's userId field, not its targetUserId.
			return SaveDataManager.UserFriendList.Find(f=>f.userId == userId) != null;
		}

		//各種表示値取得
		#region DISPLAY_VALUE
		//指定したIDのフレンドからパーツセッティングを返す
		//無ければnull
		public static UserPartsSettingHash GetFriendsFormation(long friendUserId)
		{		
			return SaveDataManager.FriendFormation.Find(f=>f.userId == friendUserId);
		}

		public static UserPartsHash GetMainRoboWeapon(){
			// Returns the first part in the main formation whose master type is MAIN_WEAPON_ID, or
			// null. Each part's master row is read directly, so that row must exist.
			return GetMainUserFormation().partsList.Find(f=>MasterAccessor.GetPartsMaster(f.partsId).type 
					== (int)GeneralDefine.PARTS_TYPE_ID.MAIN_WEAPON_ID);
		}

		public static UserPartsHash GetMainFighterWeapon(){
			// Same as GetMainRoboWeapon, but matches SUB_WEAPON_ID.
			return GetMainUserFormation().partsList.Find(f=>MasterAccessor.GetPartsMaster(f.partsId).type 
					== (int)GeneralDefine.PARTS_TYPE_ID.SUB_WEAPON_ID);
		}

		public static UserPartsHash GetParts(long id)
		{
			// Same lookup as GetUserParts.
			return SaveDataManager.UserPartsList.Find(f=>f.id == id);
		}
		

		public static float GetPartsHp(int partsId, int lv)
		{
			MasterPartsHash mph = MasterAccessor.GetPartsMaster(partsId);
			// Uses hpLvType as the curve id together with the float min and max. A curve value of
			// 0.5 gives the midpoint, so 150 for a min of 100 and a max of 200.
			return MasterAccessor.GetPartsStatus(mph.hpLvType, mph.minHpFloat, mph.maxHpFloat, lv);
		}

		public static float GetPartsEn(int partsId, int lv)
		{
			MasterPartsHash mph = MasterAccessor.GetPartsMaster(partsId);
			return MasterAccessor.GetPartsStatus(mph.enLvType, mph.minEnFloat, mph.maxEnFloat, lv);
		}

		public static float GetPartsArmor(int partsId, int lv)
		{
			MasterPartsHash mph = MasterAccessor.GetPartsMaster(partsId);
			return MasterAccessor.GetPartsStatus(mph.armorLvType, mph.minArmorFloat, mph.maxArmorFloat, lv);
		}


		public static float GetPartsRoll(int partsId, int lv)
		{
			MasterPartsHash mph = MasterAccessor.GetPartsMaster(partsId);
			return MasterAccessor.GetPartsStatus(mph.rollLvType, mph.minRollFloat, mph.maxRollFloat, lv);
		}


		public static float GetPartsAttack(int partsId, int lv)
		{
			MasterPartsHash mph = MasterAccessor.GetPartsMaster(partsId);
			return MasterAccessor.GetPartsStatus(mph.attackLvType, mph.minAttackFloat, mph.maxAttackFloat, lv);
		}


		public static float GetPartsSpeed(int partsId, int lv)
		{
			MasterPartsHash mph = MasterAccessor.GetPartsMaster(partsId);
			return MasterAccessor.GetPartsStatus(mph.speedLvType, mph.minSpeedFloat, mph.maxSpeedFloat, lv);
		}


		public static int GetDisplayPartsHp(int partsId, int lv)
		{
			// The cast truncates toward zero, so 125.9 is shown as 125.
			return (int)GetPartsHp(partsId, lv);
		}

		public static float GetDisplayPartsEn(int partsId, int lv)
		{
			// Returns a float, but the value is truncated to a whole number first.
			return (int)GetPartsEn(partsId, lv);
		}

		public static float GetDisplayPartsArmor(int partsId, int lv)
		{
			return (int)GetPartsArmor(partsId, lv);
		}

		public static float GetDisplayPartsRoll(int partsId, int lv)
		{
			// Scaling before truncation keeps fractional roll visible as digits in the displayed
			// number.
			return (int)(GetPartsRoll(partsId, lv) * GeneralDefine.DISPLAY_ROLL_COEFFICIENT);
		}

		public static float GetDisplayPartsAttack(int partsId, int lv)
		{
			return (int)GetPartsAttack(partsId, lv);
		}
		
		public static float GetDisplayPartsSpeed(int partsId, int lv)
		{
			// Works like roll: the value is scaled by DISPLAY_SPEED_COEFFICIENT and then
			// truncated.
			return (int)(GetPartsSpeed(partsId, lv) * GeneralDefine.DISPLAY_SPEED_COEFFICIENT);
		}
		#endregion DISPLAY_VALUE

		//GetUserItem
		public static UserItemHash GetUserItem(long itemId)
		{
			// On a miss, returns a new record with num 0 for this user and item. That record is
			// not added to UserItemList, so changes to it are not kept there.
			UserItemHash userItemHash = SaveDataManager.UserItemList.Find(f=>f.itemId == itemId);
			
			//失敗したら新規作成
			if(userItemHash == null){
				userItemHash = new UserItemHash();
				userItemHash.userId = SaveDataManager.UserGame.userId;
				userItemHash.itemId = itemId;
				userItemHash.num = 0;
			}
			
			return userItemHash;
		}
	}
}
