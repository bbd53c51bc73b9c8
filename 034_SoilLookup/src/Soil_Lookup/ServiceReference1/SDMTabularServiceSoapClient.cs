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
            // Made on a pool thread: under Mono the channel can hand its reply to the caller's SynchronizationContext,
            // which on the waiting UI thread stalls the call until it times out.
            return System.Threading.Tasks.Task.Run(() => Channel.RunQuery(Query)).GetAwaiter().GetResult();
        }
        
        public System.Threading.Tasks.Task<System.Data.DataSet> RunQueryAsync(string Query) {
            return base.Channel.RunQueryAsync(Query);
        }
    }
}
