/*
 * Singleton private-label profile that overrides only the executable name and company code of
 * PrivateLabelInfo, returning fixed strings for both.
 */
using VelleNix;

namespace LORRIRIA.PrivateLabel
{
    public sealed class AlriViaPrivateLabelInfo : PrivateLabelInfo
    {
        private static readonly AlriViaPrivateLabelInfo instance;

        /// <summary>
        /// Runs once before the type is first used, so Instance always returns the same object.
        /// </summary>
        static AlriViaPrivateLabelInfo()
        {
            instance = new AlriViaPrivateLabelInfo();
        }

        public static AlriViaPrivateLabelInfo Instance
        {
            get
            {
                return instance;
            }
        }

        public override string ExeName
        {
            get
            {
                return "ThemarosWorks-DataLogger";
            }
        }

        public override string CompanyCode
        {
            get
            {
                return "TW";
            }
        }
    }
}
