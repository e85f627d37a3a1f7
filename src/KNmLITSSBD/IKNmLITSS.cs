/*
 * Declares the COM contract, under a fixed interface GUID, for the session and data calls that
 * KNmLITSS forwards to the remote service. Set_Appserver must be called first, because it builds
 * the channel that every other member depends on.
 */
using System;
using System.Runtime.InteropServices;

namespace KNmLITSSBD
{
    [ComVisible(true)]
    [Guid("FC681AC8-A1D9-481E-94EA-AB8BD8E1A720")]
    public interface IKNmLITSS
    {
        void Set_Appserver(String pStServidor, String pStPuerto);

        
	    int  ProgramLogin( object p_data_in,out object p_data_out,out string  p_txtError);
        int  Generic(object pDataIN,out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua,
                                                   string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out String pStError);
    }
}
