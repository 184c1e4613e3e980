using System;

namespace Zenlelix.Brabenix.FennoRix.FinancialExportService
{
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="FinancialExportServiceSoap", Namespace="http://tempuri.org/")]
    public partial class FinancialExportService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback DownloadFinancialDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetReferenceNumberOperationCompleted;
        
        private System.Threading.SendOrPostCallback DownloadMappingDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback UploadErrorLogOperationCompleted;
        
        private System.Threading.SendOrPostCallback MarkExportAsSuccessOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public FinancialExportService() {
            this.Url = global::Zenlelix.Brabenix.FennoRix.Properties.Settings.Default.Zenlelix_Brabenix_Client_PortListener_FinancialExportService_FinancialExportService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event DownloadFinancialDataCompletedEventHandler DownloadFinancialDataCompleted;
        
        /// <remarks/>
        public event GetReferenceNumberCompletedEventHandler GetReferenceNumberCompleted;
        
        /// <remarks/>
        public event DownloadMappingDataCompletedEventHandler DownloadMappingDataCompleted;
        
        /// <remarks/>
        public event UploadErrorLogCompletedEventHandler UploadErrorLogCompleted;
        
        /// <remarks/>
        public event MarkExportAsSuccessCompletedEventHandler MarkExportAsSuccessCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DownloadFinancialData", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FinancialExport[] DownloadFinancialData(string OrganizationIdString, string modifiedBy, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.Guid> ReExportId) {
            object[] results = this.Invoke("DownloadFinancialData", new object[] {
                        OrganizationIdString,
                        modifiedBy,
                        ReExportId});
            return ((FinancialExport[])(results[0]));
        }
        
        /// <remarks/>
        public void DownloadFinancialDataAsync(string OrganizationIdString, string modifiedBy, System.Nullable<System.Guid> ReExportId) {
            this.DownloadFinancialDataAsync(OrganizationIdString, modifiedBy, ReExportId, null);
        }
        
        /// <remarks/>
        public void DownloadFinancialDataAsync(string OrganizationIdString, string modifiedBy, System.Nullable<System.Guid> ReExportId, object userState) {
            if ((this.DownloadFinancialDataOperationCompleted == null)) {
                this.DownloadFinancialDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDownloadFinancialDataOperationCompleted);
            }
            this.InvokeAsync("DownloadFinancialData", new object[] {
                        OrganizationIdString,
                        modifiedBy,
                        ReExportId}, this.DownloadFinancialDataOperationCompleted, userState);
        }
        
        private void OnDownloadFinancialDataOperationCompleted(object arg) {
            if ((this.DownloadFinancialDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DownloadFinancialDataCompleted(this, new DownloadFinancialDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetReferenceNumber", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetReferenceNumber(string OrganizationIdString) {
            object[] results = this.Invoke("GetReferenceNumber", new object[] {
                        OrganizationIdString});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetReferenceNumberAsync(string OrganizationIdString) {
            this.GetReferenceNumberAsync(OrganizationIdString, null);
        }
        
        /// <remarks/>
        public void GetReferenceNumberAsync(string OrganizationIdString, object userState) {
            if ((this.GetReferenceNumberOperationCompleted == null)) {
                this.GetReferenceNumberOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetReferenceNumberOperationCompleted);
            }
            this.InvokeAsync("GetReferenceNumber", new object[] {
                        OrganizationIdString}, this.GetReferenceNumberOperationCompleted, userState);
        }
        
        private void OnGetReferenceNumberOperationCompleted(object arg) {
            if ((this.GetReferenceNumberCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetReferenceNumberCompleted(this, new GetReferenceNumberCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DownloadMappingData", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string DownloadMappingData(string OrganizationIdString) {
            object[] results = this.Invoke("DownloadMappingData", new object[] {
                        OrganizationIdString});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void DownloadMappingDataAsync(string OrganizationIdString) {
            this.DownloadMappingDataAsync(OrganizationIdString, null);
        }
        
        /// <remarks/>
        public void DownloadMappingDataAsync(string OrganizationIdString, object userState) {
            if ((this.DownloadMappingDataOperationCompleted == null)) {
                this.DownloadMappingDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDownloadMappingDataOperationCompleted);
            }
            this.InvokeAsync("DownloadMappingData", new object[] {
                        OrganizationIdString}, this.DownloadMappingDataOperationCompleted, userState);
        }
        
        private void OnDownloadMappingDataOperationCompleted(object arg) {
            if ((this.DownloadMappingDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DownloadMappingDataCompleted(this, new DownloadMappingDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UploadErrorLog", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UploadErrorLog(string errorLogString) {
            this.Invoke("UploadErrorLog", new object[] {
                        errorLogString});
        }
        
        /// <remarks/>
        public void UploadErrorLogAsync(string errorLogString) {
            this.UploadErrorLogAsync(errorLogString, null);
        }
        
        /// <remarks/>
        public void UploadErrorLogAsync(string errorLogString, object userState) {
            if ((this.UploadErrorLogOperationCompleted == null)) {
                this.UploadErrorLogOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUploadErrorLogOperationCompleted);
            }
            this.InvokeAsync("UploadErrorLog", new object[] {
                        errorLogString}, this.UploadErrorLogOperationCompleted, userState);
        }
        
        private void OnUploadErrorLogOperationCompleted(object arg) {
            if ((this.UploadErrorLogCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UploadErrorLogCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/MarkExportAsSuccess", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MarkExportAsSuccess(string financialExportJournalId) {
            this.Invoke("MarkExportAsSuccess", new object[] {
                        financialExportJournalId});
        }
        
        /// <remarks/>
        public void MarkExportAsSuccessAsync(string financialExportJournalId) {
            this.MarkExportAsSuccessAsync(financialExportJournalId, null);
        }
        
        /// <remarks/>
        public void MarkExportAsSuccessAsync(string financialExportJournalId, object userState) {
            if ((this.MarkExportAsSuccessOperationCompleted == null)) {
                this.MarkExportAsSuccessOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMarkExportAsSuccessOperationCompleted);
            }
            this.InvokeAsync("MarkExportAsSuccess", new object[] {
                        financialExportJournalId}, this.MarkExportAsSuccessOperationCompleted, userState);
        }
        
        private void OnMarkExportAsSuccessOperationCompleted(object arg) {
            if ((this.MarkExportAsSuccessCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.MarkExportAsSuccessCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
