/*
 * Runs the order-related stored procedures through static methods that each build one command,
 * bind typed parameters and execute it via GenericDataAccess. Every method first calls
 * CreateCommand, which supplies a new connection and the StoredProcedure command type, then sets
 * CommandText and adds its parameters. The read methods end in ExecuteSelectCommand, which returns
 * the rows as a DataTable, and the state changes end in ExecuteNonQuery. GetInfo turns one order
 * row into an OrderInfo whose dates are held as text, and OrderUpdate sends such an object back,
 * converting that text to dates again. No method here catches exceptions, so database and
 * conversion errors reach the caller.
 */
using System.Data;
using DatabaseComponents;
using System.Data.SqlClient;

namespace DatabaseComponents
{
    public static class OrdersAccess
    {
        public static DataTable GetByRecent(int count)
        {
            // create the command object
            SqlCommand command = GenericDataAccess.CreateCommand();
            // specify the name of the stored procedure
            command.CommandText = "OrdersGetByRecent";

            // create the @Count parameter
            SqlParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@Count";
            parameter.Value = count;
            // The int count is narrowed to SmallInt when the command executes, so only values from
            // -32768 to 32767 can be sent; anything outside that range makes the call throw
            // instead of returning rows.
            parameter.SqlDbType = SqlDbType.SmallInt;
            command.Parameters.Add(parameter);

            // return the results returned by the stored procedure
            return GenericDataAccess.ExecuteSelectCommand(command);
        }

        /// <summary>
        /// Both dates arrive as strings and are converted to SmallDateTime only when the command
        /// executes, so an unparseable string surfaces as an exception from ExecuteSelectCommand
        /// rather than here; SmallDateTime also limits them to the years 1900 through 2079.
        /// </summary>
        public static DataTable GetByDate(string startDate, string endDate)
        {
            // create the command object
            SqlCommand command = GenericDataAccess.CreateCommand();

            // specify the name of the stored procedure
            command.CommandText = "OrdersGetByDate";

            // create the @StartDate parameter
            SqlParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@StartDate";
            parameter.Value = startDate;
            parameter.SqlDbType = SqlDbType.SmallDateTime;
            command.Parameters.Add(parameter);

            // create the @EndDate parameter
            parameter = command.CreateParameter();
            parameter.ParameterName = "@EndDate";
            parameter.Value = endDate;
            parameter.SqlDbType = SqlDbType.SmallDateTime;
            command.Parameters.Add(parameter);

            // return the results returned by the stored procedure
            return GenericDataAccess.ExecuteSelectCommand(command);
        }
        //获得未查验未取消订单
        public static DataTable GetUnverifiedUncanceled()
        {
            // create the command object
            SqlCommand command = GenericDataAccess.CreateCommand();

            // specify the name of the stored procedure
            command.CommandText = "OrdersGetUnverifiedUncanceled";

            // return the results returned by the stored procedure
            return GenericDataAccess.ExecuteSelectCommand(command);
        }

        //获得已查验未送货订单
        public static DataTable GetVerifiedUncompleted()
        {
            // create the command object
            SqlCommand command = GenericDataAccess.CreateCommand();

            // specify the name of the stored procedure
            command.CommandText = "OrdersGetVerifiedUncompleted";

            // return the results returned by the stored procedure
            return GenericDataAccess.ExecuteSelectCommand(command);
        }

