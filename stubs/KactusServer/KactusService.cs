// Stand-in for the Kactus application server, which can't be had here:
// each answer is computed from the call's arguments and the session.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using KNmLITSSBD.ServiceReference;

namespace KactusServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KactusService : IKactusService
    {
        /// <summary>Una linea por cada llamada recibida.</summary>
        public static readonly List<String> Log = new List<String>();

        /// <summary>Proveedores, compartidos por todas las sesiones: nombre y sus registros.</summary>
        static readonly Dictionary<String, List<String>> Proveedores = new Dictionary<String, List<String>>();

        String usuario = "";
        String empresa = "";

        static void Anotar(params object[] partes)
        {
            String linea = String.Join(" ", partes);
            lock (Log) { Log.Add(linea); }
            Console.WriteLine(linea);
        }

        static List<String> Registros(String ProviderName)
        {
            List<String> registros;
            if (!Proveedores.TryGetValue(ProviderName, out registros))
            {
                throw new FaultException("No existe el proveedor " + ProviderName);
            }
            return registros;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Anotar("AS_ApplyUpdates", ProviderName, Delta);
            lock (Proveedores)
            {
                if (!Proveedores.ContainsKey(ProviderName)) { Proveedores[ProviderName] = new List<String>(); }
                Proveedores[ProviderName].Add(Convert.ToString(Delta));
            }
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Anotar("AS_GetRecords", ProviderName, Count);
            lock (Proveedores)
            {
                List<String> registros = Registros(ProviderName);
                String[] salida = (Count == -1 ? registros : registros.Take(Count)).ToArray();
                RecsOut = salida.Length;
                return String.Join("\n", salida);
            }
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Anotar("AS_DataRequest", ProviderName);
            lock (Proveedores) { Registros(ProviderName); }
            return String.Join(",", Data);
        }

        public object AS_GetProviderNames()
        {
            Anotar("AS_GetProviderNames");
            lock (Proveedores) { return String.Join(",", Proveedores.Keys); }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Anotar("AS_GetParams", ProviderName);
            lock (Proveedores) { return Registros(ProviderName).Count; }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Anotar("AS_RowRequest", ProviderName, Row);
            lock (Proveedores) { return Registros(ProviderName)[Convert.ToInt32(Row)]; }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Anotar("AS_Execute", ProviderName, CommandText);
            lock (Proveedores) { Registros(ProviderName).RemoveAll(r => r == CommandText); }
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            String xUsuario = Convert.ToString(pDataIN[0]);
            Anotar("ProgramLogin", xUsuario);
            if (xUsuario == "")
            {
                pDataOUT = new object[0];
                pStError = "Falta el usuario";
                return 1;
            }
            usuario = xUsuario;
            pDataOUT = new object[] { usuario };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Anotar("Generic", pDataIN.Length);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Anotar("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Anotar("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Anotar("BuscarPathProgramaArreglo", pArrPrograma.Length);
            pDataOUT = pArrPrograma.Select(p => (object)(p + ".exe " + pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Anotar("GenerarRMT", pDataIN.Length);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Anotar("AsignaEmpresa", pDataIN[0]);
            empresa = Convert.ToString(pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            String xSentencia = Convert.ToString(pDataIN[0]);
            Anotar("EjecutarSQL", xSentencia);
            if (xSentencia == "")
            {
                pDataOUT = new object[0];
                pStError = "Falta la sentencia SQL";
                return 1;
            }
            pDataOUT = new object[] { usuario, empresa, xSentencia };
            pStError = "";
            return 0;
        }
    }
}
