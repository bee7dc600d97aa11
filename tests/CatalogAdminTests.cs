/*
 * Tests CatalogAccess's admin calls against the sample catalog in the database: each test adds
 * categories, manufacturers, products or comments, reads them back and deletes them. The add calls
 * return only a bool, so IdOf finds a new row's ID by its name in a fresh list. The asserted
 * counts (3 categories, 3 manufacturers, 2 products in category 2, 3 in category 1) are the sample
 * data's, so they hold only while every test has cleaned up. A test stopped midway leaves its
 * rows, and a later run then finds two rows of one name, which makes IdOf throw.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace DatabaseComponents.Tests
{
    // Each test removes what it adds, so the sample catalog stays as it was.
    public class CatalogAdminTests
    {
        /// <summary>
        /// Gives the first column, taken as the row's ID, of the one row whose nameColumn text
        /// equals name, or null when none does; SingleOrDefault throws when two rows share the
        /// name.
        /// </summary>
        static string IdOf(DataTable table, string nameColumn, string name)
        {
            DataRow row = table.Rows.Cast<DataRow>().SingleOrDefault(r => r[nameColumn].ToString() == name);
            return row == null ? null : row[0].ToString();
        }

        /// <summary>
        /// Passes every field as a string, as CatalogAccess takes them; unitPrice can be set so
        /// that a test can send a price that is not a number.
        /// </summary>
        static bool Create(string manufacturerId, string categoryId, string name, string unitPrice = "899.90")
        {
            return CatalogAccess.CreateProduct(manufacturerId, categoryId, name, "Thin and light", "swift_t.jpg", "swift.jpg",
                unitPrice, "4", "Intel Core i7", "16 GB", "1 TB SSD", "14 inch", "Intel Iris Xe", "none", "Wi-Fi 6",
                "stereo speakers", "2 USB", "Windows 11", "10", "1.2", "24", "True");
        }

        /// <summary>
        /// Changes every field of productId. The first 2 is the manufacturer, which ManagesProducts
        /// checks through AdminGetProductsPerManufacturer, and weight can be set to something that
        /// is not a number.
        /// </summary>
        static bool Update(string productId, string name, string weight)
        {
            return CatalogAccess.UpdateProduct(productId, "2", "3", name, "Thinner", "swift_t.jpg", "swift.jpg",
                "849.50", "3", "Intel Core i7", "32 GB", "1 TB SSD", "14 inch", "Intel Iris Xe", "none", "Wi-Fi 6E",
                "stereo speakers", "2 USB", "Windows 11", "11", weight, "36", "False");
        }

        [Fact]
        public void ManagesCategories()
        {
            Assert.True(CatalogAccess.AddCategory("Gaming", "Laptops for games"));
            Assert.True(CatalogAccess.AddCategory("Tablets", "Touch first"));
            string id = IdOf(CatalogAccess.GetCategories(), "CategoryName", "Gaming");
            Assert.True(CatalogAccess.UpdateCategory(id, "Gaming laptops", "Fast laptops for games"));
            CategoryDetails category = CatalogAccess.GetCategoryDetails(id);
            Assert.Equal("Gaming laptops", category.CategoryName);
            Assert.Equal("Fast laptops for games", category.Description);
            Assert.True(CatalogAccess.DeleteCategory(id));
            Assert.True(CatalogAccess.DeleteCategory(IdOf(CatalogAccess.GetCategories(), "CategoryName", "Tablets")));
            // 3 is the sample count, so this checks that both added categories are gone.
            Assert.Equal(3, CatalogAccess.GetCategories().Rows.Count);
        }

        [Fact]
        public void ManagesManufacturers()
        {
            Assert.True(CatalogAccess.AddManuacturer("Asus", "From Taiwan"));
            Assert.True(CatalogAccess.AddManuacturer("HP", "From California"));
            string id = IdOf(CatalogAccess.GetManufacturers(), "ManufacturerName", "Asus");
            Assert.True(CatalogAccess.UpdateManufacturer(id, "ASUS", "From Taipei"));
            Assert.Equal("From Taipei", CatalogAccess.GetManufacturerDetails(id).description);
            Assert.True(CatalogAccess.DeleteManufacturer(id));
            Assert.True(CatalogAccess.DeleteManufacturer(IdOf(CatalogAccess.GetManufacturers(), "ManufacturerName", "HP")));
            Assert.Equal(3, CatalogAccess.GetManufacturers().Rows.Count);
        }

        [Fact]
        public void ManagesProducts()
        {
            Assert.Equal(2, CatalogAccess.AdminGetProductsInCategory("2").Rows.Count);
            Assert.Equal(2, CatalogAccess.AdminGetProductsPerManufacturer("2").Rows.Count);
            Assert.True(Create("1", "2", "Acer Swift"));
            string id = IdOf(CatalogAccess.AdminGetProductsInCategory("2"), "ProductName", "Acer Swift");
            // The decimal keeps the two places it was stored with, so ToString gives 899.90,
            // provided the current culture uses a point as decimal separator.
            Assert.Equal("899.90", CatalogAccess.GetProductDetails(id).UnitPrice.ToString());

            Assert.True(Update(id, "Acer Swift 3", "1.25"));
            ProductDetails product = CatalogAccess.GetProductDetails(id);
            Assert.Equal("Acer Swift 3", product.ProductName);
            Assert.Equal(849.50m, product.UnitPrice);
            // 1.25 is exact in a float, so the weight stored from the text 1.25 compares equal
            // after the round trip.
            Assert.Equal(1.25f, product.Weight);
            Assert.False(product.FrontPage);
            Assert.Equal(id, IdOf(CatalogAccess.AdminGetProductsPerManufacturer("2"), "ProductName", "Acer Swift 3"));

            Assert.True(CatalogAccess.DeleteProduct(id));
            // A deleted product's details come back as an empty struct with a null name, not as an
            // error.
            Assert.Null(CatalogAccess.GetProductDetails(id).ProductName);
        }

        [Fact]
        public void DeletesAllProductsOfACategoryOrManufacturer()
        {
            CatalogAccess.AddCategory("Spare", "");
            CatalogAccess.AddManuacturer("Spare", "");
            string category = IdOf(CatalogAccess.GetCategories(), "CategoryName", "Spare");
            string manufacturer = IdOf(CatalogAccess.GetManufacturers(), "ManufacturerName", "Spare");
            Create(manufacturer, category, "One");
            Create(manufacturer, category, "Two");
            // a category that still has products is kept
            Assert.False(CatalogAccess.DeleteCategory(category));
            Assert.True(CatalogAccess.DeleteProductsPerCategory(category));
            Assert.Equal(0, CatalogAccess.AdminGetProductsInCategory(category).Rows.Count);
            Assert.True(CatalogAccess.DeleteCategory(category));

            Create(manufacturer, "1", "Three");
            Create(manufacturer, "2", "Four");
            Assert.False(CatalogAccess.DeleteManufacturer(manufacturer));
            Assert.True(CatalogAccess.DeleteProductsPerManufacturer(manufacturer));
            Assert.Equal(0, CatalogAccess.AdminGetProductsPerManufacturer(manufacturer).Rows.Count);
            Assert.True(CatalogAccess.DeleteManufacturer(manufacturer));
            // Three was in category 1 and went with the Spare manufacturer's products, so category
            // 1 is back to its 3 sample products.
            Assert.Equal(3, CatalogAccess.AdminGetProductsInCategory("1").Rows.Count);
        }

        [Fact]
        public void NonNumericFieldWritesNothing()
        {
            // A price of cheap makes CreateProduct return false and leaves no row. A weight of
            // light makes the whole update fail, so product 5's name stays unchanged too.
            Assert.False(Create("1", "2", "Bad price", "cheap"));
            Assert.Null(IdOf(CatalogAccess.AdminGetProductsInCategory("2"), "ProductName", "Bad price"));
            Assert.False(Update("5", "Bad weight", "light"));
            Assert.Equal("Lenovo IdeaPad Duet", CatalogAccess.GetProductDetails("5").ProductName);
        }

        [Fact]
        public void PostsAndReadsComments()
        {
            var comment = new CommentDetails { AddedBy = "Eve", AddedByEmail = "eve@example.com", AddedByIP = "127.0.0.1", Body = "Nice", ProductID = "7" };
            Assert.True(CatalogAccess.InsertComment(comment));
            comment.Body = "Loud fan";
            Assert.True(CatalogAccess.InsertComment(comment));
            DataTable comments = CatalogAccess.GetCommentsPerProduct("7");
            // Comments come back in the order they were posted, so Rows[1] is Loud fan.
            Assert.Equal(new[] { "Nice", "Loud fan" }, comments.Rows.Cast<DataRow>().Select(r => r["Body"].ToString()));
            DataTable one = CatalogAccess.GetComment(comments.Rows[1]["CommentID"].ToString());
            Assert.Equal("Loud fan", one.Rows[0]["Body"]);
            Assert.Equal("Eve", one.Rows[0]["AddedBy"]);
            foreach (DataRow row in comments.Rows)
                CatalogAccess.DeleteComment(row["CommentID"].ToString());

            comment.ProductID = "99";
            // A product ID that the catalog lacks makes InsertComment return false.
            Assert.False(CatalogAccess.InsertComment(comment));
        }

        [Fact]
        public void ModeratesComments()
        {
            var comment = new CommentDetails { AddedBy = "Eve", AddedByEmail = "eve@example.com", AddedByIP = "127.0.0.1", Body = "Spam", ProductID = "7" };
            CatalogAccess.InsertComment(comment);
            CatalogAccess.InsertComment(comment);
            DataTable comments = CatalogAccess.GetCommentsPerProduct("7");
            // Both comments read Spam; the first is edited and kept until the end, and the second
            // is deleted. The count of 1 below also needs product 7 to have no sample comments.
            string first = comments.Rows[0]["CommentID"].ToString();
            Assert.True(CatalogAccess.UpdateComment(first, "Good keyboard"));
            Assert.Equal("Good keyboard", CatalogAccess.GetComment(first).Rows[0]["Body"]);
            Assert.True(CatalogAccess.DeleteComment(comments.Rows[1]["CommentID"].ToString()));
            Assert.Equal(1, CatalogAccess.GetCommentsPerProduct("7").Rows.Count);
            // deleting a product takes its comments along
            Create("1", "2", "Commented");
            comment.ProductID = IdOf(CatalogAccess.AdminGetProductsInCategory("2"), "ProductName", "Commented");
            CatalogAccess.InsertComment(comment);
            Assert.True(CatalogAccess.DeleteProduct(comment.ProductID));
            Assert.Equal(0, CatalogAccess.GetCommentsPerProduct(comment.ProductID).Rows.Count);
            CatalogAccess.DeleteComment(first);
        }
    }
}
