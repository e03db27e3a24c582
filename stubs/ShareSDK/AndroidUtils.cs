// Stand-in for the sharing SDK's native plugin (cn.sharesdk.unity3d.AndroidUtils): every call is logged as
// "[sdk] ..."; answers come on the next frame as a "_callback" message with JSON text, like a native plugin's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
	public class AndroidUtils
	{
		// host: the player cancels the next share
		public static bool HostCancelShare;
		// host: the sharing app never answers the next share
		public static bool HostLoseShare;

		const int FriendCount = 45;
		static readonly string[] platformNames = { "SinaWeibo", "TencentWeibo", "RenRen", "WeChat", "WeChatMoments", "QQ" };
		static AndroidUtils instance;

		string callbackObjectName;
		readonly HashSet<int> signedIn = new HashSet<int>();
		readonly Dictionary<int, Action<ResponseState, Hashtable>> handlers = new Dictionary<int, Action<ResponseState, Hashtable>>();
		int lastRequestId;

		public static AndroidUtils getInstance()
		{
			if (instance == null) instance = new AndroidUtils();
			return instance;
		}

		public void setGameObject(string objectName)
		{
			Log("setGameObject " + objectName);
			callbackObjectName = objectName;
		}

		/// <summary>
		/// In this stub initSDK only logs, and the app key is never used. ShareSDK's native plugin
		/// starts its SDK with that key.
		/// </summary>
		public void initSDK(string appKey) { Log("initSDK " + appKey); }

		public void stopSDK() { Log("stopSDK"); }

		public void setPlatformConfig(int type, Hashtable configInfo) { Log("setPlatformConfig " + platformNames[type]); }

		public void authorize(int type, AuthResultEvent resultHandler)
		{
			Log("authorize " + platformNames[type]);
			signedIn.Add(type);
			// In this stub authorize always answers Success with an empty result and shows no
			// sign-in. The native plugin opens the platform's authorization, which can also end in
			// Fail or Cancel.
			Answer(resultHandler == null ? null : new Action<ResponseState, Hashtable>(resultHandler), ResponseState.Success, new Hashtable());
		}

		public void removeAccount(int type)
		{
			Log("removeAccount " + platformNames[type]);
			signedIn.Remove(type);
		}

		public bool isValid(int type)
		{
			Log("isValid " + platformNames[type]);
			// In this stub isValid always returns true, even for a platform never signed in to or
			// removed with removeAccount. ShareSDK's plugin reports whether that platform holds a
			// valid authorization.
			return true;
		}

		// signs in and answers with the platform's user
		public void showUser(int type, GetUserInfoResultEvent resultHandler)
		{
			Log("showUser " + platformNames[type]);
			signedIn.Add(type);
			Answer(resultHandler == null ? null : new Action<ResponseState, Hashtable>(resultHandler), ResponseState.Success, User(type, "player", "Player"));
		}

		public void share(int type, Hashtable content, ShareResultEvent resultHandler)
		{
			Log("share " + platformNames[type] + ": " + content["content"]);
			Share(resultHandler);
		}

		public void onekeyShare(Hashtable content, ShareResultEvent resultHandler)
		{
			Log("onekeyShare: " + content["content"]);
			Share(resultHandler);
		}

		// 45 friends per platform; RenRen pages count from 1, the others from 0 (as the scripts ask for them)
		public void getFriends(int type, int page, int size, GetFriendsResultEvent resultHandler)
		{
			Log("getFriends " + platformNames[type] + " page " + page + " size " + size);
			Action<ResponseState, Hashtable> handler = resultHandler == null ? null : new Action<ResponseState, Hashtable>(resultHandler);
			if (!signedIn.Contains(type))
			{
				Answer(handler, ResponseState.Fail, new Hashtable { { "error", "not signed in to " + platformNames[type] } });
				return;
			}
			int start = (page - (type == (int)PlatformType.RenRen ? 1 : 0)) * size;
			ArrayList users = new ArrayList();
			for (int i = start; i < start + size && i < FriendCount; i++)
				users.Add(User(type, "friend-" + (i + 1), "Friend " + (i + 1)));
			Hashtable friends = new Hashtable { { "users", users }, { "hasNext", start + size < FriendCount ? 1 : 0 }, { "next", page + 1 } };
			Answer(handler, ResponseState.Success, friends);
		}

		// the plugin's answer, handed back by ShareSDK._callback: calls the handler of that request
		public void onActionCallback(string data)
		{
			Hashtable answer;
			using (JsonDocument doc = JsonDocument.Parse(data))
				answer = (Hashtable)ToObject(doc.RootElement);
			int id = Convert.ToInt32(answer["id"]);
			Action<ResponseState, Hashtable> handler;
			if (!handlers.TryGetValue(id, out handler)) return;
			handlers.Remove(id);
			handler((ResponseState)Convert.ToInt32(answer["state"]), (Hashtable)answer["res"]);
		}

		void Share(ShareResultEvent resultHandler)
		{
			if (HostLoseShare)
			{
				HostLoseShare = false;
				return;
			}
			ResponseState state = HostCancelShare ? ResponseState.Cancel : ResponseState.Success;
			HostCancelShare = false;
			Answer(resultHandler == null ? null : new Action<ResponseState, Hashtable>(resultHandler), state, new Hashtable());
		}

		static Hashtable User(int type, string who, string nickname)
		{
			string platform = platformNames[type].ToLowerInvariant();
			string id = platform + "-" + who;
			return new Hashtable {
				{ "id", id },
				{ "nickname", platformNames[type] + " " + nickname },
				{ "icon", "http://avatar.example/" + platform + "/" + id + ".jpg" },
			};
		}

		// the answer goes out on the next frame, to the callback object, as JSON text
		void Answer(Action<ResponseState, Hashtable> handler, ResponseState state, Hashtable res)
		{
			int id = ++lastRequestId;
			if (handler != null) handlers[id] = handler;
			string json = MiniJSON.jsonEncode(new Hashtable { { "id", id }, { "state", (int)state }, { "res", res } });
			string objectName = callbackObjectName;
			Host.Post(() => {
				GameObject target = GameObject.Find(objectName);
				if (target != null) target.SendMessage("_callback", json);
			});
		}

		static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Hashtable table = new Hashtable();
					foreach (JsonProperty p in element.EnumerateObject()) table[p.Name] = ToObject(p.Value);
					return table;
				case JsonValueKind.Array:
					ArrayList list = new ArrayList();
					foreach (JsonElement item in element.EnumerateArray()) list.Add(ToObject(item));
					return list;
				case JsonValueKind.String: return element.GetString();
				case JsonValueKind.Number: return element.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		static void Log(string line)
		{
			Console.WriteLine("[sdk] " + line);
		}
	}
}
