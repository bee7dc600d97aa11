namespace DatabaseComponents
{
    /// <summary>
    /// Each helper opens and closes the command's connection itself, so a command from
    /// CreateCommand runs once per helper call and nothing holds a connection between calls.
    /// </summary>
    public static class GenericDataAccess
    {
        // Creates a SqlCommand object and returns it
        public static System.Data.SqlClient.SqlCommand CreateCommand()
        {
            // get the connection string
            string connectionString = EshopConfiguration.ConnectionString;

            // create the connection object
            System.Data.SqlClient.SqlConnection connection =
                new System.Data.SqlClient.SqlConnection(connectionString);

            // create the command object
            System.Data.SqlClient.SqlCommand command =
                new System.Data.SqlClient.SqlCommand();

            // init the command object
            command.Connection = connection;
            // Every caller relies on this: CommandText must be a stored procedure name, never SQL
            // text.
            command.CommandType = System.Data.CommandType.StoredProcedure;

            // return the command
            return command;
        }

        /// <summary>
        /// The finally block closes the connection even when Open, ExecuteReader or Load throws;
        /// the exception still reaches the caller.
        /// </summary>
        public static System.Data.DataTable ExecuteSelectCommand(
             System.Data.SqlClient.SqlCommand command)
        {
            // declare the DataTable that holds the returned records
            System.Data.DataTable table;

            // execute the command safely
            try
            {
                // open the connection
                command.Connection.Open();

                // execute the stored procedure
                System.Data.SqlClient.SqlDataReader reader =
                    command.ExecuteReader();

                // load the results into the table
                table = new System.Data.DataTable();
                // Load reads every row before returning, so the table stays usable after the
                // connection closes.
                table.Load(reader);

                // close the reader
                reader.Close();
            }
            finally
            {
                // close the connection
                command.Connection.Close();
            }

            // finally, return the table
            return table;
        }

        /// <summary>
        /// Returns -1 only if the call throws, which never reaches a return; SQL Server also
        /// reports -1 when the procedure sets NOCOUNT ON, so -1 alone does not mean failure.
        /// </summary>
        public static int ExecuteNonQuery(
             System.Data.SqlClient.SqlCommand command)
        {
            // declare the variable that will be returned
            int rowsAffected = -1;

            // execute the command safely
            try
            {
                // open the connection
                command.Connection.Open();

                // execute the stored procedure
                rowsAffected = command.ExecuteNonQuery();
            }
            finally
            {
                // close the connection
                command.Connection.Close();
            }

            // finally, return the number of affected rows
            return rowsAffected;
        }

        /// <summary>
        /// The result is always a string; a null or DBNull first column fails here or comes back as
        /// an empty string, which callers must parse.
        /// </summary>
        public static string ExecuteScalar(
            System.Data.SqlClient.SqlCommand command)
        {
            // declare the variable that will be returned
            string scalarResult = "";

            // execute the command safely
            try
            {
                // open the connection
                command.Connection.Open();

                // execute the stored procedure
                scalarResult = command.ExecuteScalar().ToString();
            }
            finally
            {
                // close the connection
                command.Connection.Close();
            }
           // finally, return the scalar result
            return scalarResult;
        }
    }
}
