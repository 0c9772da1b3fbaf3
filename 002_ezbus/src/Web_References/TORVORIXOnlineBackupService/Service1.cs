/*
 * Client proxy for the online backup SOAP service. The constructor points the proxy at the URL
 * kept in the application settings. RestoreData calls the service synchronously and returns the
 * file as bytes decoded from base64. The two event argument classes carry the outcome of an
 * asynchronous call, and their Result throws the stored error or cancellation before it reads the
 * value.
 */
#pragma warning disable 1591

namespace TORVORIX.Business.TORVORIXOnlineBackupService {
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    
    /// <summary>
    /// Proxy of the online backup web service.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name="Service1Soap", Namespace="http://tempuri.org/")]
    public partial class Service1 : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public Service1() {
            // The endpoint comes from the settings, so it can change without rebuilding the proxy.
            this.Url = global::TORVORIX.Business.Properties.Settings.Default.ezbus_TORVORIXOnlineBackupService_Service1;
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RestoreData", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] RestoreData(string license, string productKey, string fileName) {
            // The arguments go in the order the operation declares them, and Invoke blocks until
            // the reply arrives.
            object[] results = this.Invoke("RestoreData", new object[] {
                        license,
                        productKey,
                        fileName});
            // The first element of the results is the operation's return value.
            return ((byte[])(results[0]));
        }
    }
    
    public partial class BackupDataCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal BackupDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                // Throws when the call failed or was cancelled, so a result that cannot be used is
                // never read.
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    public partial class RestoreDataCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal RestoreDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }
}

#pragma warning restore 1591
