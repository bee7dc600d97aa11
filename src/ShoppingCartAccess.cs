/*
 * Keeps a shopping cart for each visitor in the database, keyed by an ID held in a browser cookie.
 * The private shoppingCartId property reads that cookie or, when it is missing, creates a new GUID
 * and sets a cookie for it. Each public method binds that ID as the 36-character @CartID before
 * running its procedure through GenericDataAccess. The add, update and remove methods report
 * success as a bool and swallow exceptions, while GetItems and GetTotalAmount let errors
 * propagate.
 */
namespace DatabaseComponents
{
    public class ShoppingCartAccess
    {
        // get the CartID from cookies
        private static string shoppingCartId
        {
            // Reads HttpContext.Current, so it works only while an HTTP request is being handled.
            // A newly created ID is added to the response cookies and reaches the browser with
            // this response.
            get
            {
                // retrieve the context
                System.Web.HttpContext httpContext = System.Web.HttpContext.Current;

                // retrieve the cookie (if existing)
                System.Web.HttpCookie cartCookie = httpContext.Request.Cookies["EShop_CartID"];
                // Guid.ToString() uses the D format, 32 hex digits plus four hyphens, which makes
                // 36 characters; that is why every @CartID parameter below is Char of size 36.
                string cartId;

                // check if cookie collection contains the EShop_CartID
                if (cartCookie != null)
                    return cartCookie.Value;
                else
                {
                    // generate a unique ID
                    cartId = System.Guid.NewGuid().ToString();

                    // create new cookie
                    System.Web.HttpCookie httpCookie =
                        new System.Web.HttpCookie("EShop_CartID", cartId);

                    // set cookie expiration time
                    httpCookie.Expires = System.DateTime.Now.Add(new System.TimeSpan(
                    EshopConfiguration.CartPersistDays, 0, 0, 0));

                    // add cookie to the context
                    httpContext.Response.Cookies.Add(httpCookie);

                    // The cookie expires CartPersistDays days after the current local time, so a
                    // setting of 7 gives one week. An existing cookie is returned as is, so its
                    // expiry is not extended on later visits.
                    return cartId;
                }
            }
        }

        /// <summary>
        /// Reading shoppingCartId here can create the cart cookie as a side effect, even when the
        /// procedure then fails.
        /// </summary>
        public static bool AddItem(string productId)
        {
            System.Data.SqlClient.SqlCommand command =
                GenericDataAccess.CreateCommand();
            command.CommandText = "ShoppingCartAddItem";

            // create the @CartID command parameter
            System.Data.SqlClient.SqlParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@CartID";
            parameter.Value = shoppingCartId;
            parameter.SqlDbType = System.Data.SqlDbType.Char;
            parameter.Size = 36;
            command.Parameters.Add(parameter);

            // create the @ProductID command parameter
            parameter = command.CreateParameter();
            parameter.ParameterName = "@ProductID";
            parameter.Value = productId;
            parameter.SqlDbType = System.Data.SqlDbType.Int;
            command.Parameters.Add(parameter);

            // try to execute the stored procedure
            try
            {
                // ExecuteNonQuery yields -1 when the procedure reports no row count, for example
                // under SET NOCOUNT ON; any other value, including 0, counts as success.
                return (GenericDataAccess.ExecuteNonQuery(command) != -1);
            }
            catch
            {
                // Every exception, from opening the connection to converting productId to Int, is
                // swallowed and reported only as false.
                return false;
            }
        }

        public static bool UpdateItem(string productId, int quantity)
        {
            System.Data.SqlClient.SqlCommand command =
                GenericDataAccess.CreateCommand();
            command.CommandText = "ShoppingCartUpdateItem";

            // create the @CartID command parameter
            System.Data.SqlClient.SqlParameter parameter =
                command.CreateParameter();
            parameter.ParameterName = "@CartID";
            parameter.Value = shoppingCartId;
            parameter.SqlDbType = System.Data.SqlDbType.Char;
            parameter.Size = 36;
            command.Parameters.Add(parameter);

            // create the @ProductID command parameter
            parameter = command.CreateParameter();
            parameter.ParameterName = "@ProductID";
            parameter.Value = productId;
            parameter.SqlDbType = System.Data.SqlDbType.Int;
            command.Parameters.Add(parameter);

            // create the @quantity parameter
            parameter = command.CreateParameter();
            parameter.ParameterName = "@Quantity";
            // quantity is bound as Int without any check here, so zero or negative values reach
            // the procedure exactly as given.
            parameter.Value = quantity;
            parameter.SqlDbType = System.Data.SqlDbType.Int;
            command.Parameters.Add(parameter);

            // execute the stored procedure
            try
            {
                return (GenericDataAccess.ExecuteNonQuery(command) != -1);
            }
            catch
            {
                return false;
            }
        }

        public static bool RemoveItem(string productId)
        {
            System.Data.SqlClient.SqlCommand command =
                GenericDataAccess.CreateCommand();
            command.CommandText = "ShoppingCartRemoveItem";

            // create the @CartID command parameter
            System.Data.SqlClient.SqlParameter parameter =
                command.CreateParameter();
            parameter.ParameterName = "@CartID";
            parameter.Value = shoppingCartId;
            parameter.SqlDbType = System.Data.SqlDbType.Char;
            parameter.Size = 36;
            command.Parameters.Add(parameter);

            // create the @ProductID command parameter
            parameter = command.CreateParameter();
            parameter.ParameterName = "@ProductID";
            parameter.Value = productId;
            parameter.SqlDbType = System.Data.SqlDbType.Int;
            command.Parameters.Add(parameter);

            // execute the stored procedure
            try
            {
                return (GenericDataAccess.ExecuteNonQuery(command) != -1);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike the three methods above, there is no exception handling here, so database errors
        /// reach the caller.
        /// </summary>
        public static System.Data.DataTable GetItems()
        {
            System.Data.SqlClient.SqlCommand command =
                GenericDataAccess.CreateCommand();
            command.CommandText = "ShoppingCartGetItems";

            // create the @CartID command parameter
            System.Data.SqlClient.SqlParameter parameter =
                command.CreateParameter();
            parameter.ParameterName = "@CartID";
            parameter.Value = shoppingCartId;
            parameter.SqlDbType = System.Data.SqlDbType.Char;
            parameter.Size = 36;
            command.Parameters.Add(parameter);

            // execute the stored procedure and return the results
            return GenericDataAccess.ExecuteSelectCommand(command);
        }

        /// <summary>
        /// ExecuteScalar hands back the first column of the first row as a string. A DBNull there
        /// becomes an empty string, which decimal.Parse rejects, and a result with no rows makes
        /// ToString fail on null, so either case throws to the caller rather than giving zero.
        /// </summary>
        public static decimal GetTotalAmount()
        {
            System.Data.SqlClient.SqlCommand command =
                GenericDataAccess.CreateCommand();
            command.CommandText = " ShoppingCartGetTotalAmount";

            // create the @CartID command parameter
            System.Data.SqlClient.SqlParameter parameter =
                command.CreateParameter();
            parameter.ParameterName = "@CartID";
            parameter.Value = shoppingCartId;
            parameter.SqlDbType = System.Data.SqlDbType.Char;
            parameter.Size = 36;
            command.Parameters.Add(parameter);

            // execute the stored procedure and return the results
            return decimal.Parse(GenericDataAccess.ExecuteScalar(command));
        }
    }
}
