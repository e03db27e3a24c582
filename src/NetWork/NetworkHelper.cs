/*
 * Coroutines that fetch assets or JSON from the server and report the outcome through IBack. Each
 * one waits on a WWW request by yielding it, so it must run as a Unity coroutine. When the
 * transport succeeds, the JSON variants read errorCode through GetResult; for code 0 they pass the
 * reply to FormatObject.ParseObject and then call LoadingDidFinished, and otherwise
 * DidFailWithError gets the code or the transport error. The caller sees results only through the
 * object it passed in, because a replacement assigned to obj stays inside the coroutine.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using FormatModelObject;
using Boomlagoon.JSON;
using DataModels;

namespace NetWork
{
/// <summary>
/// Network helper.
/// </summary>
	public class NetworkHelper
	{

		/// <summary>
		/// downLoad Asset from assetbule.
		/// </summary>
		/// <returns>The result.</returns>
		/// <param name="url">URL.</param>
		/// <param name="assetType">Asset type.</param>
		/// <param name="obj">Object.</param>
		/// <param name="callBack">Call back.</param>
		public static IEnumerator DownloadAsset(string url, AssetType assetType, object obj, IBack callBack = null)
		{
			// begin Activity Indicator animating on a natively drawn Activity Indicator Widget
			Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
			// The indicator is stopped at the end, after both the success path and the failure
			// path.
			Handheld.StartActivityIndicator();
			// Use a WWW class to GO the asset
			WWW assetData = new WWW(url);


			yield return assetData;

			if(assetData.isDone && string.IsNullOrEmpty(assetData.error))
			{
				switch(assetType)
				{
				case AssetType.AT_Texture:
					GameObject gameObj = obj as GameObject;
					// AT_Texture expects a GameObject with a renderer; the downloaded texture
					// becomes the main texture of its material.
					gameObj.renderer.material.mainTexture = assetData.texture;
					break;
				case AssetType.AT_UITexture:
					Custom_GameObject go = obj as Custom_GameObject;
					if(go != null && null != go.gameObject)
					{
						UITexture texture = go.gameObject.GetComponent<UITexture>();
						if(texture)
						{
							texture.mainTexture = assetData.texture;
						}
					}
					go = null;
					// Unused assets are unloaded after the swap, and this also runs when the
					// target or its UITexture is missing.
					Resources.UnloadUnusedAssets();
					break;
				case AssetType.AT_AssetBundle:
					Custom_GameObject cgameObj = obj as Custom_GameObject;
					cgameObj.assetBundle = assetData.assetBundle;
					// The bundle is kept on the holder and its main asset stored as a GameObject;
					// the as cast gives null if the asset is another type.
					cgameObj.gameObject = assetData.assetBundle.mainAsset as GameObject;
					break;
				default:
					break;
				};
				// SUCCESS : YOU CAN USE YOUR GAMEOBJECT HERE
				if(callBack != null)
				{
					callBack.LoadingDidFinished();
				}

			}
			else
			{
				// can NOT GO YOUR GAMEOBJECT

				// FAILURE : WHY?
				if(callBack != null)
				{
					// The callback receives the WWW error text; with no callback, the failure is
					// silent.
					callBack.DidFailWithError(assetData.error);
				}
			}

			Handheld.StopActivityIndicator();

		}

		/// <summary>
		/// Gets the data from UR.
		/// </summary>
		/// <returns>The data from UR.</returns>
		/// <param name="url">URL.</param>
		/// <param name="objType">Object type.</param>
		/// <param name="obj">Object.</param>
		/// <param name="callBack">Call back.</param>
		public static IEnumerator GetDataFromURL(string url, ObjectType objType, object obj, 
			AdditionalObject addtionalObj, IBack callBack = null)
		{
			
			// 请求数据
			WWW getData = new WWW(url);

			yield return getData;

			if(getData.isDone && string.IsNullOrEmpty(getData.error))
			{
				// 转换数据
				string data = getData.text;
					
				Debug.Log("data:->" + data);
				
				// 开始检测数据
				JSONObject jsonObj = JSONObject.Parse(data);
				// A reply without errorCode counts as success, so any JSON object that lacks that
				// key is parsed as data.
				int code = GetResult(jsonObj);
				if(code == 0)
				{
					// 检测成功
					
					// 封装数据
					FormatObject.ParseObject(objType, ref obj, ref addtionalObj, jsonObj);
					
					// 发起回调
					if(callBack != null)
					{
						// Called whatever ParseObject returns, so a list target whose array key is
						// missing still reports success.
						callBack.LoadingDidFinished();
					}
						
				}
				else
				{
					// 失败
					string code_to_string = code.ToString();
					Debug.Log("error code: " + code_to_string);
					
					// 发起回调
					if(callBack != null)
					{
						// The code is passed as text: errorCode 3 gives "3", and an unparsable
						// reply gives "-1".
						callBack.DidFailWithError(code_to_string);
					}
				}

			}
			else
			{
				// 请求错误
				// 发起回调
				if(callBack != null)
				{
					callBack.DidFailWithError(getData.error);
				}
			}


		}


		/// <summary>
		/// Posts the data to UR.
		/// </summary>
		/// <returns>The data to UR.</returns>
		/// <param name="url">URL.</param>
		/// <param name="form">Form.</param>
		/// <param name="objType">Object type.</param>
		/// <param name="obj">Object.</param>
		/// <param name="callBack">Call back.</param>
		public static IEnumerator PostDataToURL(string url, WWWForm form, ObjectType objType, object obj,
			AdditionalObject addtionalObj, IBack callBack = null)
		{
			// 请求数据
			WWW getData = new WWW(url, form);
			
			// Yielding the WWW suspends the coroutine until the request finishes or fails.
			yield return getData;


			if(getData.isDone && string.IsNullOrEmpty(getData.error))
			{

				// 回收资源
				form = null;
				
				// 转换数据
				string data = getData.text;
					
				Debug.Log("data:->" + data);
				
				// 开始检测数据
				JSONObject jsonObj = JSONObject.Parse(data);
				int code = GetResult(jsonObj);
				if(code == 0)
				{
					// 检测成功
					
					// 封装数据
					FormatObject.ParseObject(objType, ref obj, ref addtionalObj, jsonObj);
					
					// 发起回调
					if(callBack != null)
					{
						callBack.LoadingDidFinished();
					}
						
				}
				else
				{
					// 失败
					string code_to_string = code.ToString();
					Debug.Log("error code: " + code_to_string);
					
					// 发起回调
					if(callBack != null)
					{
						callBack.DidFailWithError(code_to_string);
					}
				}
							
			}
			else
			{
				Debug.Log("destory form");
				// 回收资源
				form = null;

				Debug.Log("what's the hell !!! isDone ? " + getData.isDone + " error is empty ? "
					+ string.IsNullOrEmpty(getData.error) +  " error : " + getData.error);
				// 发起回调
				if(callBack != null)
				{
					callBack.DidFailWithError(getData.error);
				}

			}
			
			
		}


		/// <summary>
		/// Posts the data to UR.
		/// </summary>
		/// <returns>The data to UR.</returns>
		/// <param name="url">URL.</param>
		/// <param name="postData">Post data.</param>
		/// <param name="objType">Object type.</param>
		/// <param name="obj">Object.</param>
		/// <param name="callBack">Call back.</param>
		public static IEnumerator PostJSONDataToURL(string url, byte[] postData, ObjectType objType, object obj,
			AdditionalObject addtionalObj, IBack callBack = null)
		{
			// Null or empty data ends the coroutine at once without calling either callback
			// method.
			if(postData == null || postData.Length <= 0)
			{
				// 检测错误
				yield break;
			}

			Hashtable postHeader = new Hashtable();
			// The JSON header matches the UTF-8 JSON bodies built by the interface methods.
			postHeader.Add("Content-Type", "application/json");
			// 请求数据
			WWW getData = new WWW(url, postData, postHeader);
			
			yield return getData;
			
			
			if(getData.isDone && string.IsNullOrEmpty(getData.error))
			{
				// 转换数据
				string data = getData.text;
					
				Debug.Log("data:->" + data);
				
				// 开始检测数据
				JSONObject jsonObj = JSONObject.Parse(data);
				int code = GetResult(jsonObj);
				if(code == 0)
				{
					// 检测成功
					
					// 封装数据
					FormatObject.ParseObject(objType, ref obj, ref addtionalObj, jsonObj);
					
					// 发起回调
					if(callBack != null)
					{
						callBack.LoadingDidFinished();
					}
						
				}
				else
				{
					// 失败
					string code_to_string = code.ToString();
					Debug.Log("error code: " + code_to_string);
					
					// 发起回调
					if(callBack != null)
					{
						callBack.DidFailWithError(code_to_string);
					}
				}
							
			}
			else
			{
				Debug.Log("what's the hell !!! isDone ? " + getData.isDone + " error is empty ? "
				          + string.IsNullOrEmpty(getData.error) +  " error : " + getData.error);
				// 发起回调
				if(callBack != null)
				{
					callBack.DidFailWithError(getData.error);
				}
				
			}
			
			
		}
		
		
		/// <summary>
		/// 通过返回值获取操作结果.
		/// </summary>
		/// <returns>0 正常 ，非零 错误 (-1: 返回的不是 JSON)</returns>
		/// <param name="jsonObj">Json object.</param>
		private static int GetResult(JSONObject jsonObj)
		{
			// A failed parse arrives here as null and becomes -1.
			if(jsonObj == null)
			{
				return -1;
			}
			int resultCode = 0;
			if(jsonObj.ContainsKey("errorCode"))
			{
				double errorBack = jsonObj.GetNumber("errorCode");
				// The number is truncated to int, so 2.7 becomes 2 and 0.5 becomes 0, which reads
				// as success.
				resultCode = (int)errorBack;
			}
			return resultCode;
		}

	}
}
