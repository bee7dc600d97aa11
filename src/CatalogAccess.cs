using System.Data;
using System.Data.SqlClient;
using System;
namespace DatabaseComponents
{
	/// <summary>
	/// The CatalogAccess class is the base class for the Product
	/// Catalog functionality
	/// </summary>
	public static class CatalogAccess
	{

		/// <summary>
		/// Static constructor is called before any static member of this class is used.
		/// The static methods of this class are database access methods
		/// </summary>
		static CatalogAccess()
		{
		}
		/// <summary>
		/// GetCategories returns a DataTable containing the categories
		/// of the catalog.
		/// </summary>
		/// <returns>Return the categories of the catalog.</returns>
        public static DataTable GetCategories()
        {
            SqlCommand comm = GenericDataAccess.CreateCommand();
            comm.CommandText = "GetCategories";
            return GenericDataAccess.ExecuteSelectCommand(comm);
        }

		/// <summary>
		/// GetManufacturers returns a DataTable containing the manufacturers
		/// present in the catalog
		/// </summary>
		/// <returns>Return the manufacturers present in the catalog.</returns>

		public static DataTable GetManufacturers() 
		{
			// Create the command object and set its name.
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "GetManufacturers";

			// Execute the command and save the results in a DataTable.
			DataTable table = GenericDataAccess.ExecuteSelectCommand(comm);
			return table;
		}

		/// <summary>
		/// GetCategoryDetails retrieves from the database the name and description
		/// of the category with the specified id, and returns them as a CategoryDetails.
		/// </summary>
		public static CategoryDetails GetCategoryDetails(string categoryId) 
		{
			// Create the command object
			SqlCommand comm = GenericDataAccess.CreateCommand();
      
			// Set the name of the stored procedure
			comm.CommandText = "CatalogGetCategoryDetails";
      
			// Create a new parameter
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@CategoryID";
			// The id arrives as a string and is converted to Int only when the command executes.
			// Text that is not a number makes the select throw, and the exception is not caught
			// here.
			param.Value = categoryId; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
			
			// Execute the command
			DataTable table = GenericDataAccess.ExecuteSelectCommand(comm);
			// Save the results in the details structure
			
			CategoryDetails category = new CategoryDetails();
			// With no matching row, an empty CategoryDetails is returned rather than null.
			if (table.Rows.Count>0) 
			{
				category.CategoryName = table.Rows[0]["CategoryName"].ToString();
				category.Description = table.Rows[0]["Description"].ToString();
			}
			return category;
		}


		/// <summary>
		/// GetManufacturerDetails retrieves from the database the name and description
		/// of the manufacturer with the specified id, and returns them as a ManufacturerDetails.
		/// </summary>
		public static ManufacturerDetails GetManufacturerDetails(string manufactuerId) 
		{
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "CatalogGetManufacturerDetails";

			// Create a new parameter 
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@ManufacturerID ";
			param.Value = manufactuerId; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
			DataTable table = GenericDataAccess.ExecuteSelectCommand(comm);
			ManufacturerDetails manDetails = new ManufacturerDetails();
			// With no matching row, an empty ManufacturerDetails is returned rather than null.
			if (table.Rows.Count>0) 
			{
				manDetails.ManufacturerName =  table.Rows[0]["ManufacturerName"].ToString ();
				manDetails.description =  table.Rows[0]["Description"].ToString();
			}
			return manDetails;
		}


		/// <summary>
		/// GetProductsInCategory gets the products from the specified page
		/// that are in the specified category.
		/// </summary>
		public static DataTable GetProductsInCategory(string categoryId, string pageNumber,
			out int howManyPages) 
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "CatalogGetProductsInCategoryTest";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@CategoryID";
			param.Value = categoryId; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@DescriptionLength";
			// Description length and page size come from EshopConfiguration, so the procedure
			// trims descriptions and pages with the same values used to count pages below.
			param.Value = EshopConfiguration.ProductDescriptionLength;
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@PageNumber";
			// A non-numeric page number makes the select throw when it runs.
			param.Value = pageNumber; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@ProductsPerPage";
			// This must equal the divisor used in the page count, or the page count will not match
			// the rows returned.
			param.Value = EshopConfiguration.ProductsPerPage; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
	
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@HowManyProducts";
			param.Direction = ParameterDirection.Output;
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Execute the command
			DataTable table = GenericDataAccess.ExecuteSelectCommand(comm);

