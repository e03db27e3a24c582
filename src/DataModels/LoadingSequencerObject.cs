/*
 * Holds the name of the scene to load next in one shared static field. The setter ignores null, so
 * the empty string stays until a real name is set.
 */
namespace DataModels
{
/// <summary>
/// <para>场景加载队列</para>
/// <para>加载场景时候,把要跳转目标场景调整</para>
/// </summary>
public class LoadingSequencerObject 
{
	

	private static LoadingSequencerObject mInstance = null;
	public static LoadingSequencerObject instance 
	{
		get
		{
			if( mInstance == null)
			{
				mInstance = new LoadingSequencerObject();
		
			}
			return mInstance;
		}
	}

	public LoadingSequencerObject()
	{

	}



	private static string scene_name = string.Empty;
	public string seneName
	{
		get 
		{
			return LoadingSequencerObject.scene_name;
		}
		set
		{

			if(value != null)
			{
				LoadingSequencerObject.scene_name = value;
			}

		}
	}



}
}
