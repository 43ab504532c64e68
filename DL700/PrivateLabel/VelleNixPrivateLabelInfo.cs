/*
 * Supplies two private-label brandings, VelleNix and LogMaster, as sealed singleton subclasses of
 * PrivateLabelInfo. Each branded string comes from building a new helper object and reading a
 * member or calling a method on it, and this happens again on every access, so nothing is cached
 * here. VelleNix overrides the executable name, company code, cloud settings and legal notice.
 * LogMaster overrides the executable name and company code and fills the dictionaries it is passed
 * with interface labels and with one device-labeling entry per device model.
 */
using VelleNix;
using System.Collections;

namespace LORRIRIA.PrivateLabel
{
#region VelleNix

	/// <summary>
	/// VelleNix branding. It overrides the cloud settings and the legal notice but neither of the
	/// label-population methods that LogMaster overrides.
	/// </summary>
	public sealed class VelleNixPrivateLabelInfo : PrivateLabelInfo
    {
        /// <summary>
        /// Set once in the static constructor. Because an explicit static constructor is declared,
        /// the CLR runs it at the first access to the type, and every caller of Instance then sees
        /// the same object.
        /// </summary>
        private static readonly VelleNixPrivateLabelInfo instance;

        static VelleNixPrivateLabelInfo()
        {
            instance = new VelleNixPrivateLabelInfo();
        }

        public static VelleNixPrivateLabelInfo Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The getter builds a new DataLoggerQ1 on every read and calls pni. Callers that read it
        /// repeatedly create a new helper each time.
        /// </summary>
        public override string ExeName
        {
            get { return new DataLoggerQ1().pni(); }
        }

        public override string CompanyCode
        {
            get { return new DataLoggerQ1().lic(); }
        }

        /// <summary>
        /// Builds the full cloud configuration from one base URL. CloudUrl comes from vrc, and the
        /// data, file and overview URLs are formed by Combine from that base plus a second helper
        /// value. The remaining strings are used exactly as the helpers return them.
        /// </summary>
        protected override CloudPrivateLabelInfo GetCloudSettings()
        {
            // Computed first because three of the URLs below are combined from it.
            string CloudUrl = new DataLogger130().vrc();
            string DataCloudUrl = Combine(CloudUrl, new DataLogger12D().Mcl());
            string FileCloudUrl = Combine(CloudUrl, new DataLogger812().Ccd());
            // The web URL is the same string as the cloud URL, not a separate value.
            string WebUrl = CloudUrl;
            string WebDefUrl = new DataLogger130().vsd();
            string WebOverviewUrl = Combine(CloudUrl, new DataLogger2F1().o());
            string WebManageUrl = new DataLogger312().vMU();
            string WebAccountInfoUrl = new DataLogger00().acd();
            string WebCloudDeviceUrl = new DataLogger00().uc();
            string WebActivityLogUrl = new DataLogger00().al();
            string WebCloudDashboardUrl = new DataLogger00().cd();
            string WebCloudUserUrl = new DataLogger00().uu();
            string WebManageAccountUrl = new DataLogger00().ma();
            // The value comes from calling the method named NULL on DataLogger00. It is not the
            // null literal.
            string WebAccountDetailsUrl = new DataLogger00().NULL();
            string AUToken = new DataLogger00().als();
            string WebFilesUrl = new DataLogger00().cf();
            string HubState = new DataLogger00().hs();



            // The constructor arguments are positional and almost all are strings. Swapping two of
            // them still compiles, so the order here must follow the constructor's parameter order
            // exactly. The two PreferenceUI types passed at the end are handed over as Type
            // objects, not instances.
            return new CloudPrivateLabelInfo(true,
        CloudUrl, DataCloudUrl, FileCloudUrl, WebUrl, WebDefUrl,
        WebOverviewUrl, WebManageUrl, WebAccountInfoUrl, WebCloudDeviceUrl,
        WebActivityLogUrl, WebCloudDashboardUrl, WebCloudUserUrl, WebManageAccountUrl, WebAccountDetailsUrl, WebFilesUrl, AUToken, HubState, typeof(LORRIRIA.PreferenceUI.MTCloudAccountDetails),
        typeof(LORRIRIA.PreferenceUI.MTCloudLoginDetails));
        }

