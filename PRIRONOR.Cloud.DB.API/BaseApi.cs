/*
 * Gives derived API classes a client version, a server connection, and helpers that forward logger
 * series calls to that server. Starting a series, ending it and adding readings all run under one
 * shared lock, so on one instance these calls never interleave. Starting a series chains three
 * server calls. _server must be assigned before any helper runs.
 */
using System;
using PRIRONOR.Cloud.Common;

namespace PRIRONOR.Cloud.DB.API
{
    public abstract class BaseApi
    {
        protected System.Version _clientVersion { get; private set; }
        protected ServerInterface _server;
        private readonly object _seriesLock;

        public BaseApi(System.Version clientVersion)
        {
            _seriesLock = new object();
            _clientVersion = clientVersion;
        }

        #region Common Logger Series Handling
        /// <summary>
        /// Closes the series, uploads the model info and config, then reopens it. Each step runs
        /// only if the previous one succeeded, and the first failing result is returned unchanged,
        /// so a failed update leaves the series closed.
        /// </summary>
        protected PRIRONOR.Cloud.Common.CloudResult _startLoggerSeries(string relaySerialnum, string serialnum, byte[] modelinfo, byte[] config)
        {
            lock (_seriesLock)
            {
                var res = this._server.Logger_SetSeriesState(relaySerialnum, serialnum, false);
                if (res.IsSuccess())
                {
                    res = this._server.Logger_UpdateInfo(relaySerialnum, serialnum, modelinfo, config);
                    if (res.IsSuccess())
                    {
                        res = this._server.Logger_SetSeriesState(relaySerialnum, serialnum, true);
                    }
                }

                return res;
            }
        }

        protected PRIRONOR.Cloud.Common.CloudResult _endLoggerSeries(string relayserialnum, string lgrSerialNumber)
        {
            lock (_seriesLock)
            {
                return this._server.Logger_SetSeriesState(relayserialnum, lgrSerialNumber, false);
            }
        }

        protected PRIRONOR.Cloud.Common.CloudResult _addLoggerReadings(string relaySerialNumber, string serialNumber, VelleNix.Device.ReadingValue[] readings)
        {
            lock (_seriesLock)
            {
                return this._server.Logger_AddReadings(relaySerialNumber, serialNumber, readings);
            }
        }

        /// <summary>
        /// This helper takes no lock, so it can run while a series call holds _seriesLock.
        /// </summary>
        protected PRIRONOR.Cloud.Common.CloudResult _setLoggerState(VelleNix.Device device, PRIRONOR.Cloud.Common.DB.ModelDefs.LoggerStates state)
        {

            return this._server.Logger_SetLoggerState(device.SerialNumber, state);
        }
        #endregion
    }
}
