// Hace lo que el cliente Delphi hace por COM con KNmLITSSBD.KNmLITSS:
// KNmLITSSClient HOST PORT USER COMPANY SQL
using System;
using System.Runtime.InteropServices;
using KNmLITSSBD;

namespace KNmLITSSClient
{
    static class Program
    {
        static int Main(string[] args)
        {
            KNmLITSS servidor = new KNmLITSS();
            try
            {
                object pDataOUT;
                String pStError;
                servidor.Set_Appserver(args[0], args[1]);
                // The user goes out with an empty second element, and the run carries on to the
                // next calls even when the login code shows a rejection.
                Console.WriteLine("ProgramLogin: " + servidor.ProgramLogin(new object[] { args[2], "" }, out pDataOUT, out pStError) + " " + pStError);
                servidor.AsignaEmpresa(new object[] { args[3] });
                Console.WriteLine("BuscarFechaServidor: " + servidor.BuscarFechaServidor());
                int xValue = servidor.EjecutarSQL(new object[] { args[4] }, out pDataOUT, out pStError);
                Console.WriteLine("EjecutarSQL: " + xValue + " " + String.Join(", ", (object[])pDataOUT) + " " + pStError);
                Console.WriteLine("AS_GetProviderNames: " + servidor.AS_GetProviderNames());
                servidor.Dispose();
                return 0;
            }
            catch (COMException ex)
            {
                // A server fault or a dropped connection reaches this point as a COMException, as
                // the tests show. The message is printed and the exit code is 1.
                Console.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
