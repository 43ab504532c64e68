/*
 * Singleton private-label profile giving its own executable name and company code and mapping two
 * device models to one display name. The shared instance is built by the static constructor before
 * Instance is first read.
 */
using System.Collections;
using System.Collections.Generic;
using VelleNix;

namespace LORRIRIA.PrivateLabel
{
    public sealed class DrariviaPrivateLabelInfo : PrivateLabelInfo
    {
        // Fields
        private static readonly DrariviaPrivateLabelInfo instance;

        // Methods
        static DrariviaPrivateLabelInfo()
        {
            instance = new DrariviaPrivateLabelInfo();
        }

		/// <summary>
		/// ADL210P and H8 both get the label and name "DLX Data Logger"; IDictionary.Add rejects a
		/// key already present, so each model can be added only once here.
		/// </summary>
		protected override void PopulateDeviceLabeling(IDictionary labels)
        {
            labels.Add(VelleNix.Device.DeviceModel.ADL210P, new DeviceLabelingInfo("DLX Data Logger", device => 
				{
					device.SetName("DLX Data Logger");
					return true;
				}));
            labels.Add(VelleNix.Device.DeviceModel.H8, new DeviceLabelingInfo("DLX Data Logger", device =>
			    {
				    device.SetName("DLX Data Logger");
				    return true;
			    }));
        }

        // Properties
        public static DrariviaPrivateLabelInfo Instance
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
				return "Drarivia-DataLogger";
            }
        }

        public override string CompanyCode
        {
            get
            {
				return "TC";
            }
        }
    }

}
