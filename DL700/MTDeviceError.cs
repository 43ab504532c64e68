/*
 * Wraps an error raised while working with a device, keeping the result of the device's Clone at
 * construction so the user report can append that object's model information and configuration.
 */
using System;
using VelleNix;
using VelleNix.Communications;
using System.Threading;
using MTCommon.Extensions;
using ObdaLio.Helpers;
using LORRIRIA.Helper_Classes;
using LORRIRIA.PrivateLabel;

namespace LORRIRIA
{
    public class MTDeviceError : MTError
    {
        Device cad;

        /// <summary>
        /// The device's serial number is passed to the base as the Description; no exception or
        /// help topic is set there.
        /// </summary>
        public MTDeviceError(Device device, string message)
            : base(message, null, null, device.SerialNumber)
        {
            this.DeviceClone = device.Clone();
        }

        public Device DeviceClone
        {
            get
            {
                return this.cad;
            }
            private set
            {
                cad = value;
            }
        }

        public override string HelpTopic
        {
            get
            {
                // The configuration-update timeout is tested first, so it wins if an exception
                // matches both tests; with no exception the getter returns null.
                if( this.Exception is ConfigurationUpdateTimeoutException )
                {
                    return "Errors#ConfigTimeout";
                }
                else if( this.Exception is System.TimeoutException )
                {
                    return "Errors#Timeout";
                }

                return null;
            }
            // Assignments are ignored, including the one made by the base constructor, so the
            // topic always comes from the getter.
            protected set
            {
            }
        }

        protected override string GetCustomisedString()
        {
            return this.DeviceClone.ModelInfo.ToDebugString16W() + "\r\nConfig:\r\n" + this.DeviceClone.Configuration.ToDebugString16W();
        }
    }
}
