// Stands in for SQL Server, which can't be had here. A small TDS 7.4 listener on 127.0.0.1
// (port 1433, or the first argument) that the real SqlClient connects to: prelogin with no
// encryption, any login, and RPC requests for a stored procedure by name. Each call runs as
// that procedure on MariaDB (connection string in ESHOP_MARIADB), and the result sets, output
// parameters, affected-row count and errors go back as TDS tokens.
using System.Net;
using System.Net.Sockets;
using SqlServerStandIn;

int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
string mariaDb = Environment.GetEnvironmentVariable("ESHOP_MARIADB")
    ?? "Server=/run/mysqld/mysqld.sock;Protocol=Unix;User ID=eshop;Password=eshop;Database=eshop";
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
while (true)
{
    TcpClient client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => new TdsSession(client, mariaDb + ";AllowUserVariables=true").Run());
}
