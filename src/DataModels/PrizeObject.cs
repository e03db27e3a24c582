/*
 * One prize entry: the name and count from one lotteryList element.
 */
namespace DataModels
{
	public class PrizeObject
	{
		public string prize_name;
		public int count;
			
		public PrizeObject()
		{
		}
		
		public PrizeObject(string prizeName, int prizeCount)
		{
			this.prize_name = prizeName;
			this.count = prizeCount;
		}
		
	}
}
