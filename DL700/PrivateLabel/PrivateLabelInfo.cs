using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using VelleNix;
using static VelleNix.Device;
using MTCommon.Extensions;
using LORRIRIA.Properties;
using System.Windows.Media;
using System.Collections;
using System.Linq;

namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// Provides access to common branding information.
    /// </summary>
    public abstract class PrivateLabelInfo
    {
        /// <summary>
        /// Filled once from deviceLabels, or from every DeviceModel value, and cached. Later
        /// changes to either source do not reach it.
        /// </summary>
        private ReadOnlyCollection<DeviceModel> supportedDevices;
        private Dictionary<DeviceModel, DeviceLabelingInfo> deviceLabels;
        private Dictionary<DeviceModel, string> deviceDefaultLabels;
        private Dictionary<string, string> interfaceLabels;
        private ImageSource logoSource;
        private ImageSource iconSource;
        private bool _hasCloudService;
        private string assemblyName = string.Empty;
        private string legalNotice = string.Empty;
        private string logoPath = "Resources/Branding/Label-GarnonorTitle.jpg";
        private string iconPath = "Resources/Branding/Label-GarnonorTitle.ico";
        private string splashResourcePath = "Resources/Branding/Label-GarnonorSplashB.png";
        private string helpFilePath = "help/dwyerhelp.chm";

        private string _vid = "1618";
        private string _pid = "A002";

        private string _cloudServiceUri = string.Empty;
        private string _cloudWebUrl = string.Empty;
        private string _cloudSignupUrl = string.Empty;
        private string _cloudForgotPasswordUrl = string.Empty;
        private string _cloudSummaryUrl = string.Empty;

        /// <summary>
        /// Creates a new instance of the <see cref="PrivateLabelInfo"/> class.
        /// </summary>
        protected PrivateLabelInfo()
        {
            // These run from the base constructor, so overrides of GetCloudSettings,
            // PopulateDeviceLabeling and PopulateInterfaceLabels execute before any derived
            // constructor body. They must not depend on state a derived constructor sets.
            this.CloudInfo = this.GetCloudSettings();
            this.InitializeDeviceLabeling();
            this.InitializeInterfaceLabels();
            // Must come after InitializeDeviceLabeling. The first read of SupportedDevices builds
            // and caches the list from deviceLabels and from SupportUnlabeledDevices as they stand
            // at this point.
            this.CanImportMtb = this.SupportedDevices.Contains(DeviceModel.OctProAnalog);
        }

        /// <summary>
        /// Gets or sets the name of the company.
        /// </summary>
        /// <value>
        /// The name of the company.
        /// </value>
        public string CompanyName { get; protected set; }

        /// <summary>
        /// Gets or sets the name of the executable.
        /// </summary>
        /// <value>
        /// The name of the executable.
        /// </value>
        public abstract string ExeName { get; }

        /// <summary>
        /// Gets or sets the address of the company.
        /// </summary>
        /// <value>
        /// The company's address.
        /// </value>
        public Address CompanyAddress { get; protected set; }

        /// <summary>
        /// Gets or sets the phone number.
        /// </summary>
        /// <value>
        /// The phone number.
        /// </value>
        public string Phone { get; protected set; }

        /// <summary>
        /// Gets or sets the toll free number.
        /// </summary>
        /// <value>
        /// The toll free number.
        /// </value>
        public string TollFreePhone { get; protected set; }

        /// <summary>
        /// Gets or sets the fax number.
        /// </summary>
        /// <value>
        /// The fax number.
        /// </value>
        public string Fax { get; protected set; }

        /// <summary>
        /// Gets or sets the email address.
        /// </summary>
        /// <value>
        /// The email address.
        /// </value>
        public string Email { get; protected set; }

        /// <summary>
        /// Gets or sets the company website URL.
        /// </summary>
        /// <value>
        /// The website URL.
        /// </value>
        public string WebsiteURL { get; protected set; }

        /// <summary>
        /// Gets a value indicating whether this instance has a phone number.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has a phone number; otherwise, <c>false</c>.
        /// </value>
        public bool HasPhone
        {
            // The Has* checks treat null, empty and whitespace-only values alike, as no value.
            get { return !String.IsNullOrWhiteSpace(this.Phone); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has a toll free phone number.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has a toll free phone number; otherwise, <c>false</c>.
        /// </value>
        public bool HasTollFreePhone
        {
            get { return !String.IsNullOrWhiteSpace(this.TollFreePhone); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has fax number.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has a fax number; otherwise, <c>false</c>.
        /// </value>
        public bool HasFax
        {
            get { return !String.IsNullOrWhiteSpace(this.Fax); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has email.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has a email address; otherwise, <c>false</c>.
        /// </value>
        public bool HasEmail
        {
            get { return !String.IsNullOrWhiteSpace(this.Email); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has a website URL.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has a website; otherwise, <c>false</c>.
        /// </value>
        public bool HasWebsiteURL
        {
            get { return !String.IsNullOrWhiteSpace(this.WebsiteURL); }
        }

        /// <summary>
        /// Gets the company code to use to send to cloud when registering application.
        /// </summary>
        /// <value>
        /// The company code.
        /// </value>
        public abstract string CompanyCode { get; }

        /// <summary>
        /// Gets or sets the VID of the company.        
        /// </summary>
        /// <value>
        /// The VID of the company.
        /// </value>
        public string VID
        {
            get { return _vid; }
            protected set { _vid = value; }
        }

        /// <summary>
        /// Gets or sets the PID of the company.         
        /// </summary>
        /// <value>
        /// The PID of the company.
        /// </value>
        public string PID
        {
            get { return _pid; }
            protected set { _pid = value; }
        }

        /// <summary>
        /// Gets or sets the cloud settings.        
        /// </summary>
        /// <value>
        /// The cloud settings.
        /// </value>
        public CloudPrivateLabelInfo CloudInfo { get; private set; }

        /// <summary>
        /// Gets or sets the software title.          
        /// </summary>
        /// <value>
        /// The software title.
        /// </value>
        public string SoftwareTitle { get; protected set; }

        /// <summary>
        /// Gets or sets the information directory relative path.          
        /// </summary>
        /// <value>
        /// The information directory path relative to the user's local app data folder.
        /// </value>
        public string DirectoryRelativePath { get; protected set; }

        /// <summary>
        /// Gets or sets the name of the help file.        
        /// </summary>
        /// <value>
        /// The name of the help file.
        /// </value>
        public string HelpFileName
        {
            get { return this.helpFilePath; }
            protected set { this.helpFilePath = value; }
        }

        /// <summary>
        /// Gets or sets the resource path for the splash screen to display.        
        /// </summary>
        /// <value>
        /// The relative path to the resource.
        /// </value>
        public string SplashScreenResourcePath
        {
            get { return this.splashResourcePath; }
            protected set { this.splashResourcePath = value; }
        }

        /// <summary>
        /// Gets or sets the path to the logo's source file.
        /// </summary>
        /// <value>
        /// The relative logo source path.
        /// </value>
        public string LogoSourcePath
        {
            get { return this.logoPath; }
            protected set { this.logoPath = value; }
        }

        /// <summary>
        /// Gets or sets the path to the icon's source file.
        /// </summary>
        /// <value>
        /// The relative icon source path.
        /// </value>
        public string IconSourcePath
        {
            get { return this.iconPath; }
            protected set { this.iconPath = value; }
        }

        /// <summary>
        /// Gets the legal notice.
        /// </summary>
        /// <value>
        /// The legal notice.
        /// </value>
        public string LegalNotice
        {
            get
            {
                // Only a non-empty result is cached; a null or empty notice is fetched again on
                // every read.
                if (String.IsNullOrEmpty(this.legalNotice))
                {
                    this.legalNotice = this.GetLegalNotice();
                }

                return this.legalNotice;
            }
        }

        /// <summary>
        /// Gets the name of the default assembly.        
        /// </summary>
        /// <value>
        /// The default assembly's name.
        /// </value>
        public string DefaultAssembly
        {
            get
            {
                if (String.IsNullOrWhiteSpace(this.assemblyName))
                {
                    // Names the assembly that declares this base class, even when the instance is
                    // a derived label.
                    this.assemblyName = typeof(PrivateLabelInfo).Assembly.GetName().Name;
                }

                return this.assemblyName;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this brand can import mtb files.         
        /// </summary>
        /// <value>
        /// <c>true</c> if this brand can import mtb files; otherwise, <c>false</c>.
        /// </value>
        public bool CanImportMtb { get; protected set; }

        /// <summary>
        /// Gets the list of supported models.        
        /// </summary>
        /// <value>
        /// The list of supported models.
        /// </value>
        internal ReadOnlyCollection<DeviceModel> SupportedDevices
        {
            get
            {
                // Built once on first access; from then on the same read-only collection is
                // returned.
                if (this.supportedDevices == null)
                {
                    this.InitializeSupportedDevices();
                }

                return this.supportedDevices;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this brand supports devices not being labeled by this instance.
        /// </summary>
        /// <value>
        /// <c>true</c> if unlabeled devices are supported; otherwise, <c>false</c>.
        /// </value>
        public bool SupportUnlabeledDevices { get; protected set; }

        /// <summary>
        /// Gets the logo source for the company.        
        /// </summary>
        /// <value>
        /// The logo source.
        /// </value>
        public ImageSource LogoSource
        {
            get
            {
                // A null result is not cached, so the image is requested again on every read. Once
                // an image is cached, changing LogoSourcePath no longer alters it.
                if (this.logoSource == null)
                {
                    this.logoSource = this.GetLogoSource();
                }

                return this.logoSource;
            }
        }

        /// <summary>
        /// Gets the icon source for the company.        
        /// </summary>
        /// <value>
        /// The icon source.
        /// </value>
        public ImageSource IconSource
        {
            get
            {
                if (this.iconSource == null)
                {
                    this.iconSource = this.GetIconSource();
                }

                return this.iconSource;
            }
        }

        /// <summary>
        /// Gets the cloud license settings for the company.
        /// </summary>
        /// <returns>
        /// The <see cref="CloudPrivateLabelInfo"/> representing the cloud settings.
        /// </returns>
        protected virtual CloudPrivateLabelInfo GetCloudSettings()
        {
            return new CloudPrivateLabelInfo();
        }

        /// <summary>
        /// Gets a <see cref="ImageSource"/> from an explicit file path.     
        /// </summary>
        /// <param name="path">Explicit file path.</param>
        /// <returns>A <see cref="ImageSource"/> object from the resource.</returns>
        protected ImageSource GetImageSource(string path)
        {                      
            ImageSourceConverter converter = new ImageSourceConverter();
            // The path is taken one level up: "Resources/Branding/Label-GarnonorTitle.jpg" becomes
            // "..\Resources/Branding/Label-GarnonorTitle.jpg". Any converter result that is not an
            // ImageSource comes back as null.
            return converter.ConvertFromString(string.Format(@"..\{0}", path)) as ImageSource;
        }

        /// <summary>
        /// Gets a <see cref="ImageSource"/> of the brand logo from the default location.        
        /// </summary>
        /// <returns>The logo source.</returns>
        protected ImageSource GetLogoSource()
        {
            return this.GetImageSource(this.logoPath);
        }

        /// <summary>
        /// Gets a <see cref="ImageSource"/> of the brand icon from the default location.          
        /// </summary>
        /// <returns>The icon source.</returns>
        protected ImageSource GetIconSource()
        {
            return this.GetImageSource(this.iconPath);
        }

        /// <summary>
        /// Gets the label given and interface hardware name.
        /// </summary>
        /// <param name="interfaceHardwareName">The name of the hardware interface.</param>
        /// <returns>The interface's label.</returns>
        public string GetInterfaceLabel(string interfaceHardwareName)
        {
            string label;

            // A null name throws ArgumentNullException from the dictionary. An absent or empty
            // label falls back to the hardware name itself.
            if (this.interfaceLabels.TryGetValue(interfaceHardwareName, out label)
                && !String.IsNullOrEmpty(label))
            {
                return label;
            }

            return interfaceHardwareName;
        }

        private void InitializeInterfaceLabels()
        {
            this.interfaceLabels = new Dictionary<string, string>();

            // Overrides receive the live Dictionary<string, string> as a non-generic IDictionary.
            // Adding a duplicate key or a non-string key or value throws.
            this.PopulateInterfaceLabels(this.interfaceLabels);
        }

        /// <summary>
        /// Populates the labels for interfaces.
        /// </summary>
        /// <param name="labels">The dictionary to hold label information.</param>
        protected virtual void PopulateInterfaceLabels(IDictionary labels)
        {
        }

        /// <summary>
        /// Applies the device labeling.
        /// </summary>
        /// <param name="device">The device to label.</param>
        /// <returns><c>true</c> if this device is supported by this labeling; otherwise, <c>false</c>.</returns>
        public bool ApplyDeviceLabeling(Device device)
        {
            DeviceLabelingInfo labelingInfo;

            // A key mapped to null counts as unlabeled. Models with no entry are accepted or
            // rejected only by SupportUnlabeledDevices.
            if (this.deviceLabels.TryGetValue(device.ModelInformation.Model, out labelingInfo)
                && labelingInfo != null)
            {
                return labelingInfo.Label(device);
            }

            return this.SupportUnlabeledDevices;
        }

        /// <summary>
        /// Gets a dictionary of supported devices based on the given brand legal contract.    
        /// </summary>
        /// <returns>A dictionary of supported devices.</returns>
        public Dictionary<DeviceModel, string> GetSupportedDevicesList()
        {
            // Built once and cached; every call after that returns a fresh copy, so callers cannot
            // alter the cache.
            if (this.deviceDefaultLabels == null)
            {
                Dictionary<DeviceModel, string> deviceLabelNames = new Dictionary<DeviceModel, string>();
                string deviceName = string.Empty;

                foreach (var deviceModel in this.SupportedDevices)
                {
                    switch (deviceModel)
                    {
                        // These two models never appear in the returned list, even when supported.
                        case DeviceModel.VelleNix4Base:
                        case DeviceModel.Ethernet:
                            // Skip Group Driver and Ethernet Driver
                            break;
                        default:
                            // Get dlf name
                            deviceName = this.GetDefaultDeviceName(deviceModel);
                            // Models whose name comes back empty are left out. A model listed more
                            // than once keeps the first name found.
                            if (!string.IsNullOrEmpty(deviceName) && !deviceLabelNames.ContainsKey(deviceModel))
                            {
                                deviceLabelNames.Add(deviceModel, deviceName);
                            }
                            
                            break;
                    }
                }

                // Entries are reordered by display name before being stored. Two models sharing a
                // name, such as RadLog and Datum under LogMaster, both stay because their keys
                // differ.
                this.deviceDefaultLabels =
                    deviceLabelNames.OrderBy(a => a.Value).ToDictionary(a => a.Key, a => a.Value);
            }

            return new Dictionary<DeviceModel, string>(this.deviceDefaultLabels);
        }

        private void InitializeSupportedDevices()
        {
            List<DeviceModel> devices = new List<DeviceModel>();

            this.PopulateSupportedDevices(devices);

            this.supportedDevices = new ReadOnlyCollection<DeviceModel>(devices);
        }

        private void PopulateSupportedDevices(IList devices)
        {
            // With unlabeled devices allowed, every enum value is supported. Otherwise only the
            // models given a label entry are.
            if (this.SupportUnlabeledDevices)
            {
                // Add all device models to brand
                foreach (DeviceModel deviceModel in Enum.GetValues(typeof(DeviceModel)).Cast<DeviceModel>())
                {
                    // Add device to brand
                    devices.Add(deviceModel);
                }
            }
            else
            {
                // Add specific devices
                foreach (var deviceModel in this.deviceLabels.Keys)
                {
                    // Add device to brand
                    devices.Add(deviceModel);
                }
            }
        }

        private void InitializeDeviceLabeling()
        {
            this.deviceLabels = new Dictionary<DeviceModel, DeviceLabelingInfo>();

            // Must run before SupportedDevices is first read, because that list is built from
            // these keys.
            this.PopulateDeviceLabeling(this.deviceLabels);
        }

        /// <summary>
        /// Populates the device labeling information.
        /// </summary>
        /// <param name="labels">The dictionary to hold label information.</param>
        protected virtual void PopulateDeviceLabeling(IDictionary labels)
        {
        }

        /// <summary>
        /// Gets the default name for a supported device given its model.
        /// </summary>
        /// <param name="model">The device model.</param>
        /// <returns>The default name to display.</returns>
        internal string GetDefaultDeviceName(DeviceModel model)
        {
            // Unsupported models yield an empty string, and GetSupportedDevicesList relies on that
            // to drop them.
            if (this.SupportedDevices.Contains(model) == false)
            {
                return string.Empty;
            }

            DeviceLabelingInfo info;
            this.deviceLabels.TryGetValue(model, out info);

            if (info != null)
            {
                return info.DefaultName;
            }

            // Falls back to the enum's description when the model has no labeling entry, or when
            // its entry is null.
            return model.GetDescription();
        }

        /// <summary>
        /// Gets the legal notice.
        /// </summary>
        /// <returns>The legal notice.</returns>
        protected virtual string GetLegalNotice()
        {
            return Resources.LegalNoticeGeneric;
        }

        /// <summary>
        /// Combines the specified parts of a url.
        /// </summary>
        /// <param name="baseUrl">The base url.</param>
        /// <param name="relativePath">The relative path.</param>
        /// <returns>Combined url parts.</returns>
        protected string Combine(string baseUrl, string relativePath)
        {
            string url = baseUrl.Trim('/', '\\');
            string extra = relativePath.Trim('/', '\\');

            return string.Format(@"{0}/{1}", url, extra);
        }
    }
}
