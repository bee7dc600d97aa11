/*
 * Tests OrdersAccess against the sample orders. The tests cover listing by recency, by date range
 * and by status flags, reading one order's info and lines, and changing status and fields. The
 * tests that write take a copy with GetInfo first and put it back with OrderUpdate in a finally
 * block. Tests run one at a time because the catalog test file disables parallelization for the
 * whole assembly, so later tests see the sample data unchanged.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace DatabaseComponents.Tests
{
    // Runs on the sample orders of db/tables.sql; a test that changes an order puts it back.
    public class OrdersTests
    {
        static int[] Ids(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(row => Convert.ToInt32(row["OrderID"])).ToArray();
        }

        [Fact]
        public void ListsOrders()
        {
            // GetByRecent returns the newest orders first, and the argument caps how many: 2 gives
            // orders 5 and 4.
            Assert.Equal(new[] { 5, 4 }, Ids(OrdersAccess.GetByRecent(2)));
            // Dates are passed as strings made with DateTime.ToString in the current culture.
            Assert.Equal(new[] { 4, 3, 2 }, Ids(OrdersAccess.GetByDate(
                new DateTime(2026, 11, 2).ToString(), new DateTime(2026, 11, 16).ToString())));
            // an end date without a time takes in that day's orders; a time bounds them exactly
            string day = new DateTime(2026, 11, 15).ToString();
            // Order 4 was created on 15 Nov at 16:20, so a range from that day to that same day
            // still takes it in.
            Assert.Equal(new[] { 4 }, Ids(OrdersAccess.GetByDate(day, day)));
            // A range of 12:00 to 16:00 on the same day ends before 16:20, so order 4 is left out.
            Assert.Empty(Ids(OrdersAccess.GetByDate(
                new DateTime(2026, 11, 15, 12, 0, 0).ToString(), new DateTime(2026, 11, 15, 16, 0, 0).ToString())));
            Assert.Equal(new[] { 2, 1 }, Ids(OrdersAccess.GetUnverifiedUncanceled()));
            Assert.Equal(new[] { 3 }, Ids(OrdersAccess.GetVerifiedUncompleted()));
        }

        [Fact]
        public void GetsOrderInfoAndDetails()
        {
            OrderInfo order = OrdersAccess.GetInfo("4");
            Assert.Equal(4, order.OrderID);
            Assert.Equal(1047.00m, order.TotalAmount);
            // DateCreated and DateShipped come back as strings, so they are parsed before they are
            // compared.
            Assert.Equal(new DateTime(2026, 11, 15, 16, 20, 0), DateTime.Parse(order.DateCreated));
            Assert.Equal(new DateTime(2026, 11, 18, 11, 0, 0), DateTime.Parse(order.DateShipped));
            Assert.True(order.Verified && order.Completed && !order.Canceled);
            Assert.Equal("Anna Smith", order.ContactName);
            Assert.Equal("Springfield", order.City);

            DataTable details = OrdersAccess.OrderGetDetails("1");
            Assert.Equal(new[] { "Acer Aspire 5", "Acer Aspire One" },
                details.Rows.Cast<DataRow>().Select(row => row["ProductName"].ToString()));
            Assert.Equal(1247.00m, OrdersAccess.GetInfo("1").TotalAmount);
        }

        [Fact]
        public void UnknownOrderThrows()
        {
            // An unknown order throws here, whereas an unknown catalog id returns an empty details
            // object.
            Assert.Throws<IndexOutOfRangeException>(() => OrdersAccess.GetInfo("99"));
        }

        [Fact]
        public void SetsStatus()
        {
            // This snapshot holds the original flags, so that the order can be restored whatever
            // the assertions do.
            OrderInfo before = OrdersAccess.GetInfo("2");
            try
            {
                OrdersAccess.SetVerified("2");
                Assert.Contains(2, Ids(OrdersAccess.GetVerifiedUncompleted()));
                OrdersAccess.SetCompleted("2");
                OrdersAccess.SetCanceled("2");
                OrderInfo after = OrdersAccess.GetInfo("2");
                Assert.True(after.Verified && after.Completed && after.Canceled);
            }
            finally
            {
                // OrderUpdate writes the verified, completed and canceled flags back as well. The
                // check after the block depends on that, because order 2 must again be unverified
                // and uncanceled.
                OrdersAccess.OrderUpdate(before);
            }
            Assert.Equal(new[] { 2, 1 }, Ids(OrdersAccess.GetUnverifiedUncanceled()));
        }

        [Fact]
        public void UpdatesOrder()
        {
            OrderInfo before = OrdersAccess.GetInfo("1");
            try
            {
                OrderInfo order = before;
                order.Comments = "Leave at the door";
                order.City = "Chicago";
                order.DateShipped = new DateTime(2026, 11, 4, 9, 30, 0).ToString();
                OrdersAccess.OrderUpdate(order);
                OrderInfo after = OrdersAccess.GetInfo("1");
                Assert.Equal("Leave at the door", after.Comments);
                Assert.Equal("Chicago", after.City);
                // OrderUpdate leaves the creation date as it was and changes only the editable
                // fields.
                Assert.Equal(before.DateCreated, after.DateCreated);
                Assert.Equal(order.DateShipped, after.DateShipped);

                // a blank DateShipped is left out and stays empty
                OrdersAccess.OrderUpdate(before);
                Assert.Equal("", OrdersAccess.GetInfo("1").DateShipped);
            }
            finally
            {
                OrdersAccess.OrderUpdate(before);
            }
        }
    }
}
