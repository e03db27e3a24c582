/*
 * Builds request URLs and UTF-8 JSON bodies for the game server. Every request except login
 * carries the shared static current_token. URL builders append it to the query string, and body
 * builders put it in the JSON table. The token is read when each method runs, so it must be set
 * before any of them except Login; until then the server receives an empty token.
 */
using System.Collections;

namespace Interface
{
	public class TORMENEX_Football_Interface : UnityEngine.MonoBehaviour 
	{
		
		/// <summary>
		/// Read when each call runs, so a URL built before the token changes keeps the old value.
		/// </summary>
		public static string current_token = string.Empty;

		public TORMENEX_Football_Interface()
		{

		}


		//登录
		//Login
		public static string URL_Login_In()
		{
			string Url = "https://game-server.example/service/user!login.action";
			return Url;
		}
		
		/// <summary>
		/// Builds the login body. The platform id stays a number in the JSON, and device is sent
		/// only when device_info holds at least one key.
		/// </summary>
		public static byte[] Login(int platform_id, string user_id, string user_name, string imgUrl, Hashtable device_info)
		{
			Hashtable table = new Hashtable();
			table.Add("socialUserId", user_id);
			table.Add("socialNickName", user_name);
			table.Add("socialPlatformId", platform_id);
			table.Add("imgUrl", imgUrl);
			if (device_info != null && device_info.Keys.Count > 0)
			{
				table.Add("device", device_info);
			}
			return System.Text.Encoding.UTF8.GetBytes(MiniJSON.jsonEncode(table));
		}


		//出去登录
		//Login out
		public static string URL_Login_Out()
		{
			string Url = "https://game-server.example/service/user!logout.action?";
			Url += "currentToken=" + current_token;
			return Url;
		}
		
		//获取排行信息
		//Get the ranking message
		public static string URL_Ranking(int page_no, int page_size, int flag_rankType)
		{
			// For example, page_no 2, page_size 20 and rank type 1 give
			// rankTypeId=1&index=2&length=20 after the token.
			string Url = "https://game-server.example/service/rank!view.action?";
			Url += "currentToken=" + current_token 
				+ "&rankTypeId=" + flag_rankType
				+ "&index=" + page_no
				+ "&length=" + page_size;
			return Url;
		}



		
		//增加积分
		//Add Score
		public static string URL_AddPoints()
		{
			// Addresses used for posting are returned bare; the token travels in the body built by
			// the matching method below.
			string Url = "https://game-server.example/service/user!addPoints.action";
			return Url;
		}
		
		/// <summary>
		/// The event id and points go into the body as numbers, next to the token.
		/// </summary>
		public static byte[] AddPoints(int event_id, int points)
		{
			Hashtable table = new Hashtable();
			table.Add("currentToken", current_token);
			table.Add("eventId", event_id);
			table.Add("points", points);
			return System.Text.Encoding.UTF8.GetBytes(MiniJSON.jsonEncode(table));
		}

		//抽奖
		//luck draw
		public static string URL_LuckyDraw()
		{
			string Url = "https://game-server.example/service/lottery!draw.action?";
			Url += "currentToken=" + current_token;
			return Url;
		}
		
		//废弃礼品
		//discard the prize
		public static string URL_Discard_Prize()
		{
			string Url = "https://game-server.example/service/lottery!waste.action?";
			Url += "currentToken=" + current_token;
			return Url;
		}
		
		//获取可用礼品
		//Available Prize
		public static string URL_Available_Prize()
		{
			string Url = "https://game-server.example/service/lottery!rest.action?";
			Url += "currentToken=" + current_token;
			return Url;
		}
		
		//领取联系方式
		//Contact Info
		public static string URL_LuckyContact()
		{
			string Url = "https://game-server.example/service/user!contact.action";
			return Url;
		}

		//领取联系方式
		public static byte[] LuckyContact(string email, string telephone)
		{
			// An empty email or telephone is left out of the table, so sending neither posts only
			// the token.
			Hashtable table = new Hashtable();
			table.Add("currentToken", current_token);
			if(!string.IsNullOrEmpty(email))
			{
				table.Add("email", email);
			}
			if (!string.IsNullOrEmpty(telephone)) 
			{
				table.Add("telephone", telephone);
			}
			return System.Text.Encoding.UTF8.GetBytes(MiniJSON.jsonEncode(table));
		}
		
		//同步好友
		//Syn Friends
		public static string URL_SynFriends()
		{
			string Url = "https://game-server.example/service/user!importFriends.action";
			return Url;
		}
		
		//同步好友
		public static byte[] SynFriends(ArrayList friends)
		{
			// The friends list goes into the body unchanged, next to the token.
			Hashtable table = new Hashtable();
			table.Add("currentToken", current_token);
			table.Add("friends", friends);
			return System.Text.Encoding.UTF8.GetBytes(MiniJSON.jsonEncode(table));
			
		}
		
		//屏蔽功能
		//Mask
		public static string URL_GetMasks()
		{
			string Url = "https://game-server.example/service/user!applereview.action";
			return Url;
		}
		
	}
}
