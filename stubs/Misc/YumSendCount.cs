// Stand-in for the analytics plugin (YumSendCount): each event is printed as "[count] MESSAGE".
using System;

public static class YumSendCount
{
	public static void YumSendMesg(string message)
	{
		Console.WriteLine("[count] " + message);
	}
}
