using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using Xunit;

namespace DatabaseComponents.Tests
{
    // Plays the web site's part: each call runs in a request of its own, and the cart cookie
    // issued on the first response comes back with every later request, as from a browser.
    public class ShoppingCartTests
    {
        HttpCookie cartCookie;
        HttpContext context;

        public ShoppingCartTests()
        {
            // the hosting data that ASP.NET's host sets, without which HttpCookie throws; the
            // site's settings then come from web.config in .appPath
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
        }

        // starts the next request, carrying back the cookie of the last response
        void NextRequest()
        {
            if (context != null && cartCookie == null)
                cartCookie = context.Response.Cookies["EShop_CartID"];
            var request = new HttpRequest("", "http://localhost/", "");
            if (cartCookie != null)
                request.Cookies.Add(new HttpCookie(cartCookie.Name, cartCookie.Value));
            context = new HttpContext(request, new HttpResponse(new StringWriter()));
            HttpContext.Current = context;
        }

        bool Add(string productId)
        {
            NextRequest();
            return ShoppingCartAccess.AddItem(productId);
        }

        DataTable Items()
        {
            NextRequest();
            return ShoppingCartAccess.GetItems();
        }

        decimal Total()
        {
            NextRequest();
            return ShoppingCartAccess.GetTotalAmount();
        }

        [Fact]
        public void KeepsACartPerVisitor()
        {
            Assert.True(Add("1"));
            Assert.Equal(36, context.Response.Cookies["EShop_CartID"].Value.Length);
            Assert.True(Add("4"));
            Assert.True(Add("1"));
            Assert.True(Add("6"));
            DataTable items = Items();
            Assert.Equal(new[] { "1:2:1298.00", "4:1:299.00", "6:1:2899.00" }, items.Rows.Cast<DataRow>()
                .Select(row => row["ProductID"] + ":" + row["Quantity"] + ":" + row["Subtotal"]));
            Assert.Equal(4496.00m, Total());

            NextRequest();
            Assert.True(ShoppingCartAccess.UpdateItem("4", 3));
            NextRequest();
            Assert.True(ShoppingCartAccess.RemoveItem("6"));
            Assert.Equal(2195.00m, Total());

            // another visitor has a cart of its own
            cartCookie = null;
            context = null;
            Assert.Equal(0m, Total());
        }

        [Fact]
        public void RefusesUnknownProduct()
        {
            Assert.False(Add("999"));
            Assert.Equal(0, Items().Rows.Count);
        }

        [Fact]
        public void QuantityUnderOneRemovesItem()
        {
            Add("2");
            Add("3");
            NextRequest();
            Assert.True(ShoppingCartAccess.UpdateItem("2", 0));
            Assert.Equal(new[] { 3 }, CatalogReadingTests.Ids(Items()));
        }
    }
}
