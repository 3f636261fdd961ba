// A plain stand-in for the WCF app server: it hosts the library's own contract IKNmCabonWCF with
// ServiceHost over netTcpBinding (security None, one service instance a session), logs each call and
// answers from what it received. Usage: mono AppServer.exe net.tcp://localhost:8090/KNmCabonWCF
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KNmCabonBD.ServiceReference;

namespace AppServer
{
    // Mono's ServiceHost hands a FaultException's message to the client only with the exception detail included.
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServer : IKNmCabonWCF
    {
        // What every session sees: the providers' records, the logins, the statements run and the outputs updated by program.
        static readonly Dictionary<string, List<object>> providers = new Dictionary<string, List<object>>();
        public static readonly Dictionary<string, int> Salidas = new Dictionary<string, int>();
        public static int Logins, Statements;
        // How long a call that changes data takes to answer after it made its change.
        public static TimeSpan Delay;

        string empresa = "";

        public static ServiceHost Open(string address)
        {
            var host = new ServiceHost(typeof(AppServer));
            host.AddServiceEndpoint(typeof(IKNmCabonWCF), new NetTcpBinding(SecurityMode.None), address);
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            Open(args[0]);
            Console.WriteLine("App server listening at " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        static void Log(string call, params object[] values)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + call + " " + string.Join(" ", values));
        }

        static List<object> Provider(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new FaultException("A provider name is needed");
            lock (providers)
            {
                if (!providers.ContainsKey(name))
                    providers[name] = new List<object>();
                return providers[name];
            }
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Log("AS_ApplyUpdates", ProviderName, Delta);
            var records = Provider(ProviderName);
            lock (records)
                records.Add(Delta);
            Thread.Sleep(Delay);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Log("AS_GetRecords", ProviderName, Count, CommandText, Params.Length);
            var records = Provider(ProviderName);
            object[] read;
            lock (records)
                read = records.Take(Count < 0 ? records.Count : Count).ToArray();
            RecsOut = read.Length;
            OwnerData = string.Format("command '{0}', {1} params '{2}'", CommandText ?? "null", Params.Length, string.Join(",", Params));
            return string.Join(";", read);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Log("AS_DataRequest", ProviderName, Data.Length);
            Provider(ProviderName);
            return Data.Length + ":" + string.Join(",", Data);
        }

        public object AS_GetProviderNames()
        {
            Log("AS_GetProviderNames");
            lock (providers)
                return string.Join(",", providers.Where(p => p.Value.Count > 0).Select(p => p.Key).OrderBy(n => n));
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Log("AS_GetParams", ProviderName, OwnerData);
            Provider(ProviderName);
            return ProviderName + " params for " + OwnerData;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Log("AS_RowRequest", ProviderName, Row, RequestType);
            Provider(ProviderName);
            OwnerData = RequestType;
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Log("AS_Execute", ProviderName, CommandText, Params);
            Provider(ProviderName);
            OwnerData = CommandText + " with " + Params;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Log("ProgramLogin", pDataIN);
            pDataOUT = new object[0];
            if (string.IsNullOrEmpty(pDataIN[0] as string))
            {
                pStError = "A user is needed to log in";
                return 1;
            }
            pStError = "";
            pDataOUT = new object[] { pDataIN[0], Interlocked.Increment(ref Logins) };
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Log("Generic", pDataIN);
            pDataOUT = pDataIN.Reverse().ToArray();
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Log("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Log("ActualizarSalidas", pStCodProg);
            lock (Salidas)
                Salidas[pStCodProg] = Salidas.TryGetValue(pStCodProg, out int n) ? n + 1 : 1;
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Log("BuscarPathProgramaArreglo", pArrPrograma.Length, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma.Select(p => (object)("/" + pStTipUsua + "/" + pStCodUsua + "/" + p + "?" + pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Log("GenerarRMT", pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Log("AsignaEmpresa", pDataIN);
            empresa = Convert.ToString(pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Log("EjecutarSQL", pDataIN);
            pDataOUT = new object[0];
            if (string.IsNullOrEmpty(pDataIN[0] as string))
            {
                pStError = "An SQL statement is needed";
                return -1;
            }
            pStError = "";
            pDataOUT = new object[] { empresa, pDataIN[0], pDataIN.Length - 1 };
            Interlocked.Increment(ref Statements);
            Thread.Sleep(Delay);
            return 0;
        }
    }
}
