/*
 * Checks KNmLITSS end to end over net.tcp against the test server. The static constructor opens
 * one shared host on Puerto, which is never closed. Tests that stop a server open their own host
 * on a separate port, so the shared host stays up. Every test sets the address and logs in before
 * any other call, mostly through Conectar. The assertions rest on values the server echoes back
 * and on failures reaching the caller as COMException.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KactusServer;
using Xunit;

namespace KNmLITSSBD.Tests
{
    /// <summary>
    /// Llama a KNmLITSS como lo hace el cliente Delphi, contra el servidor de prueba (stubs/KactusServer).
    /// </summary>
    public class KNmLITSSTests
    {
        /// <summary>
        /// Port of the shared host. Ports 18733, 18734 and 18736 are used only by the tests that
        /// close their hosts.
        /// </summary>
        const int Puerto = 18735;

        static KNmLITSSTests()
        {
            // Runs once, before the first test touches the class, so all tests reuse this host.
            Program.Abrir(Puerto);
        }

        static KNmLITSS Conectar(int puerto, String usuario)
        {
            KNmLITSS servidor = new KNmLITSS();
            servidor.Set_Appserver("localhost", puerto.ToString());
            object pDataOUT;
            String pStError;
            // The login result is ignored, so a rejected user still yields a connected object. The
            // lost-session test with an empty user relies on this.
            servidor.ProgramLogin(new object[] { usuario, "" }, out pDataOUT, out pStError);
            return servidor;
        }

        /// <summary>
        /// Conecta con el usuario, cierra el servidor y lo vuelve a abrir en el mismo puerto: la sesion queda perdida.
        /// </summary>
        static ServiceHost PerderSesion(int puerto, String usuario, out KNmLITSS servidor)
        {
            // The first host takes the login and is then closed. A second host opens on the same
            // port with no trace of that session, so the next call on servidor has to reconnect.
            ServiceHost host = Program.Abrir(puerto);
            servidor = Conectar(puerto, usuario);
            host.Close();
            return Program.Abrir(puerto);
        }

        [Fact]
        public void ProgramLoginAceptaElUsuarioYRechazaElVacio()
        {
            KNmLITSS servidor = new KNmLITSS();
            servidor.Set_Appserver("localhost", Puerto.ToString());
            object pDataOUT;
            String pStError;
            Assert.Equal(0, servidor.ProgramLogin(new object[] { "ana", "clave" }, out pDataOUT, out pStError));
            Assert.Equal(new object[] { "ana" }, (object[])pDataOUT);
            Assert.Equal(1, servidor.ProgramLogin(new object[] { "", "" }, out pDataOUT, out pStError));
            Assert.Equal("Falta el usuario", pStError);
        }

        [Fact]
        public void EjecutarSQLEnLaEmpresaAsignada()
        {
            KNmLITSS servidor = Conectar(Puerto, "ana");
            servidor.AsignaEmpresa(new object[] { "ACME" });
            object pDataOUT;
            String pStError;
            Assert.Equal(0, servidor.EjecutarSQL(new object[] { "select 1" }, out pDataOUT, out pStError));
            // The test server answers with the session's user, its company and the sentence. This
            // output shows that the login and AsignaEmpresa reached the same session.
            Assert.Equal(new object[] { "ana", "ACME", "select 1" }, (object[])pDataOUT);
        }

        [Fact]
        public void BuscarFechaServidor()
        {
            Assert.InRange(Conectar(Puerto, "ana").BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void GenericConDBNullEnviaUnElementoVacio()
        {
            object pDataOUT;
            // DBNull is expected to go out as one empty string. The test server echoes its input
            // and returns its length, which gives 1 and { "" }.
            Assert.Equal(1, Conectar(Puerto, "ana").Generic(DBNull.Value, out pDataOUT));
            Assert.Equal(new object[] { "" }, (object[])pDataOUT);
        }

        [Fact]
        public void BuscarPathProgramaArreglo()
        {
            object pDataOUT;
            Conectar(Puerto, "ana").BuscarPathProgramaArreglo(new object[] { "KNm01", "KNm02" }, "-x", "U", "ana", out pDataOUT);
            Assert.Equal(new object[] { "KNm01.exe -x", "KNm02.exe -x" }, (object[])pDataOUT);
        }

        [Fact]
        public void ActualizarSalidasLlegaAlServidor()
        {
            Conectar(Puerto, "ana").ActualizarSalidas("KNm77");
            // Log is static and collects calls from every session, so this only checks that the
            // call arrived.
            Assert.Contains("ActualizarSalidas KNm77", KactusService.Log);
        }

        [Fact]
        public void GenerarRMT()
        {
            Assert.Equal(3, Conectar(Puerto, "ana").GenerarRMT(new object[] { "a", "b", "c" }));
        }

        [Fact]
        public void Proveedores()
        {
            KNmLITSS servidor = Conectar(Puerto, "ana");
            object OwnerData = null;
            object Params = DBNull.Value;
            int ErrorCount, RecsOut;
            // The test server returns null, and the assertion expects KNmLITSS to pass it on as
            // DBNull.Value.
            Assert.Equal(DBNull.Value, servidor.AS_ApplyUpdates("Empleados", "uno", 0, out ErrorCount, ref OwnerData));
            servidor.AS_ApplyUpdates("Empleados", "dos", 0, out ErrorCount, ref OwnerData);
            Assert.Contains("Empleados", ((String)servidor.AS_GetProviderNames()).Split(','));
            // The test server's provider table lasts for the whole process, so these counts assume
            // no other test writes to Empleados. Two updates give 2 records.
            Assert.Equal(2, servidor.AS_GetParams("Empleados", ref OwnerData));
            Assert.Equal("uno\ndos", servidor.AS_GetRecords("Empleados", -1, out RecsOut, 0, null, ref Params, ref OwnerData));
            Assert.Equal(2, RecsOut);
            Assert.Equal("dos", servidor.AS_RowRequest("Empleados", 1, 0, ref OwnerData));
            servidor.AS_Execute("Empleados", "uno", ref Params, ref OwnerData);
            // AS_Execute removes each record equal to the command text. Removing "uno" from uno,
            // dos leaves 1 record.
            Assert.Equal(1, servidor.AS_GetParams("Empleados", ref OwnerData));
            // The test server joins the data with commas, so a single empty element comes back as
            // "".
            Assert.Equal("", servidor.AS_DataRequest("Empleados", DBNull.Value));
        }

        [Fact]
        public void DisposeLiberaLaConexion()
        {
            KNmLITSS servidor = Conectar(Puerto, "ana");
            servidor.Dispose();
            Assert.Throws<COMException>(() => servidor.BuscarFechaServidor());
        }

        [Fact]
        public void FallaDelServidorLlegaComoCOMException()
        {
            object OwnerData = null;
            // The missing provider raises a fault on the server, and its text must show up in the
            // COMException message.
            COMException ex = Assert.Throws<COMException>(() => Conectar(Puerto, "ana").AS_GetParams("Nadie", ref OwnerData));
            Assert.Contains("No existe el proveedor Nadie", ex.Message);
        }

        [Fact]
        public void SinServidorLaLlamadaTerminaEnCOMException()
        {
            ServiceHost host = Program.Abrir(18733);
            KNmLITSS servidor = Conectar(18733, "ana");
            host.Close();
            COMException ex = Assert.Throws<COMException>(() => servidor.BuscarFechaServidor());
            Assert.Contains("El tiempo de inactividad", ex.Message);
        }

        [Fact]
        public void SesionPerdidaSeReconectaConLosDatosDelLogin()
        {
            KNmLITSS servidor;
            ServiceHost host = PerderSesion(18734, "ana", out servidor);
            try
            {
                object pDataOUT;
                String pStError;
                Assert.Equal(0, servidor.EjecutarSQL(new object[] { "select 1" }, out pDataOUT, out pStError));
                // A fresh session on the test server starts with an empty user. Getting "ana" back
                // therefore shows that the stored login was replayed on reconnect.
                Assert.Equal("ana", ((object[])pDataOUT)[0]);
            }
            finally { host.Close(); }
        }

        [Fact]
        public void SesionPerdidaConLoginRechazadoTerminaEnCOMException()
        {
            KNmLITSS servidor;
            ServiceHost host = PerderSesion(18736, "", out servidor);
            try
            {
                object pDataOUT;
                String pStError;
                COMException ex = Assert.Throws<COMException>(() => servidor.EjecutarSQL(new object[] { "select 1" }, out pDataOUT, out pStError));
                // The replayed login fails again with the empty user, and the server's error text
                // becomes the exact COMException message.
                Assert.Equal("Falta el usuario", ex.Message);
            }
            finally { host.Close(); }
        }
    }
}
