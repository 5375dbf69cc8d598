/*
 * Plain data for a purchasable product. GetTotalRareMetal adds the charged and free rare metal, so
 * 100 charged and 20 free give 120.
 */
namespace Common
{
	public class MasterBankHash
	{
	    public long id;
		public string productId;
		public string name;
		public string appleShopId;
		public string googleShopId;
		public int applePrice;
		public int googlePrice;
		public int freeRareMetal;
		public int chargeRareMetal;
		public string detail;

		public int GetTotalRareMetal()
		{
			return chargeRareMetal + freeRareMetal;
		}
	}		
}
