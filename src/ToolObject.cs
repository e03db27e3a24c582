/*
 * Static utilities for a Unity/NGUI app: building paths under streaming assets, the handheld
 * activity indicator, regex checks for email, mainland mobile and landline numbers, NGUI sprite
 * swapping, inclusive random integers, half-up rounding, aspect-fill sizing, reachability and
 * scene loading. The three Check_ methods all go through IsMatch_Regulation, which rejects null or
 * empty input before any matching.
 */
using UnityEngine;
using System.IO;
using System.Text.RegularExpressions;		//正规表达式

/// <summary>
/// Static helpers, with no state but RandomValue's generator; every method can be called from any
/// script without an instance.
/// </summary>
public class ToolObject
{
	/// <summary>
	/// Path on streaming asset directory
	/// </summary>
	public static string StreamAssetPath(string fileName)
	{
		string path = string.Empty;
		path = Path.Combine(Application.streamingAssetsPath, fileName);
		// When fileName is empty the combined path is just the streaming assets folder, so a slash
		// is appended and the result can be prefixed to file names.
		if (string.IsNullOrEmpty(fileName))
		{
			path += "/";
		}
		return path;
	}

	public static void StartActivityIndicator()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator ();
	}
	
	public static void StopActivityIndicator()
	{
		Handheld.StopActivityIndicator ();
	}

	//判断输入字符串是否是Email格式(正则表达式验证) 例如: abc-8._+def@19d-8.example 符合正则表达式的规则
	public static bool Check_Email(string email)
	{
		string pattern = "^\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*$";
		return IsMatch_Regulation(pattern, email);
	}

	//判断输入字符串是否大陆移动,联通,电信手机号码(正则表达式验证) 例如: 13500000000 符合正则表达式的规则
	public static bool Check_Mobile(string mobile)
	{
		// Eleven digits with no spaces or country code: a leading 1, a second digit from 3 to 9,
		// then nine more.
		string pattern = @"^1[3456789][0-9]{9}$";
		return IsMatch_Regulation(pattern, mobile);
	}

	//判断输入字符串是否国内固定电话号码(正则表达式验证)
	public static bool Check_Tel(string tel)
	{
		// Needs a hyphenated area code: three digits plus eight (010-12345678) or four digits plus
		// seven or eight (0755-1234567).
		string pattern = @"^(\d{3}-\d{8}|\d{4}-\d{7,8})$";
		return IsMatch_Regulation(pattern, tel);
	}

	//判断字符串是否符合正则表达式规则
	public static bool IsMatch_Regulation(string rule, string input)
	{
		// A null or empty rule or input returns false without matching, so blank fields simply
		// fail the check.
		if (string.IsNullOrEmpty(rule) || string.IsNullOrEmpty(input))
		{
			return false;
		}

		Debug.Log("input: " + input + " rule: " + rule);
		return Regex.IsMatch(input, rule);
	}

	//usage for uipanels
	public static void SetSprite(GameObject gameObj, string sprite_name)
	{
		UISprite sprite = gameObj.GetComponent<UISprite>();
		if (null != sprite)
		{
			sprite.spriteName = sprite_name;
			sprite.MakePixelPerfect();
		}		
	}

	public static void SetSprite_GameObject(GameObject gameObj, string sprite_name)
	{
		UISprite sprites = gameObj.GetComponentInChildren<UISprite>();
		if (null != sprites)
		{
			sprites.spriteName = sprite_name;
			sprites.MakePixelPerfect();
		}
	}
	
	// One generator for every call: fresh ones seeded from the clock in quick succession repeat a value.
	static System.Random rm = new System.Random();

	//取值为: min, max
	public static int RandomValue(int min, int max)
	{
		// Next excludes its upper bound, so passing max + 1 makes both ends reachable:
		// RandomValue(1, 3) returns 1, 2 or 3.
		int value = rm.Next(min, max + 1);
		if(max + 1 == value)
		{
			value = max;
		}
		
		return value;
	}

	public static decimal MathRound(decimal num)
	{
		// Rounds half up using floor plus fraction: 2.5 gives floor 2 and fraction 0.5, so 3; -2.5
		// gives floor -3 and fraction 0.5, so -2. The value passes through double, so any
		// precision beyond double is lost.
		double db = System.Convert.ToDouble(num);
		double floorNum = System.Math.Floor(db);
		double calNum = db - floorNum;
		if (calNum >= 0.5)
		{
			calNum = 1;
		}
		else
		{
			calNum = 0;
		}
		
		decimal calnum = System.Convert.ToDecimal(calNum);
		decimal floorNum2 = System.Convert.ToDecimal(floorNum);
		
		return (floorNum2 + calnum);
	}

	public static int This_Year()
	{
		return System.DateTime.Now.Year;
	}

	public static bool NetworkReachable()
	{
		return !(Application.internetReachability == NetworkReachability.NotReachable);
	}

	public static Vector3 FillKeepingRatio(float rectWidth, float rectHeight, Vector2 initialSize)
	{
		Vector3 size = Vector3.one;

		// Scales initialSize to cover the rect and keep its ratio, so one side matches the rect
		// and the other may overflow: rect 200x100 with initial 100x100 gives ratios 2 and 1, the
		// width branch, a factor of 2 and a result of 200x200, with z left at 1.
		float rectRatio = rectWidth / rectHeight;
		float initialRatio = initialSize.x / initialSize.y;
		if (initialRatio < rectRatio)
		{
			float widthRatio = rectWidth / initialSize.x;
			size.x = rectWidth;
			size.y = initialSize.y * widthRatio;
		}
		else
		{
			float heightRatio = rectHeight / initialSize.y;
			size.x = initialSize.x * heightRatio;
			size.y = rectHeight;
		}

		return size;
	}

	public static void LoadScene(string sceneName)
	{
		if (string.IsNullOrEmpty(sceneName))
		{
			return;
		}

		Application.LoadLevel(sceneName);
	}
}
