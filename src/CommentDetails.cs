namespace DatabaseComponents
{
	/// <summary>
	/// A new comment, as CatalogAccess.InsertComment sends it; ProductID is text, converted to
	/// Int when the command runs
	/// </summary>
	public struct CommentDetails
	{
		public string AddedBy;
		public string AddedByEmail;
		public string AddedByIP;
		public string Body;
		public string ProductID;
	}
}
