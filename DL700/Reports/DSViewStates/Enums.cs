/*
 * Option enums for dataset view states. Values are implicit positions starting at 0, and members
 * with LocalizableDescription take their display text from a key in Resources.
 */
using MTCommon;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.DSViewStates
{
    public enum AveragingMode
    {
        /// <summary>
        /// AveragingMode carries no description attributes, so it has no localized text. LastValue
        /// is 0 and Interpolation is 1.
        /// </summary>
        LastValue, Interpolation
    }

    public enum PressureSource
    {
        [LocalizableDescription("Value", typeof(Resources))]
        Value,
        [LocalizableDescription("Channel", typeof(Resources))]
        Channel
    }

    public enum TemperatureSource
    {
        [LocalizableDescription("Device", typeof(Resources))]
        Device,
        [LocalizableDescription("Channels", typeof(Resources))]
        Channels
    }

    public enum ViewStateHeaderMode
    {
        [LocalizableDescription("SerialNumber", typeof(Resources))]
        SerialNumber,
        [LocalizableDescription("DeviceID", typeof(Resources))]
        DeviceID,
        [LocalizableDescription("DeviceName", typeof(Resources))]
        DeviceName
    }
}
