/// <summary>
/// <para>提示语</para>
/// </summary>
using System.Collections.Generic;



namespace DataModels
{
/// <summary>
/// Stores hint messages grouped by tag and picks one at random. The dictionary and load flag are
/// static, so every instance shares them.
/// </summary>
public class HintMessageObject 
{
	// singleton instance
	private static HintMessageObject mInstance = null;
	/// <summary>
	/// The first read also creates an empty dictionary, so after Destroy the next read starts over
	/// with no messages.
	/// </summary>
	public static HintMessageObject instance 
	{
		get 
		{
			if(mInstance == null)
			{
				mInstance = new HintMessageObject();
				HintMessageObject.dictionary_message = new Dictionary<string, List<string>>();

			}
			return mInstance;
		}
	}

	public static void Destroy()
	{
		HintMessageObject.dictionary_message = null;
		HintMessageObject.mInstance = null;
	}

	
	public HintMessageObject()
	{

	}






	// all messages
	private static Dictionary< string, List<string> > dictionary_message = null;
	/// <summary>
	/// A null assignment is ignored, so the shared dictionary is replaced only by a real one.
	/// </summary>
	public Dictionary< string, List<string> > Dictionary_Message
	{
		get
		{
			return HintMessageObject.dictionary_message;
		}
		set
		{
			if(value != null)
			{
				HintMessageObject.dictionary_message = value;
			}
		}
	}


	// 根据字段 返回提示信息
	public string RandomMessageWithTag(string type)
	{
		// 检测
		// 消息字典检测
		if(HintMessageObject.dictionary_message == null || string.IsNullOrEmpty(type))
		{
			return null;
		}

		if(! HintMessageObject.dictionary_message.ContainsKey(type))
		{
			return null;
		}
		
		// Only a known tag gets this far, and a null or empty list still returns null below. The
		// index comes from ToolObject.RandomValue with bounds 0 and Count - 1, e.g. 0 and 2 for
		// three messages.
		List<string> list_result = null;
		HintMessageObject.dictionary_message.TryGetValue(type, out list_result);

		// 检测结果
		if(list_result == null || list_result.Count <= 0)
		{
			return null;
		}

		// 调用客户端 随机算法 返回随机信息
		int index = ToolObject.RandomValue(0, (list_result.Count - 1)); 

		return list_result[index];


	}





	// have load?
	private static bool load_flag = false;
	public bool DataLoaded
	{
		set
		{
			if(HintMessageObject.load_flag != value)
			{
				HintMessageObject.load_flag = value;
			}
		}
		get
		{
			return HintMessageObject.load_flag;
		} 
	}

}
}