        /// <summary>
        /// The string OrderID is bound as an Int parameter, so it must hold a whole number. The
        /// first row of the result is then read without checking the row count, so an ID with no
        /// matching order leaves the table empty and that indexing throws.
        /// </summary>
        public static OrderInfo GetInfo(string OrderID)
        {
            // create the command object
            SqlCommand command = GenericDataAccess.CreateCommand();

            // specify the name of the stored procedure
            command.CommandText = "OrderGetInfo";

            // create the @OrderID parameter
            SqlParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@OrderID";
            parameter.Value = OrderID;
            parameter.SqlDbType = SqlDbType.Int;
            command.Parameters.Add(parameter);

            // execute the stored procedure
            DataTable table = GenericDataAccess.ExecuteSelectCommand(command);

            // retrieve the first and single row
            DataRow row = table.Rows[0];

            //save the ingormation to the OrderInfo object
            OrderInfo orderInfo;
            // OrderInfo is declared without new, which the compiler allows only for a struct whose
            // fields are all assigned before it is returned, so any field added to OrderInfo must
            // also be filled here. Each value goes through ToString before parsing, so a DBNull
            // column becomes an empty string, which int.Parse, decimal.Parse and bool.Parse reject
            // with a FormatException.
            orderInfo.OrderID = int.Parse(row["OrderID"].ToString());
            orderInfo.TotalAmount = decimal.Parse(row["TotalAmount"].ToString());
            // The two dates keep the default string form of the DateTime for the current culture,
            // and a null DateShipped becomes an empty string rather than null, which is the case
            // OrderUpdate tests before binding @DateShipped.
            orderInfo.DateCreated = row["DateCreated"].ToString();
            orderInfo.DateShipped = row["DateShipped"].ToString();
            // Bit columns load as Boolean, whose ToString gives "True" or "False", the forms
            // bool.Parse accepts.
            orderInfo.Verified = bool.Parse(row["Verified"].ToString());
            orderInfo.Completed = bool.Parse(row["Completed"].ToString());
            orderInfo.Canceled = bool.Parse(row["Canceled"].ToString());
            orderInfo.Comments = row["Comments"].ToString();
            orderInfo.CustomerID = int.Parse(row["CustomerID"].ToString());
            orderInfo.ContactName = row["ContactName"].ToString();
            orderInfo.ShipPingAddress = row["ShipPingAddress"].ToString();
            orderInfo.City = row["City"].ToString();
            orderInfo.State = row["State"].ToString();
            orderInfo.PostalCode = row["PostalCode"].ToString();
            orderInfo.Country = row["Country"].ToString();
            orderInfo.Phone = row["Phone"].ToString();
            orderInfo.CustomerEmail = row["CustomerEmail"].ToString();

            return orderInfo;
        }

        /// <summary>
        /// As in GetInfo, the string ID is converted to Int only at execution, so a non-numeric
        /// value throws from ExecuteSelectCommand.
        /// </summary>
        public static DataTable OrderGetDetails(string orderId)
        {
            // create the command object
            SqlCommand command = GenericDataAccess.CreateCommand();

            // specify the name of the stored procedure
            command.CommandText = "OrderGetDetails";

            // create the @OrderID parameter
            SqlParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@OrderID";
            parameter.Value = orderId;
            parameter.SqlDbType = SqlDbType.Int;
            command.Parameters.Add(parameter);

            // execute the stored procedure and return the results
            return GenericDataAccess.ExecuteSelectCommand(command);
        }

        /// <summary>
        /// SetVerified, SetCompleted and SetCanceled differ only in the procedure name. Each
        /// discards the affected-row count from ExecuteNonQuery, so the caller gets no sign of how
        /// many rows changed, while connection or conversion errors still propagate.
        /// </summary>
        public static void SetVerified(string orderId)
        {
            // create the command object
            SqlCommand command = GenericDataAccess.CreateCommand();

            // specify the name of the stored procedure
            command.CommandText = "OrderSetVerified";

            // create the @OrderID parameter
            SqlParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@OrderID";
            parameter.Value = orderId;
            parameter.SqlDbType = SqlDbType.Int;
            command.Parameters.Add(parameter);

            // execute the stored procedure
            GenericDataAccess.ExecuteNonQuery(command);
        }

        public static void SetCompleted(string orderId)
        {
            // create the command object
            SqlCommand command = GenericDataAccess.CreateCommand();

            // specify the name of the stored procedure
            command.CommandText = "OrderSetCompleted";

            // create the @OrderID parameter
            SqlParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@OrderID";
            parameter.Value = orderId;
            parameter.SqlDbType = SqlDbType.Int;
            command.Parameters.Add(parameter);

            // execute the stored procedure
            GenericDataAccess.ExecuteNonQuery(command);
        }

        public static void SetCanceled(string orderId)
        {
            // create the command object
            SqlCommand command = GenericDataAccess.CreateCommand();

            // specify the name of the stored procedure
            command.CommandText = "OrderSetCanceled";

            // create the @OrderID parameter
            SqlParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@OrderID";
            parameter.Value = orderId;
            parameter.SqlDbType = SqlDbType.Int;
            command.Parameters.Add(parameter);

            // execute the stored procedure
            GenericDataAccess.ExecuteNonQuery(command);
        }

