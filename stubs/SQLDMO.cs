// Stand-in for SQL-DMO, SQL Server's Windows COM library: PostgreSQL plays SQL Server, through Npgsql.
using System;
using System.Collections;
using System.Net.Sockets;
using Npgsql;

namespace SQLDMO
{
    public class NameList
    {
        internal ArrayList Nombres = new ArrayList();
        public int Count => Nombres.Count;
        public string Item(int i) => (string)Nombres[i - 1];
    }

    public class ApplicationClass
    {
        // The hosts of SQLDMO_HOSTS that accept PostgreSQL's port; other failures than a refusal are thrown.
        public NameList ListAvailableSQLServers()
        {
            NameList Aux = new NameList();
            foreach (string Host in (Environment.GetEnvironmentVariable("SQLDMO_HOSTS") ?? "localhost").Split(','))
            {
                try
                {
                    using (new TcpClient(Host, 5432))
                        Aux.Nombres.Add(Host);
                }
                catch (SocketException E) when (E.SocketErrorCode == SocketError.ConnectionRefused)
                {
                }
            }
            return Aux;
        }
    }

    public class Database
    {
        public string Name;
    }

    public class SQLServer
    {
        public bool LoginSecure;
        public string Login = "", Password = "";
        public ArrayList Databases = new ArrayList();
        NpgsqlConnection Conexion;

        // With LoginSecure, the account of the running process signs in by peer authentication.
        public void Connect(string server, string login, string password)
        {
            string Cadena = LoginSecure ? "Host=/var/run/postgresql" : new NpgsqlConnectionStringBuilder { Host = server, Username = login, Password = password }.ConnectionString;
            Conexion = new NpgsqlConnection(Cadena + ";Database=postgres");
            Conexion.Open();
            NpgsqlDataReader Lector = new NpgsqlCommand("SELECT datname FROM pg_database", Conexion).ExecuteReader();
            while (Lector.Read())
                Databases.Add(new Database { Name = Lector.GetString(0) });
        }

        public void DisConnect() => Conexion?.Close();
    }
}
