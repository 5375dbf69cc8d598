/*
 * Parts level row whose exp works as a cumulative threshold. GetRelativeValue gives the exp span
 * of this level alone by subtracting the previous level's exp, except at level 1.
 */
namespace Common
{
	public class MasterPartsLvHash
	{
		public int id;
		public int lv;
		public int exp;

		public MasterPartsLvHash GetPrevPartsLvHash()
		{
			return MasterAccessor.GetPartsLvMaster(this.id, this.lv - 1);
		}

		public int GetRelativeValue()
		{
			if(this.lv == 1)
			{
				return this.exp;
			}
			else
			{
				// With lv 3 at 450 and lv 2 at 250, the result is 200.
				return this.exp - GetPrevPartsLvHash().exp;
			}
		}
	}		
}
