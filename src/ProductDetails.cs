/*
 * Carries one product's data as public fields, with the price as decimal and the weight as float.
 * After GetProductDetails on an ID with no product, ProductName stays null, and the tests rely on
 * that.
 */
namespace DatabaseComponents
{
	/// <summary>
	/// The details of one product, as CatalogAccess.GetProductDetails fills them
	/// </summary>
	public struct ProductDetails
	{
		public int ProductId;
		public string ProductName;
		public string Description;
		public string Thumbnail;
		public string Image;
		public decimal UnitPrice;
		public int UnitsInStock;
		public string Processor;
		public string RAM;
		public string HDD;
		public string Screen;
		public string GraphicCard;
		public string OpticalDrive;
		public string Wireless;
		public string Sound;
		public string Gates;
		public string OS;
		public int BatteryLength;
		public float Weight;
		public int Quarantee;
		public bool FrontPage;
	}
}
