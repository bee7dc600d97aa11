/*
 * Tests the read side of CatalogAccess against the sample catalog. Each test calls one catalog
 * method with string ids and page numbers and compares the rows, details objects or page count it
 * returns with the expected sample data. Ids flattens a result table into its ProductID values in
 * row order, so the assertions also pin down the order of rows. ShoppingCartTests reuses Ids too.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

// The tests share one database, and some change it for a while.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DatabaseComponents.Tests
{
    // Runs on the sample catalog of db/tables.sql, with 2 products a page and descriptions cut
    // to 20 characters (App.config).
    public class CatalogReadingTests
    {
        /// <summary>
        /// Convert.ToInt32 accepts whatever numeric type the ProductID column holds. The helper is
        /// internal static so that other test classes can share it.
        /// </summary>
        internal static int[] Ids(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(row => Convert.ToInt32(row["ProductID"])).ToArray();
        }

        [Fact]
        public void ListsCategories()
        {
            DataTable table = CatalogAccess.GetCategories();
            // Assert.Equal on two sequences compares them element by element, so the row order is
            // checked as well as the names.
            Assert.Equal(new[] { "Notebooks", "Netbooks", "Workstations" },
                table.Rows.Cast<DataRow>().Select(row => row["CategoryName"].ToString()));
        }

        [Fact]
        public void ListsManufacturers()
        {
            DataTable table = CatalogAccess.GetManufacturers();
            Assert.Equal(new[] { "Acer", "Dell", "Lenovo" },
                table.Rows.Cast<DataRow>().Select(row => row["ManufacturerName"].ToString()));
        }

        [Fact]
        public void GetsCategoryDetails()
        {
            CategoryDetails category = CatalogAccess.GetCategoryDetails("2");
            Assert.Equal("Netbooks", category.CategoryName);
            Assert.Equal("Small and light laptops for the road.", category.Description);
        }

        [Fact]
        public void GetsManufacturerDetails()
        {
            ManufacturerDetails manufacturer = CatalogAccess.GetManufacturerDetails("3");
            Assert.Equal("Lenovo", manufacturer.ManufacturerName);
            Assert.Equal("Sturdy laptops with good keyboards.", manufacturer.description);
        }

        [Fact]
        public void PagesProductsInCategory()
        {
            int pages;
            DataTable first = CatalogAccess.GetProductsInCategory("1", "1", out pages);
            Assert.Equal(new[] { 1, 2 }, Ids(first));
            // The expected text is exactly 20 characters long, so this line checks the configured
            // cut of descriptions.
            Assert.Equal("A fast everyday note", first.Rows[0]["Description"]);
            // 3 products at 2 a page round up to 2 pages
            Assert.Equal(2, pages);
            // Page "2" holds what is left after the first two products, here product 3 alone.
            Assert.Equal(new[] { 3 }, Ids(CatalogAccess.GetProductsInCategory("1", "2", out pages)));
        }

        [Fact]
        public void PagesProductsPerManufacturer()
        {
            int pages;
            // Two pages at 2 products a page means manufacturer 3 has three or four products in
            // all.
            Assert.Equal(new[] { 3, 5 }, Ids(CatalogAccess.GetProductsPerManufacturer("3", "1", out pages)));
            Assert.Equal(2, pages);
        }

        [Fact]
        public void PagesFrontPageProducts()
        {
            int pages;
            // GetProductsInFrontPage takes only a page number and no category or manufacturer id.
            Assert.Equal(new[] { 4, 6 }, Ids(CatalogAccess.GetProductsInFrontPage("2", out pages)));
            Assert.Equal(2, pages);
        }

        [Fact]
        public void GetsProductDetails()
        {
            ProductDetails product = CatalogAccess.GetProductDetails("6");
            Assert.Equal(6, product.ProductId);
            Assert.Equal("Dell Precision 7680", product.ProductName);
            Assert.Equal(2899.00m, product.UnitPrice);
            Assert.Equal(3, product.UnitsInStock);
            Assert.Equal("Wi-Fi 6E", product.Wireless);
            // The expected weight is a float literal, to match the type of product.Weight.
            Assert.Equal(2.6f, product.Weight);
            Assert.Equal(36, product.Quarantee);
            Assert.True(product.FrontPage);
        }

        [Fact]
        public void SearchesAllOrAnyWords()
        {
            int pages;
            // battery: 1, 4; screen: 1, 3, 5; workstation: 6, 7
            Assert.Equal(new[] { 1 }, Ids(CatalogAccess.Search("battery screen", true, "1", out pages)));
            Assert.Equal(1, pages);
            // With any word, the union is {1, 3, 5, 5, 6, 7} reduced to {1, 3, 5, 6, 7}. Five
            // matches at 2 a page need 3 pages, and page 2 holds the third and fourth matches, 5
            // and 6.
            Assert.Equal(new[] { 5, 6 }, Ids(CatalogAccess.Search("screen, workstation", false, "2", out pages)));
            Assert.Equal(3, pages);
        }

        [Fact]
        public void SearchSendsOnlyWordsOfThreeLettersAndFiveAtMost()
        {
            int pages;
            // "zz" is not sent, so it need not be found
            Assert.Equal(new[] { 1, 4 }, Ids(CatalogAccess.Search("zz battery", true, "1", out pages)));
            // the sixth word is not sent
            Assert.Empty(Ids(CatalogAccess.Search("xxx yyy zzz qqq www workstation", false, "1", out pages)));
            // no word at all finds nothing
            Assert.Empty(Ids(CatalogAccess.Search("a to", false, "1", out pages)));
            // An empty result reports 0 pages, not 1.
            Assert.Equal(0, pages);
        }

        [Fact]
        public void UnknownIdsGiveEmptyResults()
        {
            // Unknown ids return objects whose fields are null or empty; nothing throws and no
            // null object comes back.
            Assert.Null(CatalogAccess.GetCategoryDetails("99").CategoryName);
            Assert.Null(CatalogAccess.GetManufacturerDetails("99").ManufacturerName);
            Assert.Null(CatalogAccess.GetProductDetails("99").ProductName);
            Assert.Equal(0, CatalogAccess.GetCommentsPerProduct("99").Rows.Count);
        }

        [Fact]
        public void NonNumericIdThrows()
        {
            int pages;
            // A non-numeric id fails with FormatException, whether it is passed as a detail id or
            // as a page number.
            Assert.Throws<FormatException>(() => CatalogAccess.GetCategoryDetails("two"));
            Assert.Throws<FormatException>(() => CatalogAccess.GetProductsInCategory("1", "first", out pages));
        }
    }
}
