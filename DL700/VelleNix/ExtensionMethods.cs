namespace VelleNix
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Security;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using VelleNix.Units;
    using LORRIRIA.Helper_Classes;
    using PRIRONOR.Cloud.Common;

    using Microsoft;

    /// <summary>
    /// Provides small extension functions for devices and cloud results.
    /// </summary>
    internal static class ExtensionMethods
    {
        /// <summary>
        /// Returns true if the device can be found within the association list.
        /// </summary>
        /// <param name="device">The serial number to search the claim list for.</param>
        /// <returns>True if the logged in account has claimed the device.</returns>
        internal static bool IsCloudEnabled(this Device device)
        {
            // The claim list is consulted only while logged in. The answer is whether this
            // device's serial number appears among the loggers claimed by the current account, so
            // the same device can change result across a login or logout.
            if (LORRIRIA.Cloud.CloudManager.Manager.IsLoggedIn)
                return LORRIRIA.Cloud.CloudManager.Manager.LoggersClaimedByMyAccount.Contains(device.SerialNumber);
            // Logged out always counts as not cloud-enabled, whatever was claimed earlier.
            return false;
        }

        /// <summary>
        /// Adds the CloudResult code to the string output
        /// </summary>
        /// <param name="str">Original string</param>
        /// <param name="err">CloudResult code</param>
        /// <returns>The string with the code appended.</returns>
        internal static string AddCloudResultCode(this string str, CloudResult err) => string.Format(str + " (Code: {0})", (int)err);

        /// <summary>
        /// Returns true if each channel's sensor unit type is in the supported unit type collection.
        /// Note that this does not check if particular units are being displayed but rather the
        /// fundamental sensor types underlying the computational sensors in the device.
        /// </summary>
        /// <param name="device">The device to examine.</param>
        /// <param name="supportedUnitTypes">The supported unit types (see Config.xml).</param>
        /// <returns>True if each sensor channel is supported.</returns>
        internal static bool IsCloudCompatible(this Device device, IEnumerable<UnitType> supportedUnitTypes) => device.Channels.All(channel => supportedUnitTypes.Contains(channel.SensorUnit.Type));
    }
}
