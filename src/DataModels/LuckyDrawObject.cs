/*
 * Holds the trophy value from a lucky draw; Reset sets it back to 0.
 */
namespace DataModels
{
	public class LuckyDrawObject
	{
		public int trophy;

		public LuckyDrawObject()
		{
		}


		public void Reset()
		{
			this.trophy = 0;
		}
		
	}
}
