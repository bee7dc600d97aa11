namespace DatabaseComponents
{
	/// <summary>
	/// The name and description of one category, as CatalogAccess.GetCategoryDetails fills it
	/// </summary>
	public struct CategoryDetails
	{
		public string CategoryName;
		public string Description;
	}
}
