/*
 * Static lookups into the master tables held in SaveDataManager.MasterData. Most methods scan a
 * list with List.Find, which returns the first match in list order or null, so callers must handle
 * null; the FindAll-based ones return empty collections instead. GetPartsLv maps exp to a level
 * through the parts-level table. GetPartsStatus maps a level to a stat value through the
 * level-curve table.
 */
using System.Collections.Generic;
using System.Linq;
using Common;

namespace Common
{
	public static class MasterAccessor
	{	
		//パーツIDからパーツマスターの情報を取得する
		public static MasterPartsHash GetPartsMaster(int partsId)
		{
			return SaveDataManager.MasterData.MasterPartsList.Find(f=>f.id == partsId);
		}

		public static MasterItemHash GetItemMaster(int itemId)
		{
			return SaveDataManager.MasterData.MasterItemList.Find(f=>f.id == itemId);
		}
		
		public static MasterGiftHash GetGiftMaster(int giftId)
		{
			return SaveDataManager.MasterData.MasterGiftList.Find(f=>f.id == giftId);
		}

		public static MasterLoginBonusHash GetLoginBonusMaster(int type, int loginNum)
		{
			// Narrows to rows of the given type, then returns the first row whose value equals
			// loginNum, or null. This is the same as one Find on both conditions.
			List<MasterLoginBonusHash> listTemp = SaveDataManager.MasterData.MasterLoginBonusList.FindAll(f=>f.type == type);
			return listTemp.Find(f=>f.value == loginNum);
		}

		public static MasterCombineExpHash GetCombineExpMaster(int id, int baseLv)
		{
			// Rows are keyed by the id and baseLv pair, and the first match or null is returned.
			List<MasterCombineExpHash> listTemp = SaveDataManager.MasterData.MasterCombineExpList.FindAll(f=>f.id == id);
			return listTemp.Find(f=>f.baseLv == baseLv);
		}

		public static MasterCombinePriceHash GetCombinePriceMaster(int id, int baseLv)
		{
			// Same id and baseLv pair lookup as the combine exp table.
			List<MasterCombinePriceHash> listTemp = SaveDataManager.MasterData.MasterCombinePriceList.FindAll(f=>f.id == id);
			return listTemp.Find(f=>f.baseLv == baseLv);
		}

		public static MasterWeaponParamHash GetWeaponParamMaster(int weaponParamId)
		{
			return SaveDataManager.MasterData.MasterWeaponParamList.Find(f=>f.id == weaponParamId);
		}
		
		public static MasterPartsLvHash GetPartsLvMaster(int partsLvId, int lv)
		{
			// Level 0 or below has no stored row, so a row with exp 0 is built here.
			// GetPrevPartsLvHash on a level-1 row reaches this path and gets a zero base.
			if(lv <= 0)
			{
				return new MasterPartsLvHash(){ id = partsLvId, lv = 0, exp = 0 };
			}
			return SaveDataManager.MasterData.MasterPartsLvList.Find(f=>f.id == partsLvId && f.lv == lv);
		}

		public static int GetPartsLv(int partsLvId, int exp)
		{
			// Each row's exp acts as an upper bound: the result is the lowest level whose exp is
			// still above the given exp. With rows lv1=100, lv2=250 and lv3=450, exp 120 leaves
			// lv2 and lv3 and returns 2, while exp 99 returns 1.
			List<MasterPartsLvHash> listAll =  SaveDataManager.MasterData.MasterPartsLvList.FindAll(f=>f.id == partsLvId && f.exp > exp);
			if(listAll.Count == 0)
			{
				// When exp is at or past every threshold, the result is one above the top level,
				// so exp 450 or more gives 4 in the example above. If the id has no rows at all,
				// Max on the empty list throws InvalidOperationException.
				List<MasterPartsLvHash> list=  SaveDataManager.MasterData.MasterPartsLvList.FindAll(f=>f.id == partsLvId);
				return list.Max(x=>x.lv) + 1; // The maximum
			}
			// Starts above any real level so that the first candidate always replaces it.
			int rtn = int.MaxValue;
			foreach (var item in listAll) {
				if(item.lv < rtn)
				{
					rtn = item.lv;
				}
			}
			return rtn;
		}

		//キャラIDからキャラマスターの情報を取得する
		public static MasterCharaHash GetCharaMaster(int charaId)
		{
			return SaveDataManager.MasterData.MasterCharaList.Find(f=>f.id == charaId);
		}
		
