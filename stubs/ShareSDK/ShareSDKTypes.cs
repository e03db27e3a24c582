// Stand-in for the sharing SDK (cn.sharesdk.unity3d): platforms, content kinds and the result handlers.
using System.Collections;

namespace cn.sharesdk.unity3d
{
	// The aliases are other spellings the scripts use; they keep every switch's labels distinct.
	public enum PlatformType
	{
		SinaWeibo,
		TencentWeibo,
		RenRen,
		WeChat,
		WeChatMoments,
		QQ,

		Renren = RenRen,
		WechatMoments = WeChatMoments,
	}

	public enum ContentType
	{
		Webpage,
		News,
	}

	public enum MenuArrowDirection
	{
	}

	public enum ResponseState
	{
		Success,
		Fail,
		Cancel,
	}

	// data: a user { id, nickname, icon }; friends { users: [user...], hasNext: 0|1, next: page };
	// on Fail { error: text }
	public delegate void AuthResultEvent(ResponseState state, Hashtable data);
	public delegate void GetUserInfoResultEvent(ResponseState state, Hashtable data);
	public delegate void ShareResultEvent(ResponseState state, Hashtable data);
	public delegate void GetFriendsResultEvent(ResponseState state, Hashtable data);
}
