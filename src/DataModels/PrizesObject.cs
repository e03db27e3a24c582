/*
 * Available prizes: week, week day and a prize list created empty so parsing can append to it.
 */
using System.Collections.Generic;

namespace DataModels
{
	public class PrizesObject
	{
		public int current_week;
		
		public string current_day;
		
		public List<PrizeObject> list_prize;
		
		public PrizesObject()
		{
			this.list_prize = new List<PrizeObject>(5);

		}

}
}
