/*
 * Two static helpers query SQL Server through SQL-DMO: one lists the servers visible on the
 * network, the other connects to a chosen server and lists its database names. Each call creates
 * its own COM objects and shares no state. On success they return an ArrayList of strings. On any
 * exception they show a message box and return null, so callers must check for null.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace sqlsvr
{
    public static class Server
    {
        public static ArrayList getServer()
        {
            ArrayList Aux = new ArrayList();

            try
            {
                SQLDMO.ApplicationClass ClaseAplicacion = new SQLDMO.ApplicationClass();
                SQLDMO.NameList Nombre = ClaseAplicacion.ListAvailableSQLServers();
                for (int i = 0; i < Nombre.Count; i++)
                {
                    // NameList is 1-based, so index i maps to Item(i + 1); a Count of 3 reads
                    // items 1, 2 and 3.
                    String Dato = Nombre.Item(i + 1);
                    if (Dato != null)
                    {
                        Aux.Add(Dato);
                    }
                }
                return Aux;
            }
            catch (Exception E)
            {
                MessageBox.Show("Error al encontrar Servidores\n" + E.Message);
                return null;
            }
        }
        public static ArrayList getBaseDatos(string servidor, string usuario, string contrasena, bool UsarAutenticacionWindows)//metodo que me devuelve las bases de datos del servidor seleccionado.
        {
            ArrayList applist = new ArrayList();
            // Created before the try so the finally block can call DisConnect after success or
            // failure.
            SQLDMO.SQLServer serverApp = new SQLDMO.SQLServer();
            try
            {

                if (UsarAutenticacionWindows)
                {
                    // Windows authentication passes the object's own Login and Password properties
                    // instead of the supplied user and password.
                    serverApp.LoginSecure = true;
                    serverApp.Connect(servidor, serverApp.Login, serverApp.Password);
                }
                else serverApp.Connect(servidor, usuario, contrasena);// autentificacion sql server con usuario

                foreach (SQLDMO.Database dbApp in serverApp.Databases)
                {
                    if (dbApp != null)
                        applist.Add(dbApp.Name);
                }

                return applist;
            }
            catch (Exception E)
            {
                MessageBox.Show(null, "Error al obtener las Bases de datos" + "\n" + E.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }
            finally { serverApp.DisConnect(); }
        }

        /// <summary>
        /// Empty entry point that does nothing when run.
        /// </summary>
        private static void Main(string[] args)
        {
        }
    }
}
