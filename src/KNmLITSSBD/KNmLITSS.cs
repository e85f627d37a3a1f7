/*
 * Bridges COM callers to a remote WCF service. Each public method unwraps COM variants into object
 * arrays, forwards the call over the channel that Set_Appserver builds, and turns service failures
 * into COMException. The server, port and last login input are kept in fields, so Set_Appserver
 * has to run first and ProgramLogin next. Several methods recover from a dropped or timed-out
 * connection through InicializaServer, which rebuilds the channel from those fields, replays the
 * stored login, and lets the caller repeat its request once. Dispose closes or aborts the channel.
 */
using System;
using System.ServiceModel;
using System.Runtime.InteropServices;
using Midas;
using KactusDiscovery;


namespace KNmLITSSBD
{
    /// <summary>
    /// Registers the class for COM under this ProgId and CLSID. AutoDual also exposes a class
    /// interface that early-bound clients compile against, so changing the order or signatures of
    /// public members changes what those clients see.
    /// </summary>
    [ComVisible(true)]
    [Guid("d8738cd3-fe26-4e86-a6eb-84d59b44680d")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KNmLITSSBD.KNmLITSS")]
    public class KNmLITSS : IKNmLITSS, IAppServer, IDisposable
    {

        /// <summary>
        /// Fixed inactivity text that replaces the exception message when a communication or
        /// timeout failure is reported rather than retried. The caller then sees only the exception
        /// type name followed by this text.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Null until Set_Appserver runs. Any call before that fails with a NullReferenceException,
        /// which the general catch turns into a COMException.
        /// </summary>
        private ServiceReference.IKactusService com = null;

        /// <summary>
        /// Last login input and output, kept so InicializaServer can replay the same login after
        /// the channel is rebuilt.
        /// </summary>
        object g_data_in, g_data_out;
        String g_Txterror;
        /// <summary>
        /// Server and port from the last Set_Appserver call, reused by InicializaServer to rebuild
        /// the channel.
        /// </summary>
        String g_Servidor;
        String g_Puerto;
        #region Constructor
        public KNmLITSS()
        {
        }
        #endregion

        /// <summary>
        /// Only a login result of 1 makes this throw, with the service's error text as the message;
        /// any other result lets the caller go on to repeat its request. ProgramLogin turns its own
        /// communication and timeout failures into a 0 result, so such a failure during the replay
        /// does not throw here.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_Servidor, g_Puerto);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }

        public void Set_Appserver(String pStServidor, String pStPuerto)
        {
            g_Servidor = pStServidor;
            g_Puerto = pStPuerto;
            // The wrapper's Channel is used as the service proxy. Dispose later casts it to
            // IClientChannel, so it has to support that interface.
            com = new ServiceWrapper<ServiceReference.IKactusService>(pStServidor, pStPuerto).Channel;

        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Communication and timeout failures rebuild the session and repeat the call once. An
        /// exception from that second attempt is raised inside the catch block, so it reaches the
        /// COM caller without the COMException wrapping.
        /// </summary>
        public object AS_ApplyUpdates(String ProviderName, object Delta, int MaxErrors,
                                           out int ErrorCount, ref object OwnerData)
        {

            try
            {
                object pDataOUT = com.AS_ApplyUpdates(ProviderName, Delta,
                                                       MaxErrors, out ErrorCount, ref OwnerData);
                // A null result becomes DBNull.Value, which COM receives as a null variant rather
                // than an empty one.
                return (pDataOUT != null ? pDataOUT : DBNull.Value);
            }
            catch (FaultException ex)
            {
                // FaultException derives from CommunicationException, so this catch must stay
                // ahead of the retrying one. Faults reported by the service keep their own message
                // and are never retried.
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object pDataOUT = com.AS_ApplyUpdates(ProviderName, Delta,
                                                       MaxErrors, out ErrorCount, ref OwnerData);
                return (pDataOUT != null ? pDataOUT : DBNull.Value);
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object pDataOUT = com.AS_ApplyUpdates(ProviderName, Delta,
                                                       MaxErrors, out ErrorCount, ref OwnerData);
                return (pDataOUT != null ? pDataOUT : DBNull.Value);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetRecords(String ProviderName, int Count, out int RecsOut,
                                         int Options, String CommandText, ref object Params,
                                         ref object OwnerData)
        {
            // A null command text is sent as an empty string. DBNull parameters also become an
            // empty string, so that the wrapping below sends them as the one-element array {""}.
            if (CommandText == null) CommandText = "";
            if (Params is DBNull) Params = "";


            System.Object[] xParams;

            // The service takes an object array. An array from COM is passed through as is, and
            // any other single value is wrapped; for example, Params = 5 becomes {5}.
            if (Params is System.Object[] && !(Params is DBNull))
            { xParams = (System.Object[])Params; }
            else
            {
                xParams = new System.Object[1];
                xParams[0] = Params;
            }


            try
            {
                object pDataOUT = com.AS_GetRecords(ProviderName,
                                                        Count, out RecsOut, Options, CommandText,
                                                        ref xParams, ref OwnerData);
                Params = "";  // in case any output params were returned
                return pDataOUT;


            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object pDataOUT = com.AS_GetRecords(ProviderName,
                                                        Count, out RecsOut, Options, CommandText,
                                                        ref xParams, ref OwnerData);
                Params = "";  // in case any output params were returned
                return pDataOUT;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object pDataOUT = com.AS_GetRecords(ProviderName,
                                                        Count, out RecsOut, Options, CommandText,
                                                        ref xParams, ref OwnerData);
                Params = "";  // in case any output params were returned
                return pDataOUT;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_DataRequest(String ProviderName, object Data)
        {
            System.Object[] xData;
            // Anything other than DBNull must already be an object array. The cast is outside the
            // try, so a wrong type raises InvalidCastException to the caller without the
            // COMException wrapping.
            if (!(Data is DBNull))
            { xData = (System.Object[])Data; }
            else
            {
                xData = new System.Object[1];
                xData[0] = "";
            }

            try
            {

                return com.AS_DataRequest(ProviderName, xData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Only communication failures are retried here; a timeout is reported with the
                // fixed inactivity text instead.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, xData);
            }
            catch (TimeoutException ex)
            {
                // The timeout's own text is dropped, and the type name is joined directly to
                // Message with no separator.
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        public object AS_GetProviderNames()
        {

            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        public object AS_GetParams(String ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        /// <summary>
        /// Row and RequestType are forwarded untouched. As in AS_GetProviderNames and AS_GetParams,
        /// only a communication failure leads to a rebuilt session and a second attempt.
        /// </summary>
        public object AS_RowRequest(String ProviderName, object Row, int RequestType,
                                         ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        /// <summary>
        /// Nothing is retried here: a communication failure is reported with its own message, and a
        /// timeout with the fixed inactivity text. Params and OwnerData come back by reference as
        /// the service returns them.
        /// </summary>
        public void AS_Execute(String ProviderName, String CommandText, ref object Params,
                                    ref object OwnerData)
        {
            try
            {

                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        /// <summary>
        /// Communication and timeout failures do not throw. The method returns 0, sets p_data_out
        /// to the boxed integer 0 and puts the exception text in p_txtError, so a 0 result alone
        /// does not show that the service was reached.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the cast, so the replay in InicializaServer sends exactly what the
                // caller passed.
                g_data_in = p_data_in;
                // A non-array input throws InvalidCastException here, which the general catch
                // reports as a COMException carrying only the message.
                object[] xData_in = (object[])p_data_in;
                object[] xData_out;
                int xValue = com.ProgramLogin(xData_in, out xData_out, out p_txtError);
                p_data_out = xData_out;
                return xValue;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                p_data_out = 0; p_txtError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0; p_txtError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            System.Object[] xData;
            // DBNull is sent as {""}. Any other input must be an object array, and because the
            // cast sits outside the try, a wrong type escapes as InvalidCastException.
            if (pDataIN is DBNull)
            {
                xData = new System.Object[1];
                xData[0] = "";

            }
            else
            {
                xData = (System.Object[])pDataIN;
            }
            try
            {

                object[] xData_out;
                int xValue = com.Generic(xData, out xData_out);
                pDataOUT = xData_out;
                return xValue;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Generic never retries. Connection loss and timeout both give the exception type
                // name followed by the fixed inactivity text.
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Returns the server's DateTime as the service delivers it. From here on, failures are
        /// never retried, and the type name is separated from the text by two spaces.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {

            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }

        }

        /// <summary>
        /// Sends only the program code and expects no result, so a failure shows up only as a
        /// COMException.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }

        }

        /// <summary>
        /// The cast is inside the try, so a non-array pArrPrograma arrives as a COMException naming
        /// InvalidCastException. pDataOUT is assigned only on success, since every failure path
        /// throws.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua,
                                                   string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] xData_in = (object[])pArrPrograma;

                object[] xData_out;
                com.BuscarPathProgramaArreglo(xData_in, pStParams, pStTipUsua,
                                                   pStCodUsua, out xData_out);
                pDataOUT = xData_out;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }

        }

        /// <summary>
        /// Passes the service's integer result straight back, and handles a bad input type the same
        /// way as BuscarPathProgramaArreglo.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                System.Object[] xData = (System.Object[])pDataIN;
                return com.GenerarRMT(xData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }

        }

        /// <summary>
        /// No session rebuild is attempted here, so after a connection loss the caller receives a
        /// COMException.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] xData = (object[])pDataIN;

                com.AsignaEmpresa(xData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }

        }


        /// <summary>
        /// Connection loss or timeout triggers InicializaServer and one repeat of the whole
        /// cast-and-call sequence. pDataOUT and pStError are then filled from that second call.
        /// </summary>
        public Int32 EjecutarSQL(object pDataIN, out object pDataOUT, out String pStError)
        {


            try
            {

                object[] xData_in = (object[])pDataIN;

                object[] xData_out;
                int xValue = com.EjecutarSQL(xData_in, out xData_out, out pStError);
                pDataOUT = xData_out;
                return xValue;



            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object[] xData_in = (object[])pDataIN;
                object[] xData_out;
                int xValue = com.EjecutarSQL(xData_in, out xData_out, out pStError);
                pDataOUT = xData_out;
                return xValue;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object[] xData_in = (object[])pDataIN;
                object[] xData_out;
                int xValue = com.EjecutarSQL(xData_in, out xData_out, out pStError);
                pDataOUT = xData_out;
                return xValue;


            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        
        /// <summary>
        /// Libera la conexion con el Servidor.
        /// </summary>
        public void Dispose()
        {
            // A faulted channel is aborted because Close on a faulted channel throws; otherwise
            // Close ends the session normally. Nothing happens if Set_Appserver was never called.
            if (com != null)
            {
                if (((IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
                { ((IClientChannel)com).Abort(); }
                else
                { ((IClientChannel)com).Close(); }
            }
        }
    }
}
