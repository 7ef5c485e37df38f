/*
 * Tests the sqlsvr Server lookups against the SQLDMO host list that SQLDMO_HOSTS sets. Each call
 * runs through ConMensaje, which closes any message box so the test doesn't block, and the tests
 * expect either a list or null with a message.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using sqlsvr;
using Xunit;

public class ServerTests
{
    // Runs the call while closing any message box it shows; titulo is the box's caption, or null.
    static ArrayList ConMensaje(Func<ArrayList> llamada, out string titulo)
    {
        string visto = null;
        // Idle fires inside the message box's modal loop, so closing every open form dismisses it;
        // visto keeps the caption of the last form closed.
        EventHandler cerrar = (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) { visto = f.Text; f.Close(); } };
        Application.Idle += cerrar;
        ArrayList resultado = llamada();
        // Unsubscribing stops this handler from closing forms in later tests.
        Application.Idle -= cerrar;
        titulo = visto;
        return resultado;
    }

    [Fact]
    public void getServer_lists_only_the_hosts_that_answer()
    {
        Environment.SetEnvironmentVariable("SQLDMO_HOSTS", "localhost,127.0.0.2");
        Assert.Equal(new[] { "localhost" }, ConMensaje(Server.getServer, out _).Cast<string>());
    }

    [Fact]
    public void getServer_returns_null_after_a_message_when_the_listing_fails()
    {
        // A .invalid name never resolves, and that error is not a refusal, so it escapes the
        // listing.
        Environment.SetEnvironmentVariable("SQLDMO_HOSTS", "nadie.invalid");
        Assert.Null(ConMensaje(Server.getServer, out string titulo));
        Assert.NotNull(titulo);
    }

    [Theory]
    [InlineData("clave", false)]
    [InlineData("mala", true)]
    public void getBaseDatos_lists_the_databases(string contrasena, bool UsarAutenticacionWindows)
    {
        // The true case passes a wrong password, so it passes only if that sign-in ignores the
        // password.
        Assert.Contains("backend_prueba", ConMensaje(() => Server.getBaseDatos("localhost", Environment.UserName, contrasena, UsarAutenticacionWindows), out _).Cast<string>());
    }

    [Fact]
    public void getBaseDatos_returns_null_after_a_message_when_the_sign_in_fails()
    {
        Assert.Null(ConMensaje(() => Server.getBaseDatos("localhost", Environment.UserName, "mala", false), out string titulo));
        Assert.Equal("Error", titulo);
    }
}
