/*
 * Holds a logger's serial number and state, optionally with battery life percentage and RSSI.
 * Every value is set once by a constructor and is read-only afterwards.
 */
using PRIRONOR.Cloud.Common.DB;

namespace PRIRONOR.Cloud.Common.DB
{
    public class LoggerStateInfo
    {
        public string SerialNumber { get; private set; }

        public ModelDefs.LoggerStates State { get; private set; }

        public int BatteryLifePercentage { get; private set; }

        public byte RSSI { get; private set; }

        /// <summary>
        /// This constructor leaves BatteryLifePercentage and RSSI at 0.
        /// </summary>
        public LoggerStateInfo(string sernum, ModelDefs.LoggerStates state) {
            this.SerialNumber = sernum;
            this.State = state;
        }

        public LoggerStateInfo(string sernum, ModelDefs.LoggerStates state,
            int batteryLifePercentage, byte rssi)
            : this(sernum, state) {
            this.BatteryLifePercentage = batteryLifePercentage;
            this.RSSI = rssi;
        }
    }
}
