// Stand-in for IAppServer of Borland's Midas type library (its COM interop assembly),
// which can't be had here: only the members that KNmLITSS implements, with the published IID.
using System;
using System.Runtime.InteropServices;

namespace Midas
{
    [Guid("1AEFCC20-7A24-11D2-98B0-C69BEB4B5B6D")]
    public interface IAppServer
    {
        object AS_ApplyUpdates(String ProviderName, object Delta, int MaxErrors,
                               out int ErrorCount, ref object OwnerData);
        object AS_GetRecords(String ProviderName, int Count, out int RecsOut,
                             int Options, String CommandText, ref object Params,
                             ref object OwnerData);
        object AS_DataRequest(String ProviderName, object Data);
        object AS_GetProviderNames();
        object AS_GetParams(String ProviderName, ref object OwnerData);
        object AS_RowRequest(String ProviderName, object Row, int RequestType,
                             ref object OwnerData);
        void AS_Execute(String ProviderName, String CommandText, ref object Params,
                        ref object OwnerData);
    }
}