			// Calculate the number of pages
			int howManyProducts = int.Parse(comm.Parameters["@HowManyProducts"].Value.ToString());
			// Page count rounds up, so a partial last page still counts. For example, 23 products
			// at 10 per page gives 3 pages, and 0 products gives 0 pages.
			howManyPages = (int)Math.Ceiling((double)howManyProducts/(double)EshopConfiguration.ProductsPerPage);

			// Return the results
			return table;
		}

		/// <summary>
		/// GetProductsPerManufacturer gets the products from the specified page
		/// that are from the specified manufacturer.
		/// </summary>
		public static DataTable GetProductsPerManufacturer(string manufacturerId, string pageNumber,
			out int howManyPages) 
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "CatalogGetProductsPerManufacturerTest";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@ManufacturerID";
			param.Value = manufacturerId; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@DescriptionLength";
			param.Value = EshopConfiguration.ProductDescriptionLength;
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@PageNumber";
			param.Value = pageNumber; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@ProductsPerPage";
			param.Value = EshopConfiguration.ProductsPerPage; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
	
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@HowManyProducts";
			param.Direction = ParameterDirection.Output;
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Execute the command
			DataTable table = GenericDataAccess.ExecuteSelectCommand(comm);

			// Calculate the number of pages
			int howManyProducts = int.Parse(comm.Parameters["@HowManyProducts"].Value.ToString());
			// Rounds up the same way as GetProductsInCategory.
			howManyPages = (int)Math.Ceiling((double)howManyProducts/(double)EshopConfiguration.ProductsPerPage);
			
