namespace NGWebServiceManager.NG123ScanUpdates {
    using System.Xml.Serialization;
    using System;
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="NG123ScanUpdatesSoap", Namespace="http://tempuri.org/")]
    public partial class NG123ScanUpdates : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetPluginListByModelOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPluginListByModelAndFirmwareOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPluginListByFamilyOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllPluginsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLanguageListOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAppUpdateManifestFileURLOperationCompleted;
        
        /// <remarks/>
        public NG123ScanUpdates() {
            this.Url = global::NGWebServiceManager.Properties.Settings.Default.NGWebServiceManager_NG123ScanUpdates_NG123ScanUpdates;
        }
        
        /// <remarks/>
        public event GetPluginListByModelCompletedEventHandler GetPluginListByModelCompleted;
        
        /// <remarks/>
        public event GetPluginListByModelAndFirmwareCompletedEventHandler GetPluginListByModelAndFirmwareCompleted;
        
        /// <remarks/>
        public event GetPluginListByFamilyCompletedEventHandler GetPluginListByFamilyCompleted;
        
        /// <remarks/>
        public event GetAllPluginsCompletedEventHandler GetAllPluginsCompleted;
        
        /// <remarks/>
        public event GetLanguageListCompletedEventHandler GetLanguageListCompleted;
        
        /// <remarks/>
        public event GetAppUpdateManifestFileURLCompletedEventHandler GetAppUpdateManifestFileURLCompleted;
        
        /// <remarks/>
        [System.Diagnostics.DebuggerStepThroughAttribute()]

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetPluginListByModel", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Plugin[] GetPluginListByModel(string Model) {
            object[] results = this.Invoke("GetPluginListByModel", new object[] {
                        Model});
            return ((Plugin[])(results[0]));
        }
        
        /// <remarks/>
        public void GetPluginListByModelAsync(string Model, object userState) {
            if ((this.GetPluginListByModelOperationCompleted == null)) {
                this.GetPluginListByModelOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPluginListByModelOperationCompleted);
            }
            this.InvokeAsync("GetPluginListByModel", new object[] {
                        Model}, this.GetPluginListByModelOperationCompleted, userState);
        }
        
        private void OnGetPluginListByModelOperationCompleted(object arg) {
            if ((this.GetPluginListByModelCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPluginListByModelCompleted(this, new GetPluginListByModelCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Diagnostics.DebuggerStepThroughAttribute()]

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetPluginListByModelAndFirmware", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Plugin[] GetPluginListByModelAndFirmware(string Model, string Firmware) {
            object[] results = this.Invoke("GetPluginListByModelAndFirmware", new object[] {
                        Model,
                        Firmware});
            return ((Plugin[])(results[0]));
        }
        
        /// <remarks/>
        public void GetPluginListByModelAndFirmwareAsync(string Model, string Firmware, object userState) {
            if ((this.GetPluginListByModelAndFirmwareOperationCompleted == null)) {
                this.GetPluginListByModelAndFirmwareOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPluginListByModelAndFirmwareOperationCompleted);
            }
            this.InvokeAsync("GetPluginListByModelAndFirmware", new object[] {
                        Model,
                        Firmware}, this.GetPluginListByModelAndFirmwareOperationCompleted, userState);
        }
        
        private void OnGetPluginListByModelAndFirmwareOperationCompleted(object arg) {
            if ((this.GetPluginListByModelAndFirmwareCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPluginListByModelAndFirmwareCompleted(this, new GetPluginListByModelAndFirmwareCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Diagnostics.DebuggerStepThroughAttribute()]

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetPluginListByFamily", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Plugin[] GetPluginListByFamily(string Family) {
            object[] results = this.Invoke("GetPluginListByFamily", new object[] {
                        Family});
            return ((Plugin[])(results[0]));
        }
        
        /// <remarks/>
        public void GetPluginListByFamilyAsync(string Family, object userState) {
            if ((this.GetPluginListByFamilyOperationCompleted == null)) {
                this.GetPluginListByFamilyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPluginListByFamilyOperationCompleted);
            }
            this.InvokeAsync("GetPluginListByFamily", new object[] {
                        Family}, this.GetPluginListByFamilyOperationCompleted, userState);
        }
        
        private void OnGetPluginListByFamilyOperationCompleted(object arg) {
            if ((this.GetPluginListByFamilyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPluginListByFamilyCompleted(this, new GetPluginListByFamilyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Diagnostics.DebuggerStepThroughAttribute()]

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetAllPlugins", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Plugin[] GetAllPlugins() {
            object[] results = this.Invoke("GetAllPlugins", new object[0]);
            return ((Plugin[])(results[0]));
        }
        
        /// <remarks/>
        public void GetAllPluginsAsync(object userState) {
            if ((this.GetAllPluginsOperationCompleted == null)) {
                this.GetAllPluginsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllPluginsOperationCompleted);
            }
            this.InvokeAsync("GetAllPlugins", new object[0], this.GetAllPluginsOperationCompleted, userState);
        }
        
        private void OnGetAllPluginsOperationCompleted(object arg) {
            if ((this.GetAllPluginsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllPluginsCompleted(this, new GetAllPluginsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Diagnostics.DebuggerStepThroughAttribute()]

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetLanguageList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Language[] GetLanguageList() {
            object[] results = this.Invoke("GetLanguageList", new object[0]);
            return ((Language[])(results[0]));
        }
        
        /// <remarks/>
        public void GetLanguageListAsync(object userState) {
            if ((this.GetLanguageListOperationCompleted == null)) {
                this.GetLanguageListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLanguageListOperationCompleted);
            }
            this.InvokeAsync("GetLanguageList", new object[0], this.GetLanguageListOperationCompleted, userState);
        }
        
        private void OnGetLanguageListOperationCompleted(object arg) {
            if ((this.GetLanguageListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLanguageListCompleted(this, new GetLanguageListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Diagnostics.DebuggerStepThroughAttribute()]

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetAppUpdateManifestFileURL", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAppUpdateManifestFileURL() {
            object[] results = this.Invoke("GetAppUpdateManifestFileURL", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetAppUpdateManifestFileURLAsync(object userState) {
            if ((this.GetAppUpdateManifestFileURLOperationCompleted == null)) {
                this.GetAppUpdateManifestFileURLOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAppUpdateManifestFileURLOperationCompleted);
            }
            this.InvokeAsync("GetAppUpdateManifestFileURL", new object[0], this.GetAppUpdateManifestFileURLOperationCompleted, userState);
        }
        
        private void OnGetAppUpdateManifestFileURLOperationCompleted(object arg) {
            if ((this.GetAppUpdateManifestFileURLCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAppUpdateManifestFileURLCompleted(this, new GetAppUpdateManifestFileURLCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    public partial class Plugin {
        
        private string nameField;
        
        private string revisionField;
        
        private string buildField;
        
        private string releaseTypeField;
        
        private string familyField;
        
        private string firmwareField;
        
        private string sizeField;
        
        private string pluginSchemaVersionField;
        
        private string downloadURLField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Revision {
            get {
                return this.revisionField;
            }
            set {
                this.revisionField = value;
            }
        }
        
        /// <remarks/>
        public string Build {
            get {
                return this.buildField;
            }
            set {
                this.buildField = value;
            }
        }
        
        /// <remarks/>
        public string ReleaseType {
            get {
                return this.releaseTypeField;
            }
            set {
                this.releaseTypeField = value;
            }
        }
        
        /// <remarks/>
        public string Family {
            get {
                return this.familyField;
            }
            set {
                this.familyField = value;
            }
        }
        
        /// <remarks/>
        public string Firmware {
            get {
                return this.firmwareField;
            }
            set {
                this.firmwareField = value;
            }
        }
        
        /// <remarks/>
        public string Size {
            get {
                return this.sizeField;
            }
            set {
                this.sizeField = value;
            }
        }
        
        /// <remarks/>
        public string PluginSchemaVersion {
            get {
                return this.pluginSchemaVersionField;
            }
            set {
                this.pluginSchemaVersionField = value;
            }
        }
        
        /// <remarks/>
        public string DownloadURL {
            get {
                return this.downloadURLField;
            }
            set {
                this.downloadURLField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    public partial class Language {
        
        private string languageIDField;
        
        private string languageNameField;
        
        /// <remarks/>
        public string LanguageID {
            get {
                return this.languageIDField;
            }
            set {
                this.languageIDField = value;
            }
        }
        
        /// <remarks/>
        public string LanguageName {
            get {
                return this.languageNameField;
            }
            set {
                this.languageNameField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    public delegate void GetPluginListByModelCompletedEventHandler(object sender, GetPluginListByModelCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetPluginListByModelCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal GetPluginListByModelCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public Plugin[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Plugin[])(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    public delegate void GetPluginListByModelAndFirmwareCompletedEventHandler(object sender, GetPluginListByModelAndFirmwareCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetPluginListByModelAndFirmwareCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetPluginListByModelAndFirmwareCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Plugin[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Plugin[])(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    public delegate void GetPluginListByFamilyCompletedEventHandler(object sender, GetPluginListByFamilyCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetPluginListByFamilyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetPluginListByFamilyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Plugin[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Plugin[])(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    public delegate void GetAllPluginsCompletedEventHandler(object sender, GetAllPluginsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAllPluginsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetAllPluginsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Plugin[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Plugin[])(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    public delegate void GetLanguageListCompletedEventHandler(object sender, GetLanguageListCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetLanguageListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetLanguageListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Language[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Language[])(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    public delegate void GetAppUpdateManifestFileURLCompletedEventHandler(object sender, GetAppUpdateManifestFileURLCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAppUpdateManifestFileURLCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetAppUpdateManifestFileURLCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
}