		//DeathBlowIDからDeathBlowマスターの情報を取得する
		public static MasterDeathBlowHash GetDeathBlowMaster(int deathBlowId)
		{
			return SaveDataManager.MasterData.MasterDeathBlowList.Find(f=>f.id == deathBlowId);
		}

		//ランクIDからランクマスターの情報を取得する
		public static MasterRankHash GetRankMaster(int rankId)
		{
			return SaveDataManager.MasterData.MasterRankList.Find(f=>f.id == rankId);
		}
		//現在の装備枠と同じタイプのパーツリストを取得する
		public static List<UserPartsHash> GetSelectTypePartsList(List<UserPartsHash> searchPartslist, GeneralDefine.PARTS_TYPE_ID selectTypeId)
		{
			List<UserPartsHash> resultList = new List<UserPartsHash>();
				
			for(int i = 0; i < searchPartslist.Count; i++)
			{
				// The type is read directly off each part's master row, so every partsId in the
				// list needs a parts master row. The result keeps input order.
				int selectPartsType = SaveDataManager.MasterData.MasterPartsList.Find(f=>f.id == searchPartslist[i].partsId).type;
				if(selectPartsType == (int)selectTypeId)
				{
					resultList.Add(searchPartslist[i]);
				}
			}
			
			return resultList;
		}

		//パーツレベルカーブマスターの情報を取得する
		public static MasterLvCurveHash GetLvCurveMaster(int lvCurveId, int lv)
		{
			// Matches on both the curve id and the level, and returns null when that pair is
			// missing.
			return SaveDataManager.MasterData.MasterLvCurveList.Find(f=>f.id == lvCurveId && f.lv == lv);
			
		}

		public static float GetPartsStatus(int lvCurveId, float min, float max, int lv)
		{
			// Interpolates linearly between min and max by the curve value: min 100, max 200 and
			// value 0.25 give 125. The curve row for lvCurveId and lv must exist, because its
			// value is read directly.
			float value = GetLvCurveMaster(lvCurveId, lv).value;
			return (max - min) * value + min;
		}
		
		//missionIDからステージマスターを取得する
		public static MasterMissionHash GetMissionMaster(int missionId)
		{
			return SaveDataManager.MasterData.MasterMissionList.Find(f=>f.id == missionId);
		}
		
		//選択中のmissionIDからステージマスターを取得する
		public static MasterMissionHash GetSelectedMissionMaster()
		{
			// Reads SaveDataManager.SelectedMissionId at call time, so the result follows
			// whichever mission is currently selected.
			return SaveDataManager.MasterData.MasterMissionList.Find(f=>f.id == SaveDataManager.SelectedMissionId);
		}
		

		//エリアIDからステージマスターを取得する
		public static MasterMissionHash[] GetMissionMastersByAreaId(int areaId)
		{
			// Keeps master list order, and an area with no missions gives an empty array.
			return SaveDataManager.MasterData.MasterMissionList.FindAll(f=>f.areaId == areaId).ToArray();
		}
		

		//IDからサブ条件マスターを取得する
		public static MasterSubMissionHash GetSubMissionMaster(int id)
		{
			return SaveDataManager.MasterData.MasterSubMissionList.Find(f=>f.id == id);
		}

		
		//IDからステージ解放条件マスターを取得する
		public static List<MasterStageReleaseHash> GetStageReleaseMastersByMissionId(int missionId)
		{
			// Release rows are keyed by stageId, which is matched here against a mission id. No
			// rows gives an empty list, and MasterMissionHash.IsReleased treats that as released.
			return SaveDataManager.MasterData.MasterStageRelease.FindAll(f=>f.stageId == missionId);
		}
		
		//IDから課金情報を取得する
		public static MasterBankHash GetBankMaster(int bankId)
		{
			return SaveDataManager.MasterData.MasterBankList.Find(f=>f.id == bankId);
		}
		
		/// <summary>
		/// サーバーからの名前に対して、Constantのマスターを取得する
		/// </summary>
		/// <returns>マスター</returns>
		/// <param name="name">MasterConstant名</param>
		public static MasterConstantHash GetConstantMasterByName(string name)
		{
			// Returns null when no constant has that name, and the first row wins when names
			// repeat.
			MasterConstantHash master = SaveDataManager.MasterData.MasterConstantList.Find(f=>f.name == name);
			if(master != null)
			{
				return master;
			}
			return null;
		}
	}
}
