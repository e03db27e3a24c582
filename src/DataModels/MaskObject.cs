/*
 * Feature switches read from the server; each is true only when its flag is 1.
 */
namespace DataModels
{
	public class MaskObject 
	{
		public bool enable_prize = false;
		public bool disable_burger = false;
		public bool disable_share_copywriting = false;
		public bool disable_lucky_draw = false;
	}
}
