// Plays the desktop client: mono Example.exe net.tcp://localhost:8090/KNmCabonWCF USER
using System;
using KNmCabonBD;

class Program
{
    static void Main(string[] args)
    {
        using (var server = new KNmCabon())
        {
            // The first argument is the address and KNmCabonWCF the endpoint name; this call comes
            // before ProgramLogin, as in the tests.
            server.Set_Appserver("KNmCabonWCF", args[0]);
            int code = server.ProgramLogin(new object[] { args[1] }, out object data, out string error);
            Console.WriteLine("Login: " + code + " " + string.Join(", ", (object[])data) + " " + error);
            // A nonzero code means the login was refused, so nothing else is sent.
            if (code != 0)
                return;
            Console.WriteLine("Server date: " + server.BuscarFechaServidor());

            // owner goes by ref to each AS_* call, so whatever the server writes into it carries
            // into the next call.
            object owner = "";
            server.AS_ApplyUpdates("Clientes", "Ana", 0, out int errors, ref owner);
            server.AS_ApplyUpdates("Clientes", "Luis", 0, out errors, ref owner);
            object parameters = DBNull.Value;
            object records = server.AS_GetRecords("Clientes", -1, out int count, 0, null, ref parameters, ref owner);
            Console.WriteLine("Records read back: " + count + " " + records);
            Console.WriteLine("Providers: " + server.AS_GetProviderNames());
        }
    }
}
