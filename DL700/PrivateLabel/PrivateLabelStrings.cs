namespace LORRIRIA.PrivateLabel
{
    // The string holders of the VelleNix and LogMaster labels (PrivateLabelInfo.cs): each keeps the texts one
    // label reads, a URL part or a device name; the cloud address parts combine to the VelleNix cloud site.
    internal sealed class DataLoggerQ1 { public string pni() => "VelleNix DataLogger"; public string lic() => "VELLENIX"; }
    /// <summary>
    /// vrc is the base that Combine extends; vsd is used as given.
    /// </summary>
    internal sealed class DataLogger130 { public string vrc() => "https://cloud.vellenix.com/"; public string vsd() => "https://cloud.vellenix.com/default.aspx"; }
    /// <summary>
    /// Relative parts with no host; they only work after being combined with the vrc base.
    /// </summary>
    internal sealed class DataLogger12D { public string Mcl() => "mt4/mt4_api.aspx"; }
    internal sealed class DataLogger812 { public string Ccd() => "files"; }
    internal sealed class DataLogger2F1 { public string o() => "overview"; }
    internal sealed class DataLogger312 { public string vMU() => "https://cloud.vellenix.com/manage"; }
    /// <summary>
    /// Full addresses passed to the cloud settings unchanged, with no Combine step.
    /// </summary>
    internal sealed class DataLogger00
    {
        public string acd() => "https://cloud.vellenix.com/account";
        public string uc() => "https://cloud.vellenix.com/devices";
        public string al() => "https://cloud.vellenix.com/activitylog";
        public string cd() => "https://cloud.vellenix.com/dashboard";
        public string uu() => "https://cloud.vellenix.com/users";
        public string ma() => "https://cloud.vellenix.com/manageaccount";
        /// <summary>
        /// Deliberately yields null; that null is passed on as the account-details URL.
        /// </summary>
        public string NULL() => null;
        public string als() => "autologin";
        public string cf() => "https://cloud.vellenix.com/files";
        public string hs() => "https://cloud.vellenix.com/hubstate";
    }
    /// <summary>
    /// LogMaster label texts start here. Each holder is read only by LogMasterPrivateLabelInfo.
    /// </summary>
    internal sealed class DataLogger2AE { public string RMs() => "LogMaster"; }
    internal sealed class DataLogger257 { public string hdc() => "LOGMASTER"; }
    /// <summary>
    /// The values from DataLogger01, DataLogger105, DataLogger038, DataLogger04B and DataLogger0A4
    /// are interface keys for GetInterfaceLabel. The paired classes hold the displayed text.
    /// </summary>
    internal sealed class DataLogger01 { public string aboutDialog_Title => "AboutDialogTitle"; }
    internal sealed class DataLogger692 { public string logM_41_about_window_title => "About LogMaster 4.1"; }
    internal sealed class DataLogger105 { public string InterfaceTitle => "InterfaceTitle"; }
    internal sealed class DataLogger672 { public string logM_41_interface_title => "LogMaster 4.1"; }
    internal sealed class DataLogger038 { public string helpMenuItem_Text => "HelpMenuItem"; }
    internal sealed class DataLogger6F3 { public string Lgm_User_Manuel => "LogMaster User Manual"; }
    internal sealed class DataLogger04B { public string connectionViewTab_Text => "ConnectionViewTab"; }
    internal sealed class DataLogger608 { public string TtzM_Connection => "LogMaster Connection"; }
    internal sealed class DataLogger0A4 { public string interfaceLabel_Key => "MiWi"; }
    internal sealed class DataLogger1B9 { public string interfaceLabel_Value => "LogMaster Wireless"; }
    internal sealed class DataLogger6BD { public string LogM_PRO_I => "LogMaster PRO-I"; }
    internal sealed class DataLogger5C0 { public string LogM_PRO_I_S => "LogMaster PRO-I S"; }
    /// <summary>
    /// Same text as DataLogger5C0; ProLogI3 reads this one, while the revised ProLogI2 reads the
    /// other.
    /// </summary>
    internal sealed class DataLogger17F { public string LogM_PRO_I_S => "LogMaster PRO-I S"; }
    internal sealed class DataLogger288 { public string LogM_PRO_V1 => "LogMaster PRO-V1"; }
    internal sealed class DataLogger088 { public string LogM_PRO_R => "LogMaster PRO-R"; }
    internal sealed class DataLogger0D5 { public string LogM_PRO_V2 => "LogMaster PRO-V2"; }
    internal sealed class DataLogger46F { public string LogM_DATUM => "LogMaster DATUM"; }
    internal sealed class DataLogger5CE { public string LogM_Datum => "LogMaster Datum Link"; }
    internal sealed class DataLogger780 { public string LogM_XTR => "LogMaster XTR"; }
    internal sealed class DataLogger80E { public string LogM_XTR_pdf => "LogMaster XTR PDF"; }
    internal sealed class DataLogger77F { public string LogM_XTR_pdf_e => "LogMaster XTR PDF-E"; }
    internal sealed class DataLogger4BC { public string RTC => "LogMaster RTC"; }
    internal sealed class DataLogger652 { public string RTCe => "LogMaster RTC-E"; }
    internal sealed class DataLogger6B5 { public string Logl => "LogMaster LogLinear"; }
    internal sealed class DataLogger27E { public string Logle => "LogMaster LogLinear-E"; }
    internal sealed class DataLogger6AF { public string LogM_PRO_I_Lite => "LogMaster PRO-I Lite"; }
    internal sealed class DataLogger0BC { public string LogM_PRO_PDF => "LogMaster PRO PDF"; }
    internal sealed class DataLogger706 { public string LogM_PRO_T => "LogMaster PRO-T"; }
    internal sealed class DataLogger21F { public string LogM_DEW => "LogMaster DEW"; }
    internal sealed class DataLogger542 { public string LogM_DEWH => "LogMaster DEW-H"; }
    internal sealed class DataLogger65D { public string eBoy => "LogMaster eBoy"; }
    internal sealed class DataLogger2C2 { public string LogM_PRO => "LogMaster PRO"; }
    internal sealed class DataLogger6B2 { public string Sle => "LogMaster Sle"; }
    internal sealed class DataLogger06A { public string Sle => "LogMaster Sle Link"; }
    internal sealed class DataLogger5C9 { public string SLoar => "LogMaster SLoar"; }
}
