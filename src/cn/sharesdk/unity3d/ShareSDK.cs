/*
 * Static entry points for a sharing SDK that pass each call to the AndroidUtils singleton when
 * running on Android, casting PlatformType to int. The iPhone branches are empty and other
 * platforms fall through, so off Android the calls do nothing and the queries return fixed
 * defaults. Results come back through the handler delegates passed in, or as strings delivered to
 * _callback.
 */
using System;
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d {
	public class ShareSDK : MonoBehaviour {

		// callback 目标对象的名称
        void _callback(string data) {
            // Receives string data from the native side and, on Android only, hands it to
            // AndroidUtils.onActionCallback; on other platforms the data is dropped.
            if(Application.platform == RuntimePlatform.IPhonePlayer) {
            }
            else if(Application.platform == RuntimePlatform.Android) {
                AndroidUtils.getInstance().onActionCallback(data);
            }
        }


        /// <summary>
        /// 设置callback的回调对象名称
        /// </summary>
		public static void setCallbackObjectName(string objectName) {
			if(objectName == null) {
				// Only null is replaced by the default name; an empty string is passed on
				// unchanged.
				objectName = "ShareSDK_callback";
			}

            // On iOS the name is ignored; on Android it is logged and handed to setGameObject.
            if(Application.platform == RuntimePlatform.IPhonePlayer) {
            }
            else if(Application.platform == RuntimePlatform.Android) {
                Debug.Log("set call back object: " + objectName);
                AndroidUtils.getInstance().setGameObject(objectName);
            }
		}

		/// <summary>
		/// init sdk with appKey
		/// </summary>
        /// <param name="appKey">注册时，系统所分配的 AppKey.</param>
		public static void open(string appKey) {
            if(Application.platform == RuntimePlatform.IPhonePlayer) {
            }
            else if(Application.platform == RuntimePlatform.Android) {
                Debug.Log("init sdk: " + appKey);
                Debug.Log("android get instance : " + AndroidUtils.getInstance());
                // The appKey is only logged and passed to initSDK; nothing here checks its value.
                AndroidUtils.getInstance().initSDK(appKey);
            }
		}
		
		/// <summary>
		/// stop sdk
		/// </summary>
		public static void close() {
            if(Application.platform == RuntimePlatform.IPhonePlayer) {
            }
            else if(Application.platform == RuntimePlatform.Android) {
                AndroidUtils.getInstance().stopSDK();
            }
		}
		
		/// <summary>
		/// 设置平台配置
		/// </summary>
		public static void setPlatformConfig(PlatformType type, Hashtable configInfo){
            if(Application.platform == RuntimePlatform.IPhonePlayer) {
            }
            else if(Application.platform == RuntimePlatform.Android) {
                AndroidUtils.getInstance().setPlatformConfig((int)type, configInfo);
            }
		}

		/// <summary>
		/// 授权
		/// </summary>
		public static void authorize(PlatformType type, AuthResultEvent resultHandler) {
            // The result delegate is handed to AndroidUtils; off Android this class never invokes
            // it.
            if(Application.platform == RuntimePlatform.IPhonePlayer) {
            }
            else if(Application.platform == RuntimePlatform.Android) {
                AndroidUtils.getInstance().authorize((int)type, resultHandler);
            }
		}

		/// <summary>
		/// 取消授权
		/// </summary>
		/// <param name="type">平台类型.</param>
		public static void cancelAuthorie(PlatformType type) {
            if(Application.platform == RuntimePlatform.IPhonePlayer) {
            }
            else if(Application.platform == RuntimePlatform.Android) {
                AndroidUtils.getInstance().removeAccount((int)type);
            }
		}

		/// <summary>
		/// Determines whether the platform has been authorized
		/// </summary>
		/// <returns><c>true</c> if the specified type has authorized; otherwise, <c>false</c>.</returns>
		/// <param name="type">Type.</param>
		public static bool hasAuthorized(PlatformType type) {
			// Off Android this stays false; on Android it uses the same isValid query as the
			// isValid method below, so the two agree there.
			bool authorized = false; 

            if(Application.platform == RuntimePlatform.IPhonePlayer) {
            }
            else if(Application.platform == RuntimePlatform.Android) {
                authorized = AndroidUtils.getInstance().isValid((int)type);
            }

			return authorized;
		}
		
		/// <summary>
		/// Determines whether the platform is valid
		/// </summary>
		/// <returns><c>true</c> if the specified type is valid; otherwise, <c>false</c>.</returns>
		/// <param name="type">Type.</param>
		public static bool isValid(PlatformType type) {
            if(Application.platform == RuntimePlatform.Android) {
               return AndroidUtils.getInstance().isValid((int)type);
            }
			// Unlike hasAuthorized, the result off Android is true.
			return true;
		}

		/// <summary>
		/// 获取用户基本信息
		/// </summary>
		/// <param name='type'>
		/// 平台类型
		/// </param>
		public static void getUserInfo(PlatformType type, GetUserInfoResultEvent resultHandler) {
            if(Application.platform == RuntimePlatform.IPhonePlayer) {
            }
            else if(Application.platform == RuntimePlatform.Android) {
                AndroidUtils.getInstance().showUser((int)type, resultHandler);
            }

		}

		/// <summary>
		/// 分享内容到平台
		/// </summary>
		public static void shareContent(PlatformType type, Hashtable content, ShareResultEvent resultHandler) {
            if(Application.platform == RuntimePlatform.IPhonePlayer) {
            }
            else if(Application.platform == RuntimePlatform.Android) {
                AndroidUtils.getInstance().share((int)type, content, resultHandler);
            }
		}
	
		/// <summary>
		/// 一键分享
		/// </summary>
		public static void oneKeyShareContent(PlatformType[] types, Hashtable content, ShareResultEvent resultHandler) {
            if(Application.platform == RuntimePlatform.IPhonePlayer) {
            }
            else if (Application.platform == RuntimePlatform.Android)  // Android
            {
				// Issues a separate share for each listed type, in array order, with the same
				// content and handler; an empty array does nothing and a null array throws in the
				// foreach.
				foreach(var type in types)
					AndroidUtils.getInstance().share((int)type, content, resultHandler);
            }
		}
	
		public static void showShareMenu(PlatformType[] types, Hashtable content, int x, int y, MenuArrowDirection direction, ShareResultEvent resultHandler) {
            if(Application.platform == RuntimePlatform.IPhonePlayer) {
            }
            else if(Application.platform == RuntimePlatform.Android) {
                // On Android the types, x, y and direction arguments are not used; only content
                // and the handler reach onekeyShare.
                AndroidUtils.getInstance().onekeyShare(content, resultHandler);
            }
		}

		public static void showShareView(PlatformType type, Hashtable content, ShareResultEvent resultHandler) {
            if(Application.platform == RuntimePlatform.IPhonePlayer) {
            }
            else if(Application.platform == RuntimePlatform.Android) {
                // On Android this makes the same share call as shareContent.
                AndroidUtils.getInstance().share((int)type, content, resultHandler);
            }
		}

		public static void getFriends(PlatformType type, int page_no, int page_size, GetFriendsResultEvent resultHandler) {
            if(Application.platform == RuntimePlatform.IPhonePlayer) {
            }
            else if(Application.platform == RuntimePlatform.Android) {
                // The paging arguments are passed through unchanged, and results arrive through
                // resultHandler.
                AndroidUtils.getInstance().getFriends((int)type, page_no, page_size, resultHandler);
            }
		}
	
	}
}
