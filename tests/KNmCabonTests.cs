/*
 * Runs KNmCabon end to end against AppServer, hosted in this process on a loopback port. The
 * constructor binds a TcpListener to port 0 so the system picks a free port, then frees that port
 * and opens the host on it. It then points KNmCabon at the host and logs in, so each test starts
 * with a logged-in client; Dispose closes the client and aborts the host. AppServer keeps its
 * providers, Logins, Salidas, Statements and Delay in statics shared by all tests, so tests use
 * Guid-based provider names or compare with counts read beforehand. Failed calls and server faults
 * are expected to reach the caller as COMException.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmCabonBD;
using Xunit;

// Each test joins KNmCabon as the desktop client does (Set_Appserver, ProgramLogin, then the call),
// against the app-server stand-in hosted on a free loopback port.
public class KNmCabonTests : IDisposable
{
    readonly string address;
    ServiceHost host;
    readonly KNmCabon server = new KNmCabon();
    readonly int login;
    readonly object loginData;

    public KNmCabonTests()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        address = "net.tcp://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/KNmCabonWCF";
        listener.Stop();
        host = AppServer.AppServer.Open(address);
        server.Set_Appserver("KNmCabonWCF", address);
        // The code and data are kept for LogsIn, and the error text is discarded.
        login = server.ProgramLogin(new object[] { "ana" }, out loginData, out _);
    }

    public void Dispose()
    {
        server.Dispose();
        // Abort drops the host at once, without waiting for open sessions to close.
        host.Abort();
    }

    [Fact]
    public void LogsIn()
    {
        Assert.Equal(0, login);
        var data = (object[])loginData;
        Assert.Equal("ana", data[0]);
        // The server numbers each login from the shared Logins counter, so the number returned
        // equals the counter as long as no other login ran since.
        Assert.Equal(AppServer.AppServer.Logins, data[1]);
    }

    [Fact]
    public void EmptyUserIsRefusedWithTheServersText()
    {
        Assert.Equal(1, server.ProgramLogin(new object[] { "" }, out _, out string error));
        Assert.Equal("A user is needed to log in", error);
    }

    [Fact]
    public void CallsNoLongerReachTheServerAfterDispose()
    {
        server.Dispose();
        // The client is expected to throw after Dispose, and the missing Salidas key shows the
        // request never reached the server.
        Assert.Throws<COMException>(() => server.ActualizarSalidas("closed"));
        Assert.False(AppServer.AppServer.Salidas.ContainsKey("closed"));
    }

    [Fact]
    public void AppliedUpdatesAreReadBackAndListed()
    {
        // A Guid-based name keeps this provider's list apart from other tests, because the server
        // keeps providers in a static.
        string provider = "P" + Guid.NewGuid().ToString("N");
        object owner = "";
        foreach (var delta in new[] { "a", "b", "c" })
            Assert.Equal(DBNull.Value, server.AS_ApplyUpdates(provider, delta, 0, out int errors, ref owner));
        object parameters = DBNull.Value;
        // Two of the three deltas: Take(2) gives a and b, joined by ';'.
        Assert.Equal("a;b", server.AS_GetRecords(provider, 2, out int count, 0, null, ref parameters, ref owner));
        Assert.Equal(2, count);
        // The server writes 'null' for a null command, so '' means the null CommandText arrived as
        // empty text, and the DBNull parameters arrived as one item that prints empty.
        Assert.Equal("command '', 1 params ''", owner);
        Assert.Contains(provider, ((string)server.AS_GetProviderNames()).Split(','));
    }

    [Fact]
    public void ProviderRequestsCarryTheirInput()
    {
        object owner = "ana";
        Assert.Equal("Clientes params for ana", server.AS_GetParams("Clientes", ref owner));
        Assert.Equal("row 7", server.AS_RowRequest("Clientes", "row 7", 3, ref owner));
        // AS_RowRequest writes RequestType into OwnerData, so owner becomes the boxed int 3.
        Assert.Equal(3, owner);
        Assert.Equal("2:x,y", server.AS_DataRequest("Clientes", new object[] { "x", "y" }));
        // DBNull.Value reaches the server as an array with one item that prints empty, which gives
        // "1:".
        Assert.Equal("1:", server.AS_DataRequest("Clientes", DBNull.Value));
        object parameters = "id=1";
        server.AS_Execute("Clientes", "DELETE", ref parameters, ref owner);
        Assert.Equal("DELETE with id=1", owner);
    }

    [Fact]
    public void GenericSendsItsInputAndDBNullAsOneEmptyString()
    {
        Assert.Equal(2, server.Generic(new object[] { "a", 2 }, out object data));
        // The server returns the input's length and the input reversed.
        Assert.Equal(new object[] { 2, "a" }, (object[])data);
        Assert.Equal(1, server.Generic(DBNull.Value, out data));
        // A length of 1 and a lone "" show what DBNull.Value was sent as.
        Assert.Equal(new object[] { "" }, (object[])data);
    }

    [Fact]
    public void ServerDateIsTheServersClock()
    {
        // The five-second window either side allows for call time; host and client read the same
        // clock here.
        Assert.InRange(server.BuscarFechaServidor(), DateTime.Now.AddSeconds(-5), DateTime.Now.AddSeconds(5));
    }

    [Fact]
    public void SqlRunsForTheAssignedCompanyAndAnEmptyStatementFails()
    {
        server.AsignaEmpresa(new object[] { "E01" });
        Assert.Equal(0, server.EjecutarSQL(new object[] { "SELECT 1", "p" }, out object data, out string error));
        // The output holds the company set by AsignaEmpresa in this session, the statement, and
        // the number of items after the statement: two items give 1.
        Assert.Equal(new object[] { "E01", "SELECT 1", 1 }, (object[])data);
        Assert.Equal(-1, server.EjecutarSQL(new object[] { "" }, out data, out error));
        Assert.Equal("An SQL statement is needed", error);
    }

    [Fact]
    public void ProgramPathsAreFoundForEachProgram()
    {
        server.BuscarPathProgramaArreglo(new object[] { "P1", "P2" }, "x=1", "A", "ana", out object paths);
        // Each path is /type/user/program?params, one for each program in order.
        Assert.Equal(new object[] { "/A/ana/P1?x=1", "/A/ana/P2?x=1" }, (object[])paths);
    }

    [Fact]
    public void RmtIsGeneratedFromItsInput()
    {
        Assert.Equal(3, server.GenerarRMT(new object[] { "a", "b", "c" }));
    }

    [Fact]
    public void OutputsAreUpdatedForTheProgram()
    {
        server.ActualizarSalidas("P9");
        // Salidas counts calls per program code, and only this test uses P9, so one call gives 1.
        Assert.Equal(1, AppServer.AppServer.Salidas["P9"]);
    }

    [Fact]
    public void AfterTheServerRestartsTheCallLogsInAgainAndRetries()
    {
        // Logins is read before the restart, so the extra login after it can be counted.
        int logins = AppServer.AppServer.Logins;
        // Aborting and reopening at the same address drops the client's session, while the new
        // host keeps the static state.
        host.Abort();
        host = AppServer.AppServer.Open(address);
        object parameters = "", owner = "";
        // The test expects this call to log in again (Logins plus one) and then go through, which
        // the command echoed in owner shows.
        server.AS_GetRecords("Clientes", -1, out _, 0, "SELECT 2", ref parameters, ref owner);
        Assert.Equal("command 'SELECT 2', 1 params ''", owner);
        Assert.Equal(logins + 1, AppServer.AppServer.Logins);
    }

    [Fact]
    public void ChangesThatTimeOutAfterTheServerMadeThemAreNotSentAgain()
    {
        // Reads KNmCabon's private field com through reflection, so its channel's OperationTimeout
        // can be shortened.
        var com = typeof(KNmCabon).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance);
        // At 1 second, the timeout is shorter than the server's 2-second Delay: the server makes
        // the change and then sleeps, so the client times out after the change is already in.
        Action shortTimeout = () => ((IContextChannel)com.GetValue(server)).OperationTimeout = TimeSpan.FromSeconds(1);
        AppServer.AppServer.Delay = TimeSpan.FromSeconds(2);
        string provider = "P" + Guid.NewGuid().ToString("N");
        object owner = "";
        int statements = AppServer.AppServer.Statements;
        try
        {
            shortTimeout();
            Assert.Throws<COMException>(() => server.AS_ApplyUpdates(provider, "a", 0, out _, ref owner));
            shortTimeout();
            Assert.Throws<COMException>(() => server.EjecutarSQL(new object[] { "UPDATE t" }, out _, out _));
        }
        finally
        {
            // Delay is static, so it is reset in finally, even when an assert fails, to keep later
            // tests fast.
            AppServer.AppServer.Delay = TimeSpan.Zero;
        }
        object parameters = "";
        // A single "a" in the provider and Statements up by exactly one show that neither
        // timed-out change was sent again.
        Assert.Equal("a", server.AS_GetRecords(provider, -1, out _, 0, "", ref parameters, ref owner));
        Assert.Equal(statements + 1, AppServer.AppServer.Statements);
    }

    [Fact]
    public void ServerFaultReachesTheCallerWithItsMessage()
    {
        object owner = "";
        // The server throws FaultException for an empty provider name, and the test expects its
        // message on the COMException.
        var e = Assert.Throws<COMException>(() => server.AS_GetParams("", ref owner));
        Assert.Equal("A provider name is needed", e.Message);
    }
}
