using System.Data;
using DatabaseComponents;
using Xunit;

namespace DatabaseComponents.Tests
{
    public class CatalogReadingTests
    {
        [Fact]
        public void ListsCategories()
        {
            DataTable table = CatalogAccess.GetCategories();
            Assert.Equal(3, table.Rows.Count);
            Assert.Equal("Notebooks", table.Rows[0]["CategoryName"]);
        }
    }
}
