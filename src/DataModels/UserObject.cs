/*
 * Holds one user's platform id, display name and avatar URL; ShareTool fills it from the SDK's id,
 * nickname and icon fields.
 */
namespace DataModels
{
	public class UserObject
	{
		public string user_id;
		public string user_name;
		public string image_url;

		public UserObject()
		{
		}

		public UserObject(string userId, string userName, string imgUrl)
		{
			this.user_id = userId;
			this.user_name = userName;
			this.image_url = imgUrl;
		}
	}
}
