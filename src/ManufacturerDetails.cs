namespace DatabaseComponents
{
	/// <summary>
	/// The name and description of one manufacturer, as CatalogAccess.GetManufacturerDetails fills it
	/// </summary>
	public struct ManufacturerDetails
	{
		public string ManufacturerName;
		public string description;
	}
}
