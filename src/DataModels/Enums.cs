namespace DataModels
{
	// what a NetworkMedium or a panel is waiting for
	public enum RequestItem
	{
		None,
		DoLogin,
		DoLoginOut,
		DoAddPoints,
		// the pending share points re-sent after login
		DoPontsRecovery,
		SynFriends,
		FetchAvailablePrize,
		DoLuckyDraw,
		DoDiscardPrize,
		DoLuckyContact,
	}

	public enum ShareType
	{
		None,
		NewFootball,
		InviteFriend,
		Win,
	}

	// slots 0-10 of AudiosController.audios; each scene names its own clips in slot order
	public enum SoundType
	{
		SoundBallDispatcher,
		SoundBallsSwap,
		SoundReturnToLens,
		SoundReady,
		SoundGo,
		SoundStrategy,
		SoundMagicComboShooting,
		SoundMagicDrag,
		SoundMagicMagnet,
		SoundMagicShuffle,
		SoundHanuni,

		// shooting
		linzi_touch = 0,
		countdown_end = 1,
		countdown_hit = 2,
		countdown_miss = 3,
		check_in = 4,
		levelup_panel = 5,
		// juggling
		Juggle_KickSuccess = 0,
		Juggle_GameStart = 1,
		Game_End = 2,
		Juggle_Over = 3,
		// lucky draw
		GAME_Not_Win = 0,
		GAME_Win = 1,
	}

	public enum PageScrolling
	{
		Left,
		Right,
	}
}