        /// <summary>
        /// Returns a fixed string from the assembly's resources rather than from a helper object.
        /// </summary>
        protected override string GetLegalNotice()
        {
            return LORRIRIA.Properties.Resources.LegalNoticeVelleNix;
        }
    }
#endregion
#region LogMaster
    /// <summary>
    /// LogMaster branding. Like VelleNix it is a lazily created singleton, and it adds its own
    /// interface labels and per-model device names.
    /// </summary>
    public sealed class LogMasterPrivateLabelInfo : PrivateLabelInfo
    {
        private static readonly LogMasterPrivateLabelInfo instance;

        static LogMasterPrivateLabelInfo()
        {
            instance = new LogMasterPrivateLabelInfo();
        }

        public static LogMasterPrivateLabelInfo Instance
        {
            get { return instance; }
        }

        public override string ExeName
        {
            get { return new DataLogger2AE().RMs(); }
        }

        public override string CompanyCode
        {
            get { return new DataLogger257().hdc(); }
        }



        /// <summary>
        /// Adds five label pairs, with both key and value read from helper objects. IDictionary.Add
        /// throws ArgumentException if a key is already present, so the dictionary passed in must
        /// not already hold any of these keys.
        /// </summary>
        protected override void PopulateInterfaceLabels(IDictionary labels)
        {


            labels.Add(new DataLogger01().aboutDialog_Title, new DataLogger692().logM_41_about_window_title);
            labels.Add(new DataLogger105().InterfaceTitle, new DataLogger672().logM_41_interface_title);
            labels.Add(new DataLogger038().helpMenuItem_Text, new DataLogger6F3().Lgm_User_Manuel);
            labels.Add(new DataLogger04B().connectionViewTab_Text, new DataLogger608().TtzM_Connection);
            labels.Add(new DataLogger0A4().interfaceLabel_Key, new DataLogger1B9().interfaceLabel_Value);

        }

