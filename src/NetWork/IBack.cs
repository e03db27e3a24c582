namespace NetWork
{
	// told how a request ended
	public interface IBack
	{
		void LoadingDidFinished();
		void DidFailWithError(string error);
	}

	public enum AssetType
	{
		AT_Texture,
		// every caller hands a Custom_GameObject whose object holds a UITexture
		AT_UITexture,
		AT_AssetBundle,
	}
}
