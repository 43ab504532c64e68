using System;

namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// The cloud service of a brand: whether it has one, its addresses and the ribbon icons of the cloud commands.
    /// </summary>
    public sealed class CloudPrivateLabelInfo
    {
        /// <summary>A brand without cloud service.</summary>
        public CloudPrivateLabelInfo()
        {
        }

        public CloudPrivateLabelInfo(bool hasCloudService, string cloudUrl, string dataCloudUrl, string fileCloudUrl, string webUrl,
            string webDefUrl, string webOverviewUrl, string webManageUrl, string webAccountInfoUrl, string webCloudDeviceUrl,
            string webActivityLogUrl, string webCloudDashboardUrl, string webCloudUserUrl, string webManageAccountUrl,
            string webAccountDetailsUrl, string webFilesUrl, string auToken, string hubState, Type accountDetailsView, Type loginDetailsView)
        {
            this.HasCloudService = hasCloudService;
            this.CloudUrl = cloudUrl;
            this.DataCloudUrl = dataCloudUrl;
            this.FileCloudUrl = fileCloudUrl;
            this.AccountDetailsView = accountDetailsView;
            this.LoginDetailsView = loginDetailsView;
            this.SignupUrl = webDefUrl;
            this.ForgotPasswordUrl = webManageUrl;
            this.SummaryUrl = webOverviewUrl;
            this.LearnMoreUrl = webUrl;
            this.AccountUrl = webAccountDetailsUrl ?? webAccountInfoUrl;
            const string icons = "/Resources/Cloud/";
            this.AddDeviceIconPathSmall = icons + "CloudAdd16.png";
            this.AddDeviceIconPathLarge = icons + "CloudAdd32.png";
            this.RemoveDeviceIconPathSmall = icons + "CloudRemove16.png";
            this.RemoveDeviceIconPathLarge = icons + "CloudRemove32.png";
            this.ViewCloudIconPathSmall = icons + "CloudView16.png";
            this.ViewCloudIconPathLarge = icons + "CloudView32.png";
            this.CloudDownloadIconPathSmall = icons + "CloudDownload16.png";
            this.CloudDownloadIconPathLarge = icons + "CloudDownload32.png";
        }

        public bool HasCloudService { get; }

        /// <summary>The cloud server's address (scheme and host) that the program's cloud account talks to.</summary>
        public string CloudUrl { get; }

        public string DataCloudUrl { get; }

        public string FileCloudUrl { get; }

        /// <summary>The view the options' Cloud tab shows while logged in.</summary>
        public Type AccountDetailsView { get; }

        /// <summary>The view the options' Cloud tab shows to log in.</summary>
        public Type LoginDetailsView { get; }

        public string SignupUrl { get; }

        public string ForgotPasswordUrl { get; }

        public string SummaryUrl { get; }

        public string LearnMoreUrl { get; }

        public string AccountUrl { get; }

        public string AddDeviceIconPathSmall { get; }

        public string AddDeviceIconPathLarge { get; }

        public string RemoveDeviceIconPathSmall { get; }

        public string RemoveDeviceIconPathLarge { get; }

        public string ViewCloudIconPathSmall { get; }

        public string ViewCloudIconPathLarge { get; }

        public string CloudDownloadIconPathSmall { get; }

        public string CloudDownloadIconPathLarge { get; }
    }

    /// <summary>The postal address of a brand's company.</summary>
    public sealed class Address
    {
    }
}
