namespace FormatModelObject
{
	// how a server reply is parsed into the object a request passes
	public enum ObjectType
	{
		Hint,
		UserInfo,
		AddPoints,
		Ranking,
		LuckyDraw,
		AvailablePrize,
		AppMasks,
		// a reply with no object to fill
		UnHandled,
	}

	public class AdditionalObject
	{
	}
}
