#pragma warning disable 1591

namespace TORVORIX.Business.TORVORIXOnlineBackupService {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void BackupDataCompletedEventHandler(object sender, BackupDataCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void RestoreDataCompletedEventHandler(object sender, RestoreDataCompletedEventArgs e);
}

#pragma warning restore 1591