        public static void OrderUpdate(OrderInfo orderInfo)
        {
            // create the command object
            SqlCommand command = GenericDataAccess.CreateCommand();

            // specify the name of the stored procedure
            command.CommandText = "OrderUpdate";

            // create the parameters
            SqlParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@OrderID";
            parameter.Value = orderInfo.OrderID;
            parameter.SqlDbType = SqlDbType.Int;
            command.Parameters.Add(parameter);

            parameter = command.CreateParameter();
            parameter.ParameterName = "@DateCreated";
            parameter.Value = orderInfo.DateCreated;
            parameter.SqlDbType = SqlDbType.SmallDateTime;
            command.Parameters.Add(parameter);

            // Trim is called on DateShipped directly, so it must not be null; GetInfo always
            // supplies a string. A blank value, for example "" or "   ", leaves @DateShipped out
            // of the command altogether instead of sending text that could not convert to
            // SmallDateTime.
            if (orderInfo.DateShipped.Trim() != "")
            {
                parameter = command.CreateParameter();
                parameter.ParameterName = "@DateShipped";
                parameter.Value = orderInfo.DateShipped;
                parameter.SqlDbType = System.Data.SqlDbType.SmallDateTime;
                command.Parameters.Add(parameter);
            }

            parameter = command.CreateParameter();
            parameter.ParameterName = "@Verified";
            // The three flags are sent as Bit, so true becomes 1 and false 0.
            parameter.Value = orderInfo.Verified;
            parameter.SqlDbType = System.Data.SqlDbType.Bit;
            command.Parameters.Add(parameter);

            parameter = command.CreateParameter();
            parameter.ParameterName = "@Completed";
            parameter.Value = orderInfo.Completed;
            parameter.SqlDbType = System.Data.SqlDbType.Bit;
            command.Parameters.Add(parameter);

            parameter = command.CreateParameter();
            parameter.ParameterName = "@Canceled";
            parameter.Value = orderInfo.Canceled;
            parameter.SqlDbType = System.Data.SqlDbType.Bit;
            command.Parameters.Add(parameter);

            parameter = command.CreateParameter();
            parameter.ParameterName = "@Comments";
            parameter.Value = orderInfo.Comments;
            parameter.SqlDbType = System.Data.SqlDbType.NVarChar;
            // With Size set, the provider sends at most that many characters of a longer string,
            // here 200 for Comments. The text fields below follow the same rule with their own
            // limits, such as 10 for PostalCode.
            parameter.Size = 200;
            command.Parameters.Add(parameter);

            parameter = command.CreateParameter();
            parameter.ParameterName = "@CustomerID";
            // CustomerID is already an int in OrderInfo, so unlike the string IDs taken by the
            // other methods it needs no conversion at execution.
            parameter.Value = orderInfo.CustomerID;
            parameter.SqlDbType = System.Data.SqlDbType.Int;
            command.Parameters.Add(parameter);

            parameter = command.CreateParameter();
            parameter.ParameterName = "@ContactName";
            parameter.Value = orderInfo.ContactName;
            parameter.SqlDbType = System.Data.SqlDbType.NVarChar;
            parameter.Size = 50;
            command.Parameters.Add(parameter);

            parameter = command.CreateParameter();
            parameter.ParameterName = "@ShipPingAddress";
            parameter.Value = orderInfo.ShipPingAddress;
            parameter.SqlDbType = System.Data.SqlDbType.NVarChar;
            parameter.Size = 150;
            command.Parameters.Add(parameter);

            parameter = command.CreateParameter();
            parameter.ParameterName = "@City";
            parameter.Value = orderInfo.City;
            parameter.SqlDbType = System.Data.SqlDbType.NVarChar;
            parameter.Size = 50;
            command.Parameters.Add(parameter);

            parameter = command.CreateParameter();
            parameter.ParameterName = "@State";
            parameter.Value = orderInfo.State;
            parameter.SqlDbType = System.Data.SqlDbType.NVarChar;
            parameter.Size = 15;
            command.Parameters.Add(parameter);

            parameter = command.CreateParameter();
            parameter.ParameterName = "@PostalCode";
            parameter.Value = orderInfo.PostalCode;
            parameter.SqlDbType = System.Data.SqlDbType.NVarChar;
            parameter.Size = 10;
            command.Parameters.Add(parameter);

            parameter = command.CreateParameter();
            parameter.ParameterName = "@Country";
            parameter.Value = orderInfo.Country;
            parameter.SqlDbType = System.Data.SqlDbType.NVarChar;
            parameter.Size = 20;
            command.Parameters.Add(parameter);

            parameter = command.CreateParameter();
            parameter.ParameterName = "@Phone";
            parameter.Value = orderInfo.Phone;
            parameter.SqlDbType = System.Data.SqlDbType.NVarChar;
            parameter.Size = 30;
            command.Parameters.Add(parameter);

            parameter = command.CreateParameter();
            parameter.ParameterName = "@CustomerEmail";
            parameter.Value = orderInfo.CustomerEmail;
            parameter.SqlDbType = System.Data.SqlDbType.NVarChar;
            parameter.Size = 50;
            command.Parameters.Add(parameter);

            // execute the stored procedure
            GenericDataAccess.ExecuteNonQuery(command);
        }
    }
}
