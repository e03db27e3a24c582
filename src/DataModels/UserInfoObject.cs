namespace DataModels
{
	public class UserInfoObject
	{
		public int total_points;
		public int friend_count;
		public string current_token;
		public bool first_login_today;
		public bool enabled_prize;
		public string prize_name;
		public int ranking;
		// the friend just passed, filled by the add points reply
		public FellowObject over_fellow = new FellowObject();
	}
}
