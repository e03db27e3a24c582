/*
 * Turns server JSON into the game's data models and converts objects to and from raw bytes. The
 * string overload of ParseObject parses the text and then sends a List<object> target to the
 * JSONObject overload, or fills a single object through parseSingleObject. The list overload picks
 * the array key for the type and parses each element as a new single object. ParseObject(object)
 * and FormatObj<T> move a value through an unmanaged buffer into bytes and back.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

using Boomlagoon.JSON;
using DataModels;

namespace FormatModelObject
{
public class FormatObject 
{
	/// <summary>
	/// Jsons to objects.
	/// </summary>
	/// <param name="objType">Object type.</param>
	/// <param name="obj">Object.</param>
	/// <param name="jsonObj">Json object.</param>
	public static bool ParseObject(ObjectType objType, ref object obj, 
			ref AdditionalObject additional, JSONObject jsonObj)
	{

		// is list?
		Type listType = typeof(List<object>);
		// Only a List<object> target takes the array path. A null obj or any other object is
		// filled directly from jsonObj as one item.
		if(obj != null && listType.IsInstanceOfType(obj))
		{
			List<object> list = obj as List<object>;
			JSONArray jsonArray = null;
			// parse
			switch(objType)
			{
			// Hint reads its items from all_message and Ranking from rank; a missing key returns
			// false at once.
			case ObjectType.Hint:
				// require the key:
				if(!jsonObj.ContainsKey("all_message"))
				{
					return false;
				}
				jsonArray = jsonObj.GetArray("all_message");
				break;
			case ObjectType.Ranking:
				// require the key:
				if(!jsonObj.ContainsKey("rank"))
				{
					return false;
				}
				jsonArray = jsonObj.GetArray("rank");
				break;
			// AvailablePrize and all other types select no array, so a list target for them ends
			// in the false return below.
			case ObjectType.AvailablePrize:

				break;
			default:
				break;
			};

			if(jsonArray == null)
			{
				return false;
			}

			// Only Hint and Ranking reach this loop. Each element starts from a null sub_obj, so
			// it becomes its own new dictionary or FellowObject and is added in array order.
			for(int index = 0; index < jsonArray.Length; ++index)
			{
				JSONObject jsonSubObj = jsonArray[index].Obj;
				foreach(KeyValuePair<string, JSONValue> keyValuePair in jsonSubObj)
				{
					if(keyValuePair.Value.Type == JSONValueType.Number)
					{

					}

				}


				//parse single object
				object sub_obj = null;
				parseSingleObject(objType, ref sub_obj, jsonSubObj);
				if(obj != null)
				{
					list.Add(sub_obj);
				}
			}
		}
		else
		{
			// This branch is also taken when obj is null. The result goes back through ref, so a
			// type that creates its own object hands that object to the caller.
			parseSingleObject(objType, ref obj, jsonObj);
		}
		return true;
	}

	/// <summary>
	/// Fills obj from one JSON object according to objType and always returns true. An absent key
	/// leaves the matching field as it was. UserInfo, AddPoints, LuckyDraw, AvailablePrize and
	/// AppMasks write into the object passed in; Hint creates one only when none is given, and
	/// Ranking always creates one.
	/// </summary>
	public static bool parseSingleObject(ObjectType objType, ref object obj, JSONObject jsonObj)
	{
		switch(objType)
		{
		case ObjectType.Hint:
			Dictionary<string, List<string> > dictionary_obj = obj as Dictionary<string, List<string> >;
			// A list item comes with no object: it gets its own, as a Ranking item does.
			if(dictionary_obj == null)
			{
				dictionary_obj = new Dictionary<string, List<string> >();
				obj = dictionary_obj;
			}
			// Thirteen tags are read, one for each name below, so this count must match the list.
			// A tag missing from the JSON gets no dictionary entry.
			int message_length = 13;
			List<string> list_name = new List<string>(message_length);
			list_name.Add("load");
			list_name.Add("hit");
			list_name.Add("fail_hit");
			list_name.Add("game_end");
			list_name.Add("juggle");
			list_name.Add("draw_not_win");
			list_name.Add("draw_win");
			list_name.Add("share_double_score");
			list_name.Add("share_end_shooting");
			list_name.Add("share_juggle_high_score");
			list_name.Add("share_to_him");
			list_name.Add("share_invite_friend");
			list_name.Add("share_win_prize");

			for(int index = 0; index < message_length; ++index)
			{
				string type = list_name[index];
				if(jsonObj.ContainsKey(type))
				{
					JSONArray jsonArray = jsonObj.GetArray(type);
					// Elements without a value key, and empty strings, are skipped: a tag with
					// three entries, one of them blank, keeps two messages.
					List<string> list_message = new List<string>(jsonArray.Length);
					for(int innerIndex = 0; innerIndex < jsonArray.Length; ++innerIndex)
					{
						JSONObject subJsonObj = jsonArray[innerIndex].Obj;
						if(subJsonObj.ContainsKey("value"))
						{
							string message = subJsonObj.GetString("value");
							if(!string.IsNullOrEmpty(message))
							{
								list_message.Add(message);
							}
						}
					}
					// Add throws on a key that is already present, so a dictionary passed in must
					// not hold any of these tags yet.
					dictionary_obj.Add(type, list_message);
				}
			}
			list_name.Clear();
			list_name = null;
			break;
		case ObjectType.UserInfo:
			UserInfoObject user_info_obj = obj as UserInfoObject;
			if(jsonObj.ContainsKey("totalPoints"))
			{
				user_info_obj.total_points = (int)jsonObj.GetNumber("totalPoints");
			}

			if(jsonObj.ContainsKey("friendCount"))
			{
				user_info_obj.friend_count = (int)jsonObj.GetNumber("friendCount");
			}
			if(jsonObj.ContainsKey("currentToken"))
			{
				user_info_obj.current_token = jsonObj.GetString("currentToken");
			}
			if(jsonObj.ContainsKey("isFirstLoginToday"))
			{
				// isFirstLoginToday is cast to int before the comparison, so 1.0 gives true while
				// 0 or 2 give false. winTrophy is compared to 1 as a number directly.
				user_info_obj.first_login_today = 1 == (int)jsonObj.GetNumber("isFirstLoginToday");
			}
			if(jsonObj.ContainsKey("winTrophy"))
			{
				user_info_obj.enabled_prize = 1 == jsonObj.GetNumber("winTrophy");
			}
			if(jsonObj.ContainsKey("trophyName"))
			{
				user_info_obj.prize_name = jsonObj.GetString("trophyName");
			}
			break;
		case ObjectType.AddPoints:
			// Updates the player's total and rank and the fields of over_fellow, which must
			// already exist on the object passed in.
			UserInfoObject user_info_obj_for_push = obj as UserInfoObject;
			if(jsonObj.ContainsKey("totalPoints"))
			{
				user_info_obj_for_push.total_points = (int)jsonObj.GetNumber("totalPoints");
			}
			if(jsonObj.ContainsKey("myRank"))
			{
				user_info_obj_for_push.ranking = (int)jsonObj.GetNumber("myRank");
			}
			if(jsonObj.ContainsKey("friendNickName"))
			{
				user_info_obj_for_push.over_fellow.fellow_name = jsonObj.GetString("friendNickName");
			}
			if(jsonObj.ContainsKey("friendScore"))
			{
				user_info_obj_for_push.over_fellow.points = (int)jsonObj.GetNumber("friendScore");
			}
			if(jsonObj.ContainsKey("friendImgUrl"))
			{
				user_info_obj_for_push.over_fellow.image_url = jsonObj.GetString("friendImgUrl");
			}
			if(jsonObj.ContainsKey("previousRank"))
			{
				user_info_obj_for_push.over_fellow.ranking = (int)jsonObj.GetNumber("previousRank");
			}
			break;
		case ObjectType.Ranking:
			// The incoming obj is ignored; a new FellowObject is always stored through ref.
			obj = new FellowObject();
			FellowObject fellow_obj = obj  as FellowObject;
			if(jsonObj.ContainsKey("socialNickName"))
			{
				fellow_obj.fellow_name = jsonObj.GetString("socialNickName");
			}

			if(jsonObj.ContainsKey("points"))
			{
				fellow_obj.points = (int)jsonObj.GetNumber("points");
			}
			if(jsonObj.ContainsKey("imgUrl"))
			{
				fellow_obj.image_url = jsonObj.GetString("imgUrl");
			}
			if(jsonObj.ContainsKey("ranking"))
			{
				fellow_obj.ranking = (int)jsonObj.GetNumber("ranking");
			}
			break;
		case ObjectType.LuckyDraw:
			LuckyDrawObject luckydraw_obj = obj as LuckyDrawObject;
			if(jsonObj.ContainsKey("trophy"))
			{
				luckydraw_obj.trophy = (int)jsonObj.GetNumber("trophy");
			}
			break;
		case ObjectType.AvailablePrize:
			PrizesObject prizes_obj = obj as PrizesObject;
			if(jsonObj.ContainsKey("currentWeek"))
			{
				prizes_obj.current_week = (int)jsonObj.GetNumber("currentWeek");
			}
			if(jsonObj.ContainsKey("currentWeekDay"))
			{
				prizes_obj.current_day = jsonObj.GetString("currentWeekDay");
			}
			if(jsonObj.ContainsKey("lotteryList"))
			{
				JSONArray jsonArray = jsonObj.GetArray("lotteryList");
				for(int index = 0; index < jsonArray.Length; ++index)
				{
					JSONObject subJsonObj = jsonArray[index].Obj;
					PrizeObject prize_obj = new PrizeObject();
					if(subJsonObj.ContainsKey("lotteryName"))
					{
						prize_obj.prize_name = subJsonObj.GetString("lotteryName");
					}
					if(subJsonObj.ContainsKey("lotteryCount"))
					{
						prize_obj.count = (int)subJsonObj.GetNumber("lotteryCount");
					}
					prizes_obj.list_prize.Add(prize_obj);
				}
			}
			break;
		case ObjectType.AppMasks:
			// Each flag is true only when its number is exactly 1. For example, pass 1 sets
			// enable_prize, lotteryMark 0 clears disable_lucky_draw, and an absent key keeps the
			// old value.
			MaskObject mask_obj = obj as MaskObject;
			// "pass":1 卡片功能（当“pass=1”时，优选卡可以完整抽积分，“pass=0”时，也就是保留原来的功能）
			if(jsonObj.ContainsKey("pass"))
			{
				mask_obj.enable_prize = 1 == jsonObj.GetNumber("pass");
			}
			//"footballHamburgerMark":0 足球汉堡功能（“footballHamburgerMark=0”为保留原来的功能）
			if(jsonObj.ContainsKey("footballHamburgerMark"))
			{
				mask_obj.disable_burger = 1 == jsonObj.GetNumber("footballHamburgerMark");
			}
			//"sharCopywritingMark":1 分享界面的文案（“sharCopywritingMark=1”为新用户的分享文案）
			if(jsonObj.ContainsKey("sharCopywritingMark"))
			{
				mask_obj.disable_share_copywriting = 1 == jsonObj.GetNumber("sharCopywritingMark");
			}
			//"lotteryMark":1 屏蔽“领取奖品”功能（“lotteryMark=1”为屏蔽改功能）
			if(jsonObj.ContainsKey("lotteryMark"))
			{
				mask_obj.disable_lucky_draw = 1 == jsonObj.GetNumber("lotteryMark");
			}
			break;
		default:
			break;
		};

		return true;
	}


	public static bool ParseObject(ObjectType objType, ref object obj, 
			ref AdditionalObject additional, String src)
	{
		// Null or empty text, or text that does not parse to a JSON object, returns false before
		// anything is touched.
		if(string.IsNullOrEmpty(src))
		{
			return false;
		}
		JSONObject jsonObj = JSONObject.Parse(src);
		if(jsonObj == null)
		{
			return false;
		}
		//request has only one object?
		if(obj is List<object>)
		{
			// more than one
			return ParseObject(objType, ref obj, ref additional, jsonObj);
		}
		else
		{
			// only one
			parseSingleObject(objType, ref obj, jsonObj);
		}
		return true;
	}


	/// <summary>
	/// Parses the object.
	/// </summary>
	/// <returns>The object.</returns>
	/// <param name="obj">Object.</param>
	public static byte[] ParseObject(object obj)
	{
		// A null object yields null rather than an empty array.
		if(obj == null)
		{
			return null;
		}

		byte[] message_data = null;
		// string?
		if(obj is string)
		{
			message_data = Encoding.UTF8.GetBytes((string)obj);
			return message_data;
		}
		
		// Any object other than a string is marshalled by layout. SizeOf gives the byte count,
		// StructureToPtr writes the fields into unmanaged memory and Copy moves them out. The
		// buffer is freed in finally even if marshalling throws.
		int mem_size = Marshal.SizeOf(obj);
		message_data = new byte[mem_size];
		IntPtr buffer = Marshal.AllocHGlobal(mem_size);
		try
		{
			Marshal.StructureToPtr(obj, buffer, false);
			Marshal.Copy(buffer, message_data, 0, mem_size);
		}
		finally
		{
			Marshal.FreeHGlobal(buffer);
		}
			
		return message_data;
	}

	/// <summary>
	/// Parses the binary to specific Object.
	/// </summary>
	/// <returns>The object.</returns>
	/// <param name="obj">Object.</param>
	public static object FormatObj<T>(object obj)
	{
		object result = null;
		byte[] base_data = null;
		// string?
		if(obj is string)
		{
			base_data = Encoding.UTF8.GetBytes((string)obj);
		}
		else if(obj is byte[])
		{
		 	base_data = obj as byte[];
		}
		// Exactly SizeOf(T) bytes are copied, so the source must hold at least that many. An obj
		// that is neither a string nor a byte[] leaves base_data null, and Copy throws.
		Type base_obj_type = typeof(T);
		int m_size = Marshal.SizeOf(base_obj_type);
		IntPtr buffer = Marshal.AllocHGlobal(m_size);
		try
		{
			Marshal.Copy(base_data, 0, buffer, m_size);
			result = Marshal.PtrToStructure(buffer, base_obj_type);
		}
		finally
		{
			Marshal.FreeHGlobal(buffer);
		}
		return result;

	}
}
}
