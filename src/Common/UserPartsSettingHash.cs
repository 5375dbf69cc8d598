/*
 * A formation that holds its parts list and a combatStatus computed from that list.
 */
using System.Collections.Generic;

namespace Common
{
	public class UserPartsSettingHash
	{
		public long id;
		public string name;
		public long userId;
		public string detail;
		public List<UserPartsHash> partsList = new List<UserPartsHash>{
		};
		public CombatStatus combatStatus = new CombatStatus();

		public void UpdatePartsList()
		{
			// Replaces each entry with the current object from UserPartsList by id and keeps the
			// old entry when none is found, then recomputes combatStatus. Call it after parts
			// change so that the status reflects them.
			for(int i = 0; i < partsList.Count; i++)
			{
				UserPartsHash uph = partsList[i];
				UserPartsHash upParam = UserAccessor.GetUserParts(uph.id);
				if(upParam != null)
				{
					partsList[i] = upParam;
				}
			}
			SetCombatStatus();
		}

		//戦闘値計算
		public void SetCombatStatus(){
			combatStatus = new CombatStatus();
			combatStatus.SetpartsListCombat(partsList);
		}

		//指定したパーツのタイプのパーツリストを取得します
		public UserPartsHash GetSelectTypeParts(GeneralDefine.PARTS_TYPE_ID selectTypeId)
		{
			// Returns the first part of that type in list order, or null. GetCoreParts relies on
			// this, so a setting without a core part gives null.
			List<UserPartsHash> res = UserAccessor.GetSelectTypePartsList(partsList, selectTypeId);
			if(res.Count != 0){
				return res[0];
			}
			return null;
		}

		public UserPartsHash GetCoreParts()
		{
			return GetSelectTypeParts(GeneralDefine.PARTS_TYPE_ID.CORE_ID);
		}
	}		
}