        /// <summary>
        /// Registers 25 models, each keyed by a DeviceModel value, with a default name and a
        /// callback that renames the device. Every callback returns true. Only the ProLogI2
        /// callback chooses between two names; every other callback sets the same name it was
        /// registered with. A repeated model key would make Add throw.
        /// </summary>
        protected override void PopulateDeviceLabeling(IDictionary labels)
        {
            labels.Add(VelleNix.Device.DeviceModel.ProLogI2, new DeviceLabelingInfo(new DataLogger6BD().LogM_PRO_I,
                device =>
                    {
                        // Only the major part of the revision is tested. For example, revisions
                        // 6.0 and 8.3 get the LogM_PRO_I_S name, while 5.1 and 10.0 fall through
                        // to the default LogM_PRO_I.
                        if (device.ModelInformation.Revision.Major == 4 ||
                            device.ModelInformation.Revision.Major == 6 ||
                            device.ModelInformation.Revision.Major == 8)

                            device.SetName(new DataLogger5C0().LogM_PRO_I_S);

                        else device.SetName(new DataLogger6BD().LogM_PRO_I);
                        // Returned on both branches, so this callback never reports false.
                        return true;
                    }));
            // The name comes from DataLogger17F, a different helper class from the DataLogger5C0
            // used for the ProLogI2 S variant above, although the member name is the same.
            labels.Add(VelleNix.Device.DeviceModel.ProLogI3, new DeviceLabelingInfo(new DataLogger17F().LogM_PRO_I_S,
                device => {
                    device.SetName(new DataLogger17F().LogM_PRO_I_S);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.ProLogI9, new DeviceLabelingInfo(new DataLogger288().LogM_PRO_V1,
                device => {
                    device.SetName(new DataLogger288().LogM_PRO_V1);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.ProLogI7, new DeviceLabelingInfo(new DataLogger088().LogM_PRO_R,
                device => {
                    device.SetName(new DataLogger088().LogM_PRO_R);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.ProLogI8, new DeviceLabelingInfo(new DataLogger0D5().LogM_PRO_V2,
                device => {
                    device.SetName(new DataLogger0D5().LogM_PRO_V2);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.Datum, new DeviceLabelingInfo(new DataLogger46F().LogM_DATUM,
                device => {
                    device.SetName(new DataLogger46F().LogM_DATUM);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.XTRH, new DeviceLabelingInfo(new DataLogger780().LogM_XTR,
                device => {
                    device.SetName(new DataLogger780().LogM_XTR);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.PDF, new DeviceLabelingInfo(new DataLogger80E().LogM_XTR_pdf,
                device => {
                    device.SetName(new DataLogger80E().LogM_XTR_pdf);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.PDFH, new DeviceLabelingInfo(new DataLogger77F().LogM_XTR_pdf_e,
                device => {
                    device.SetName(new DataLogger77F().LogM_XTR_pdf_e);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.Observer, new DeviceLabelingInfo(new DataLogger4BC().RTC,
                device => {
                    device.SetName(new DataLogger4BC().RTC);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.ObserverH, new DeviceLabelingInfo(new DataLogger652().RTCe,
                device => {
                    device.SetName(new DataLogger652().RTCe);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.LogLinear, new DeviceLabelingInfo(new DataLogger6B5().Logl,
                device => {
                    device.SetName(new DataLogger6B5().Logl);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.LogLinearH, new DeviceLabelingInfo(new DataLogger27E().Logle,
                device => {
                    device.SetName(new DataLogger27E().Logle);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.ProLogI1, new DeviceLabelingInfo(new DataLogger6AF().LogM_PRO_I_Lite,
                device => {
                    device.SetName(new DataLogger6AF().LogM_PRO_I_Lite);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.ProLogIRH, new DeviceLabelingInfo(new DataLogger0BC().LogM_PRO_PDF,
                device => {
                    device.SetName(new DataLogger0BC().LogM_PRO_PDF);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.ProLogI6, new DeviceLabelingInfo(new DataLogger706().LogM_PRO_T,
                device => {
                    device.SetName(new DataLogger706().LogM_PRO_T);
                    return true;
                }));
            // RadLog reads the same helper and member as Datum, so both models get the same label.
            labels.Add(VelleNix.Device.DeviceModel.RadLog, new DeviceLabelingInfo(new DataLogger46F().LogM_DATUM,
                device => {
                    device.SetName(new DataLogger46F().LogM_DATUM);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.DewLog, new DeviceLabelingInfo(new DataLogger21F().LogM_DEW,
                device => {
                    device.SetName(new DataLogger21F().LogM_DEW);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.VaporLog, new DeviceLabelingInfo(new DataLogger542().LogM_DEWH,
                device => {
                    device.SetName(new DataLogger542().LogM_DEWH);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.eBoyLog, new DeviceLabelingInfo(new DataLogger65D().eBoy,
                device => {
                    device.SetName(new DataLogger65D().eBoy);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.ProLog, new DeviceLabelingInfo(new DataLogger2C2().LogM_PRO,
                device => {
                    device.SetName(new DataLogger2C2().LogM_PRO);
                    return true;
                }));
            // RadLink reads LogM_Datum from DataLogger5CE, a separate helper from the
            // DataLogger46F used by Datum and RadLog.
            labels.Add(VelleNix.Device.DeviceModel.RadLink, new DeviceLabelingInfo(new DataLogger5CE().LogM_Datum,
                device => {
                    device.SetName(new DataLogger5CE().LogM_Datum);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.SleLog, new DeviceLabelingInfo(new DataLogger6B2().Sle,
                device => {
                    device.SetName(new DataLogger6B2().Sle);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.SLoar, new DeviceLabelingInfo(new DataLogger5C9().SLoar,
                device => {
                    device.SetName(new DataLogger5C9().SLoar);
                    return true;
                }));
            // SleLink reads Sle from DataLogger06A, while SleLog reads it from DataLogger6B2. The
            // two sources are separate, so a change to one label does not carry over to the other.
            labels.Add(VelleNix.Device.DeviceModel.SleLink, new DeviceLabelingInfo(new DataLogger06A().Sle,
                device => {
                    device.SetName(new DataLogger06A().Sle);
                    return true;
                }));
        }
    }
}
#endregion
