/*
 * One owned part. CheckPartsSell decides whether it can be sold by checking its status bits, the
 * main setting, every saved setting and how many parts of the same type the user owns.
 */
namespace Common
{
	public class UserPartsHash
	{
		public long id;
		public long userId;
		public int partsId;
		public int lv;
		public int exp;
		public int skillId;
		public int status;
		public uint createdAt;
		public uint updatedAt;

		//メイン・サブアセンブリ・出撃アセンブリのどこかにIDが含まれているかチェック
		//0だったら売却可能
		//1は装備中、2は編成中(今どちらでも装備中対応のため同じ対応）
		//3は編成中最後のアイテム（メイン武装はのアセンブリは最後じゃなくても売却不可）
		public int CheckPartsSell(){
			// The checks run in order and the first match wins, so a locked part reports 1 even
			// when it is also in the main setting. A core part that heads a setting containing
			// only itself is not counted as in use and falls through.
			if((status & (int)GeneralDefine.PARTS_STATUS.LOCK) != 0 ||
								(status & (int)GeneralDefine.PARTS_STATUS.SORTIE) != 0){
				return 1;
			}
			if(SaveDataManager.UserPartsSettingMain.partsList.Find(f=>f.id == this.id) != null){
				return 2;
			}			
			if(MasterAccessor.GetPartsMaster(this.partsId).type == (int)GeneralDefine.PARTS_TYPE_ID.CORE_ID){
				UserPartsSettingHash hash = SaveDataManager.USD.UserPartsSettingAll.Find(f=>f.GetCoreParts().id == this.id);
				if(hash != null && hash.partsList.Count > 1){
					return 2;
				}
			}else{
				for(int i = 0; i < SaveDataManager.USD.UserPartsSettingAll.Count; i++){					
					if(SaveDataManager.USD.UserPartsSettingAll[i].partsList.Find(f=>f.id == this.id) != null){
						return 2;
					}
				}
			}

			// The count includes this part, so 3 means it is the only owned part of its type.
			if(UserAccessor.GetSelectTypePartsList(SaveDataManager.UserPartsList,
					(GeneralDefine.PARTS_TYPE_ID)MasterAccessor.GetPartsMaster(this.partsId).type).Count <= 1){
				return 3;
			}

			return 0;
		}
	}		
}
