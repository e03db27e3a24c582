// Stand-in for the UnityScript built-in functions (UnityScript.Lang.UnityBuiltins): parseInt as Loading calls it.
namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		// the whole-number part (truncation)
		public static int parseInt(float value)
		{
			return (int)value;
		}
	}
}
