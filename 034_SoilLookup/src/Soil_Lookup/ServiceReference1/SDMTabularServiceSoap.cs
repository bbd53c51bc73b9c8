namespace Soil_Lookup.ServiceReference1 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://SDMDataAccess.nrcs.usda.gov/Tabular/SDMTabularService.asmx", ConfigurationName="ServiceReference1.SDMTabularServiceSoap")]
    public interface SDMTabularServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://SDMDataAccess.nrcs.usda.gov/Tabular/SDMTabularService.asmx/RunQuery", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataSet RunQuery(string Query);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://SDMDataAccess.nrcs.usda.gov/Tabular/SDMTabularService.asmx/RunQuery", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Data.DataSet> RunQueryAsync(string Query);
    }
}
