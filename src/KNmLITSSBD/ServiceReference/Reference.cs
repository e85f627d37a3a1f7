using System;
using System.ServiceModel;
namespace KNmLITSSBD.ServiceReference
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKNmLITSSWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IKactusService
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLITSSWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKNmLITSSWCF/AS_ApplyUpdatesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLITSSWCF/AS_GetRecords", ReplyAction="http://kactus/IKNmLITSSWCF/AS_GetRecordsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLITSSWCF/AS_DataRequest", ReplyAction="http://kactus/IKNmLITSSWCF/AS_DataRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLITSSWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKNmLITSSWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLITSSWCF/AS_GetParams", ReplyAction="http://kactus/IKNmLITSSWCF/AS_GetParamsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLITSSWCF/AS_RowRequest", ReplyAction="http://kactus/IKNmLITSSWCF/AS_RowRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLITSSWCF/AS_Execute", ReplyAction="http://kactus/IKNmLITSSWCF/AS_ExecuteResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLITSSWCF/ProgramLogin", ReplyAction="http://kactus/IKNmLITSSWCF/ProgramLoginResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLITSSWCF/Generic", ReplyAction="http://kactus/IKNmLITSSWCF/GenericResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLITSSWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKNmLITSSWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();        
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLITSSWCF/ActualizarSalidas", ReplyAction="http://kactus/IKNmLITSSWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLITSSWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKNmLITSSWCF/BuscarPathProgramaArregloResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLITSSWCF/GenerarRMT", ReplyAction="http://kactus/IKNmLITSSWCF/GenerarRMTResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Object[]))]
        int GenerarRMT(object[] pDataIN);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLITSSWCF/AsignaEmpresa", ReplyAction="http://kactus/IKNmLITSSWCF/AsignaEmpresaResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLITSSWCF/EjecutarSQL", ReplyAction="http://kactus/IKNmLITSSWCF/EjecutarSQLResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
    }
}
