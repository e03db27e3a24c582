/// <summary>
/// <para>保存当前登陆用户所有信息</para>
/// </summary>

namespace DataModels
{
/// <summary>
/// Holds the logged-in player's data, and every backing field is static. Because of that, any
/// instance, not only the one from instance, reads and writes the same mask, user and user info.
/// </summary>
public class CurrentUserObject 
{
	// singleton object
	//single object
	private static CurrentUserObject mInstance = null;
	/// <summary>
	/// Created on first read, with no locking. The user and user info stay null until a caller
	/// assigns them.
	/// </summary>
	public static CurrentUserObject instance
	{ 
		get 
		{
			if(mInstance == null)
			{
				mInstance = new CurrentUserObject();

			}
			return mInstance;			
		}
	}

	public CurrentUserObject()
	{

	}

	
	// 应用屏蔽属性
	//mask
	private static MaskObject maskObject = new MaskObject();
	public MaskObject maskObj
	{
		get
		{
			return maskObject;
		}
		set
		{
			maskObject = value;
		}
	}

	// 当前登陆游戏用户
	//user
	private static UserObject userObject = null;
	public UserObject userObj
	{
		get
		{
			return userObject;
		}
		set
		{
			userObject = value;
		}
	}

	// 当前登陆游戏用户的相关属性
	//user info
	private static UserInfoObject userInfoObject = null;
	public UserInfoObject userInfoObj
	{
		get
		{
			return userInfoObject;
		}
		set
		{
			userInfoObject = value;
		}
	}






}
}
