/*
 * Holds a single shared private-label profile, built once by the static constructor and reached
 * through Instance, which replaces the base profile's executable name and company code.
 */
namespace LORRIRIA.PrivateLabel
{
    using VelleNix;
    using Properties;

    public sealed class FisherPrivateLabelInfo : PrivateLabelInfo
    {
        /// <summary>
        /// Assigned once in the static constructor and never changed, so every caller of Instance
        /// shares the same object.
        /// </summary>
        private static FisherPrivateLabelInfo instance;

        static FisherPrivateLabelInfo()
        {
            FisherPrivateLabelInfo.instance = new FisherPrivateLabelInfo();
        }

        public static FisherPrivateLabelInfo Instance
        {
            get { return FisherPrivateLabelInfo.instance; }
        }

        public override string ExeName
        {
            get { return "Reseller DL700.exe"; }
        }

        public override string CompanyCode
        {
            get { return "FS"; }
        }
    }
}
