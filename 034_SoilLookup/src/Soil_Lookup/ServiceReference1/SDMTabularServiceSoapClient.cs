namespace Soil_Lookup.ServiceReference1 {
    
    public interface SDMTabularServiceSoapChannel : SDMTabularServiceSoap, System.ServiceModel.IClientChannel {
    }
    
    /// <summary>
    /// Client of the tabular soil data service: runs a query on the service and returns its tables.
    /// </summary>
    public partial class SDMTabularServiceSoapClient : System.ServiceModel.ClientBase<SDMTabularServiceSoap>, SDMTabularServiceSoap {
        
        public SDMTabularServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Data.DataSet RunQuery(string Query) {
            return base.Channel.RunQuery(Query);
        }
        
        public System.Threading.Tasks.Task<System.Data.DataSet> RunQueryAsync(string Query) {
            return base.Channel.RunQueryAsync(Query);
        }
    }
}