			// Return the results
			return table;
		}

		/// <summary>
		/// GetProductsInFrontPage gets the products from the specified page
		/// </summary>
		public static DataTable GetProductsInFrontPage( string pageNumber,
			out int howManyPages) 
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "CatalogGetProductsInFrontPageTest";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@DescriptionLength";
			param.Value = EshopConfiguration.ProductDescriptionLength;
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@PageNumber";
			param.Value = pageNumber; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@ProductsPerPage";
			param.Value = EshopConfiguration.ProductsPerPage; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
	
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@HowManyProducts";
			param.Direction = ParameterDirection.Output;
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Execute the command
			DataTable table = GenericDataAccess.ExecuteSelectCommand(comm);

			// Calculate the number of pages
			int howManyProducts = int.Parse(comm.Parameters["@HowManyProducts"].Value.ToString());
			// Rounds up the same way as GetProductsInCategory.
			howManyPages = (int)Math.Ceiling((double)howManyProducts/(double)EshopConfiguration.ProductsPerPage);
			
			// Return the results
			return table;
		}






		/// <summary>
		/// GetProductDetails gets the details about a product and returns them as output
		/// </summary>
		public static ProductDetails GetProductDetails(string productId) 
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "CatalogGetProductDetails";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@ProductID";
			param.Value = productId; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
			
			// Execute the command
			DataTable table = GenericDataAccess.ExecuteSelectCommand(comm);

			// When no row matches, a default ProductDetails is returned, not null. Callers cannot
			// tell "not found" apart from empty fields.
			ProductDetails productDetails = new ProductDetails();
			if (table.Rows.Count>0) 
			{
				DataRow row = table.Rows[0];
				
				// The id is parsed only when a row was found. A non-numeric id fails earlier, when
				// the command runs with the Int parameter.
				productDetails.ProductId = int.Parse(productId);
				productDetails.ProductName = row["ProductName"].ToString();
				productDetails.Description = row["Description"].ToString();
				productDetails.Thumbnail = row["Thumbnail"].ToString();
				productDetails.Image = row["Image"].ToString();
				// Numeric columns make a round trip through text. A NULL column turns into an
				// empty string, and the Parse call then throws. Decimal and float parsing follow
				// the current culture's number format.
				productDetails.UnitPrice = decimal.Parse(row["UnitPrice"].ToString());
				productDetails.UnitsInStock = int.Parse(row["UnitsInStock"].ToString());
				productDetails.Processor = row["Processor"].ToString();
				productDetails.RAM = row["RAM"].ToString();
				productDetails.HDD = row["HDD"].ToString();
				productDetails.Screen = row["Screen"].ToString();
				productDetails.GraphicCard = row["GraphicCard"].ToString();
				productDetails.OpticalDrive = row["OpticalDrive"].ToString();
				productDetails.Wireless = row["Wireless"].ToString();
				productDetails.Sound = row["Sound"].ToString();
				productDetails.Gates = row["Gates"].ToString();
				productDetails.OS = row["OS"].ToString();
				productDetails.BatteryLength = int.Parse(row["BatteryLength"].ToString());
				productDetails.Weight = float.Parse(row["Weight"].ToString());
				productDetails.Quarantee = int.Parse(row["Quarantee"].ToString());
				// A bit column prints as "True" or "False", which is the text bool.Parse accepts.
				productDetails.FrontPage =  bool.Parse(row["FrontPage"].ToString());

			}
			return productDetails;
		}

		/// <summary>
		/// UpdateCategory updates the information about a category in the database returns true
		/// if the operation is succesful, and false otherwise 
		/// </summary>
		public static bool UpdateCategory(string id, string name, string description)
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "CatalogUpdateCategory";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@CategoryID";
			param.Value = id; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@CategoryName";
			param.Value = name; 
			param.SqlDbType = SqlDbType.NVarChar;
			// Size caps the value sent to 50 characters.
			param.Size = 50;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Description ";
			param.Value = description; 
			param.SqlDbType = SqlDbType.NVarChar;
			// Size caps the value sent to 1000 characters.
			param.Size = 1000;
			comm.Parameters.Add(param);
			// ret stays -1 if the call throws. Any exception is swallowed and reported as false,
			// and a result of -1 from ExecuteNonQuery also reads as false.
			int ret = -1;
			try
			{
				ret = GenericDataAccess.ExecuteNonQuery(comm);
			}
			catch
			{
			}
			// true means the call completed without throwing and did not return -1. It does not
			// mean a row was changed, since 0 rows affected still returns true.
			return ret != -1;
		}

		/// <summary>
		/// DeleteCategory deletes a category from the database
		/// </summary>
		/// <param name="categoryId">The category that will be deleted</param>
		/// <returns>True if the operation is succesful, false otherwise</returns>
		public static bool DeleteCategory(string categoryId) 
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "CatalogDeleteCategory";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@CategoryID";
			param.Value = categoryId; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
			// Same pattern as UpdateCategory: an exception or a -1 result gives false.
			int ret = -1;
			try
			{
				ret = GenericDataAccess.ExecuteNonQuery(comm);
			}
			catch
			{
			}
			// Deleting an id that matches nothing affects 0 rows and still returns true.
			return ret != -1;
		}

		/// <summary>
		/// AddCategory adds a new category to the database
		/// </summary>
		/// <param name="name">The name of the new category</param>
		/// <param name="description">The description of the new category</param>
		/// <returns>returns true if the operation is succesful, false otherwise</returns>
		public static bool AddCategory(string name, string description)
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "CatalogAddCategory";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@CategoryName";
			param.Value = name; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 50;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Description ";
			param.Value = description; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 1000;
			comm.Parameters.Add(param);
			// Same pattern as UpdateCategory: an exception or a -1 result gives false.
			int ret = -1;
			try
			{
				ret = GenericDataAccess.ExecuteNonQuery(comm);
			}
			catch
			{
			}
			return ret != -1;
		}

		/// <summary>
		/// UpdateManufacturer updates the information about a manufacturer in the database returns true
		/// if the operation is succesful, and false otherwise 
		/// </summary>
		public static bool UpdateManufacturer(string manufacturerId, string name, string description)
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "CatalogUpdateManufacturer";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@ManufacturerID";
			param.Value = manufacturerId; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@ManufacturerName";
			param.Value = name; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 50;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Description ";
			param.Value = description; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 1000;
			comm.Parameters.Add(param);
			// Same pattern as UpdateCategory: an exception or a -1 result gives false.
			int ret = -1;
			try
			{
				ret = GenericDataAccess.ExecuteNonQuery(comm);
			}
			catch
			{
			}
			return ret != -1;
		}


		/// <summary>
		/// AddManufacturer adds a new manufacturer to the database
		/// </summary>
		/// <param name="manufacturerName">The name of the new manufacturer</param>
		/// <param name="description">The description of the new manufacturer</param>
		/// <returns>returns true if the operation is succesful, false otherwise</returns>
		public static bool AddManuacturer(string manufacturerName, string description)
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "CatalogAddManufacturer";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@ManufacturerName";
			param.Value = manufacturerName; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 50;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Description ";
			param.Value = description; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 1000;
			comm.Parameters.Add(param);
			// Same pattern as UpdateCategory: an exception or a -1 result gives false.
			int ret = -1;
			try
			{
				ret = GenericDataAccess.ExecuteNonQuery(comm);
			}
			catch
			{
			}
			return ret != -1;
		}

		/// <summary>
		/// DeleteManufacturer deletes a manufacturer from the database
		/// </summary>
		/// <param name="manufacturerId">The manufacturer that will be deleted</param>
		/// <returns>True if the operation is succesful, false otherwise</returns>
		public static bool DeleteManufacturer(string manufacturerId) 
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "CatalogDeleteManufacturer";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@ManufacturerID";
			param.Value = manufacturerId; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
			// Same pattern as UpdateCategory: an exception or a -1 result gives false.
			int ret = -1;
			try
			{
				ret = GenericDataAccess.ExecuteNonQuery(comm);
			}
			catch
			{
			}
			return ret != -1;
		}


		/// <summary>
		/// InsertComment adds a new comment to the database
		/// </summary>
		/// <param name="cd">All info about the new comment as a struct</param>
		/// <returns>True if the operation was succesful, false otherwise</returns>
		public static bool InsertComment(CommentDetails cd)
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "CatalogInsertComment";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@AddedBy";
			param.Value = cd.AddedBy; 
			param.SqlDbType = SqlDbType.NVarChar;
			// Name, email and IP are each sent as NVarChar with a 256-character cap.
			param.Size = 256;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@AddedByEmail";
			param.Value = cd.AddedByEmail; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 256;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@AddedByIP";
			param.Value = cd.AddedByIP; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 256;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Body";
			param.Value = cd.Body; 
			param.SqlDbType = SqlDbType.NVarChar;
			// The comment body is capped at 1000 characters, the same cap UpdateComment uses.
			param.Size = 1000;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@ProductID";
			param.Value = cd.ProductID; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Same pattern as UpdateCategory. A conversion failure on ProductID also ends up as
			// false here.
			int ret = -1;
			try
			{
				ret = GenericDataAccess.ExecuteNonQuery(comm);
			}
			catch
			{
			}
			return ret != -1;
		}




		/// <summary>
		/// GetCommentsPerProduct gets the comments for a product from the database
		/// </summary>
		/// <param name="productId">The product id</param>
		/// <returns>a DataTable with all comments for the specified product</returns>
		public static DataTable GetCommentsPerProduct(string productId) 
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			// An unknown product id gives an empty table.
			comm.CommandText = "CatalogGetCommentsPerProduct";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@ProductID";
			param.Value = productId; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
			
			// Execute the command
			DataTable table = GenericDataAccess.ExecuteSelectCommand(comm);

			// Return the results
			return table;
		}



		/// <summary>
		/// GetComment returns a comment from the database when given its id
		/// </summary>
		/// <param name="commentId">Comment Id</param>
		/// <returns>A data Table containing the comment details</returns>
		public static DataTable GetComment(string commentId) 
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			// Returns the raw table. An unknown id gives an empty table, not an exception.
			comm.CommandText = "CatalogGetComment";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@CommentID";
			param.Value = commentId; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
			
			// Execute the command
			DataTable table = GenericDataAccess.ExecuteSelectCommand(comm);

			// Return the results
			return table;
		}

		/// <summary>
		/// AdminGetProductsInCategory gets all products in the specified category
		/// </summary>
		public static DataTable AdminGetProductsInCategory(string categoryId)
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			// Unlike the paged lists, this returns all rows with no page or description-length
			// arguments.
			comm.CommandText = "AdminGetProductsInCategory";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@CategoryID";
			param.Value = categoryId; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Execute the command
			DataTable table = GenericDataAccess.ExecuteSelectCommand(comm);

			return table;
		}

		/// <summary>
		/// AdminGetProductsPerManufacturer returns every product of one manufacturer without
		/// paging. A non-numeric id makes the select throw.
		/// </summary>
		public static DataTable AdminGetProductsPerManufacturer(string manufacturerId)
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "AdminGetProductsPerManufacturer";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@ManufacturerID";
			param.Value = manufacturerId; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
			// Execute the command
			DataTable table = GenericDataAccess.ExecuteSelectCommand(comm);
			return table;
		}

		/// <summary>
		/// Updates every column of one product in a single call. All 23 values are always sent, so
		/// any field left empty overwrites the stored value.
		/// </summary>
		public static bool UpdateProduct(string productId, string manufacturerID, string categoryID, string productName, string description,
		string thumbnail, string image, string unitPrice, string UnitsInStock, string processor, string RAM, string HDD, string screen,
		string graphicCard, string opticalDrive, string wireless, string Sound, string gates, string OS, string batteryLength, string weight,
		string Quarantee, string frontPage)
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "CatalogUpdateProduct";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@ProductID";
			param.Value = productId; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@ManufacturerID";
			param.Value = manufacturerID; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@CategoryID";
			param.Value = categoryID; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@ProductName";
			param.Value = productName; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 100;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Description";
			param.Value = description; 
			param.SqlDbType = SqlDbType.NVarChar;
			// No Size is set on Description, so the provider derives the size from the value's
			// length.
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Thumbnail";
			param.Value = thumbnail; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 50;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Image";
			param.Value = image;
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 50;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@UnitPrice";
			param.Value = unitPrice; 
			// The price string is converted to Decimal only at execution. A value that does not
			// convert makes the call fail, which is reported as false.
			param.SqlDbType = SqlDbType.Decimal;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@UnitsInStock";
			param.Value = UnitsInStock; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Processor";
			param.Value = processor; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 200;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@RAM";
			param.Value = RAM; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 50;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@HDD";
			param.Value = HDD; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 50;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Screen";
			param.Value = screen; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 50;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@GraphicCard";
			param.Value = graphicCard; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 300;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@OpticalDrive";
			param.Value = opticalDrive; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 100;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Wireless ";
			param.Value = wireless; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 100;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Sound";
			param.Value = Sound; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 100;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Gates";
			param.Value = gates; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 100;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@OS";
			param.Value = OS; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 100;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@BatteryLength";
			param.Value = batteryLength; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Weight";
			param.Value = weight; 
			// Weight is sent as Float and converted from the string at execution.
			param.SqlDbType = SqlDbType.Float;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Quarantee";
			param.Value = Quarantee; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@FrontPage";
			param.Value = frontPage; 
			// FrontPage goes to a Bit parameter. The string must convert to a boolean, such as
			// "True" or "False".
			param.SqlDbType = SqlDbType.Bit;
			comm.Parameters.Add(param);

			// Every field is a string converted at execution. One bad numeric field makes the
			// whole update return false, and nothing is written.
			int ret = -1;
			try
			{
				ret = GenericDataAccess.ExecuteNonQuery(comm);
			}
			catch
			{
			}
			return ret != -1;
		}


		
		/// <summary>
		/// Creates a product from the same fields as UpdateProduct except the id, which the
		/// procedure assigns. The method returns only success or failure, not the new id.
		/// </summary>
		public static bool CreateProduct(string manufacturerID, string categoryID, string productName, string description,
			string thumbnail, string image, string unitPrice, string UnitsInStock, string processor, string RAM, string HDD, string screen,
			string graphicCard, string opticalDrive, string wireless, string Sound, string gates, string OS, string batteryLength, string weight,
			string Quarantee, string frontPage)
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "CatalogCreateProduct";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@ManufacturerID";
			param.Value = manufacturerID; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@CategoryID";
			param.Value = categoryID; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@ProductName";
			param.Value = productName; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 100;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Description";
			param.Value = description; 
			param.SqlDbType = SqlDbType.NVarChar;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Thumbnail";
			param.Value = thumbnail; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 50;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Image";
			param.Value = image;
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 50;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@UnitPrice";
			param.Value = unitPrice; 
			param.SqlDbType = SqlDbType.Decimal;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@UnitsInStock";
			param.Value = UnitsInStock; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Processor";
			param.Value = processor; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 200;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@RAM";
			param.Value = RAM; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 50;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@HDD";
			param.Value = HDD; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 50;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Screen";
			param.Value = screen; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 50;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@GraphicCard";
			param.Value = graphicCard; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 300;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@OpticalDrive";
			param.Value = opticalDrive; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 100;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Wireless ";
			param.Value = wireless; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 100;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Sound";
			param.Value = Sound; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 100;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Gates";
			param.Value = gates; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 100;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@OS";
			param.Value = OS; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 100;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@BatteryLength";
			param.Value = batteryLength; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Weight";
			param.Value = weight; 
			param.SqlDbType = SqlDbType.Float;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Quarantee";
			param.Value = Quarantee; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@FrontPage";
			param.Value = frontPage; 
			param.SqlDbType = SqlDbType.Bit;
			comm.Parameters.Add(param);

			// Same pattern as UpdateProduct: any failed conversion or exception gives false.
			int ret = -1;
			try
			{
				ret = GenericDataAccess.ExecuteNonQuery(comm);
			}
			catch
			{
			}
			return ret != -1;
		}


		/// <summary>
		/// DeleteProduct deletes a product from the database
		/// </summary>
		/// <param name="productId">The product that will be deleted</param>
		/// <returns>True if the operation is succesful, false otherwise</returns>
		public static bool DeleteProduct(string productId) 
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "AdminDeleteProduct";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@ProductID";
			param.Value = productId; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Same pattern as UpdateCategory: an exception or a -1 result gives false.
			int ret = -1;
			try
			{
				ret = GenericDataAccess.ExecuteNonQuery(comm);
			}
			catch
			{
			}
			return ret != -1;
		}


		/// <summary>
		/// Searches the catalog and returns products matching search criteria
		/// </summary>
		/// <param name="searchString">String to search for</param>
		/// <param name="allWords">Specify whether all words must be used</param>
		/// <param name="pageNumber">The page for which to display products</param>
		/// <param name="howManyPages">out parameter that specifies the number of pages that display search results</param>
		/// <returns>Returns a table with the requested products</returns>
		
		public static DataTable Search(string searchString, bool allWords, string pageNumber, out int howManyPages) 
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "SearchCatalog";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@DescriptionLength";
			param.Value = EshopConfiguration.ProductDescriptionLength; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			// The @Word parameters are added after the fixed ones. If no word qualifies, the
			// procedure runs with none of them.
			param.ParameterName = "@AllWords";
			// Sends the flag as a Bit parameter. true and false map directly to 1 and 0.
			if (allWords==true)
				param.Value=true;
			else
				param.Value=false; 
			param.SqlDbType = SqlDbType.Bit;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@PageNumber";
			param.Value = pageNumber; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@ProductsPerPage";
			param.Value = EshopConfiguration.ProductsPerPage; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
			
			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@HowManyResults";
			param.Direction = ParameterDirection.Output;
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Extract the search keywords
			int maxWords = 5;
			// Any run of characters outside ASCII letters and digits splits words, so accented
			// letters act as separators. A leading separator produces an empty first element,
			// which the length check below drops.
			string[] keywords = System.Text.RegularExpressions.Regex.Split(searchString,"[^a-zA-Z0-9]+");
			int i=1;
			// At most maxWords (5) keywords are sent, as @Word1 to @Word5. The loop stops once
			// five are taken, even if more words remain.
			for (int counter=0; counter<=keywords.GetUpperBound(0) && i<=maxWords; counter++) 
			{
				// Only words of three or more characters are sent. For example, "HP, dv6 laptop
				// 15" sends "dv6" as @Word1 and "laptop" as @Word2, while "HP" and "15" are
				// dropped.
				if (keywords[counter].Length>2) 
				{
					param = comm.CreateParameter();
					param.ParameterName = "@Word"+i.ToString();
					param.Value = keywords[counter]; 
					param.SqlDbType = SqlDbType.Text;
					comm.Parameters.Add(param);
					// The word number advances only for accepted words, so the parameter names
					// stay consecutive with no gaps.
					i++;
				}
			}
			
			// Execute the command
			DataTable table = GenericDataAccess.ExecuteSelectCommand(comm);
			
			// Calculate the number of pages
			int howManyProducts = int.Parse(comm.Parameters["@HowManyResults"].Value.ToString());
			// Same rounding up as the other paged lists. For example, 41 results at 20 per page
			// gives 3 pages.
			howManyPages = (int)Math.Ceiling((double)howManyProducts/(double)EshopConfiguration.ProductsPerPage);
			
			// Return the results
			return table;
		}



		/// <summary>
		/// DeleteProductsPerCategory deletes all products in one category from the database	
		/// </summary>
		/// <param name="categoryId">The category for which the product should be deleted</param>
		/// <returns>True if the operation is succesful, false otherwise</returns>
		public static bool DeleteProductsPerCategory(string categoryId)
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "AdminDeleteProductsPerCategory";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@CategoryId";
			param.Value = categoryId; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Removes every product in the category in one call. An exception or a -1 result gives
			// false.
			int ret = -1;
			try
			{
				ret = GenericDataAccess.ExecuteNonQuery(comm);
			}
			catch
			{
			}
			return ret != -1;
		}

		/// <summary>
		/// DeleteProductsPerManufacturer deletes all products of one manufacturer from the database	
		/// </summary>
		/// <param name="manufacturerId">The manufacturer for which the products should be deleted</param>
		/// <returns>True if the operation is succesful, false otherwise</returns>
		public static bool DeleteProductsPerManufacturer(string manufacturerId)
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "AdminDeleteProductsPerManufacturer";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@ManufacurerID";
			param.Value = manufacturerId; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Removes every product of the manufacturer in one call. An exception or a -1 result
			// gives false.
			int ret = -1;
			try
			{
				ret = GenericDataAccess.ExecuteNonQuery(comm);
			}
			catch
			{
			}
			return ret != -1;
		}



		/// <summary>
		/// DeleteComment deletes a comment from the database, and it is
		/// applicable when you need to delete a comment without deleting the
		/// product that it was associated with.
		/// </summary>
		/// <param name="commentId">The comment that will be deleted</param>
		/// <returns>True if the operation is succesful, false otherwise</returns>
		
		public static bool DeleteComment(string commentId) 
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "AdminDeleteComment";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@CommentID";
			param.Value = commentId; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);
			// Same pattern as UpdateCategory: an exception or a -1 result gives false.
			int ret = -1;
			try
			{
				ret = GenericDataAccess.ExecuteNonQuery(comm);
			}
			catch
			{
			}
			return ret != -1;
		}


	
		/// <summary>
		/// UpdateComment replaces the body of one comment, capped at 1000 characters. It returns
		/// false when the call throws or returns -1.
		/// </summary>
		public static bool UpdateComment(string commentId, string body)
		{
			// Create the command object and set its name
			SqlCommand comm = GenericDataAccess.CreateCommand();
			comm.CommandText = "AdminUpdateComment";

			// Create a new parameter and add it to the parameters collection
			SqlParameter param = comm.CreateParameter();
			param.ParameterName = "@CommentID";
			param.Value = commentId; 
			param.SqlDbType = SqlDbType.Int;
			comm.Parameters.Add(param);

			// Create a new parameter and add it to the parameters collection
			param = comm.CreateParameter();
			param.ParameterName = "@Body";
			param.Value = body; 
			param.SqlDbType = SqlDbType.NVarChar;
			param.Size = 1000;
			comm.Parameters.Add(param);
						
			// Same pattern as UpdateCategory: an exception or a -1 result gives false.
			int ret = -1;
			try
			{
				ret = GenericDataAccess.ExecuteNonQuery(comm);
			}
			catch
			{
			}
			return ret != -1;
		}
	}
}
