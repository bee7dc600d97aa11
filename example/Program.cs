using System;
using System.Data;
using System.IO;
using System.Web;
using DatabaseComponents;

namespace Example
{
    // Does the web site's part: each page is a request of its own, and the cart cookie that a
    // response issues comes back with the next request, as from a browser.
    class Program
    {
        static HttpCookie cartCookie;

        // starts a request, as ASP.NET does before a page runs
        static HttpContext Request()
        {
            var request = new HttpRequest("", "http://localhost/", "");
            if (cartCookie != null)
                request.Cookies.Add(new HttpCookie(cartCookie.Name, cartCookie.Value));
            HttpContext.Current = new HttpContext(request, new HttpResponse(new StringWriter()));
            return HttpContext.Current;
        }

        static void Print(DataTable table, params string[] columns)
        {
            foreach (DataRow row in table.Rows)
            {
                foreach (string column in columns)
                    Console.Write("  " + row[column]);
                Console.WriteLine();
            }
        }

        static void Main()
        {
            // the hosting data that ASP.NET's host sets
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            int pages;

            Request();
            Console.WriteLine("Categories:");
            Print(CatalogAccess.GetCategories(), "CategoryID", "CategoryName");

            Request();
            DataTable front = CatalogAccess.GetProductsInFrontPage("1", out pages);
            Console.WriteLine("Front page, page 1 of " + pages + ":");
            Print(front, "ProductName", "UnitPrice", "Description");

            Request();
            DataTable found = CatalogAccess.Search("workstation", false, "1", out pages);
            Console.WriteLine("Search for 'workstation', " + found.Rows.Count + " found on page 1 of " + pages + ":");
            Print(found, "ProductName", "UnitPrice");

            HttpContext first = Request();
            ShoppingCartAccess.AddItem("1");
            cartCookie = first.Response.Cookies["EShop_CartID"];
            Request();
            ShoppingCartAccess.AddItem("4");
            Request();
            Console.WriteLine("Cart:");
            Print(ShoppingCartAccess.GetItems(), "ProductName", "UnitPrice", "Quantity", "Subtotal");
            Request();
            Console.WriteLine("Total: " + ShoppingCartAccess.GetTotalAmount());
        }
    }
}
