/*
 * Plain record for one ranked friend (name, image URL, points and rank), built from each ranking
 * entry by FormatObject.
 */
namespace DataModels
{
	public  class FellowObject
	{
		public string fellow_name;
		public string image_url;
		public int points;
		public int ranking;
			
		public FellowObject()
		{
		}
		
		public FellowObject(string fellowName, string imgUrl, int points, int ranking)
		{
			this.fellow_name = fellowName;
			this.image_url = imgUrl;
			this.points = points;
			this.ranking = ranking;
		}
}
}
