/*
 * Turns a device's per-channel alarm settings into alarm conditions, and tests a reading against
 * one of them. For each channel that has alarm settings, an enabled high alarm gives an Above
 * condition on the high setpoint and an enabled low alarm gives a Below condition on the low
 * setpoint. Both kinds carry the channel's position, the delay in whole seconds and either the
 * display or the sensor unit. HasReachedAlarmThreshold then compares a value against a condition's
 * Reading, counting equality as reached.
 */
using System.Collections.Generic;
using VelleNix;
using LORRIRIA.Alarming;
using VelleNix.Channels;

namespace LORRIRIA
{
    public static class RealTimeExtensions
    {
        public static IEnumerable<AlarmCondition> GetEnabledAlarmConditions(this VelleNix.Device device)
        {
            var alarms = new List<AlarmCondition>();
            // The loop index becomes ConditionIndex, so each condition refers to its channel by
            // position in device.Channels rather than by reference.
            for (var i = 0; i < device.Channels.Count; i++)
            {
                var chan = device.Channels[i];
                // Channels without AlarmSettings add nothing. A channel with both alarms enabled
                // adds two conditions, high first.
                if (chan.AlarmSettings != null)
                {
                    if (chan.AlarmSettings.Status.IsHighAlarmEnabled)
                    {
                        // The cast to int drops fractional seconds, so a 2.9 s delay gives Amount
                        // 2.
                        var alarmCondition = new AlarmCondition()
                        {
                            ConditionDevice = new ConditionDevice(device),
                            ConditionIndex = i,
                            Interval = AlarmRuleThresholdInterval.Seconds,
                            Amount = (int)chan.AlarmSettings.Delay.TotalSeconds,
                            Threshold = AlarmRuleThreshold.Above,
                            Unit = chan.AlarmSettingsConfigParameter.UsesDisplayUnit ? chan.DisplayUnit : chan.SensorUnit,
                            Reading = chan.AlarmSettings.AlarmSetpoint.High
                        };
                        alarms.Add(alarmCondition);
                    }

                    if (chan.AlarmSettings.Status.IsLowAlarmEnabled)
                    {
                        var alarmCondition = new AlarmCondition()
                        {
                            ConditionDevice = new ConditionDevice(device),
                            ConditionIndex = i,
                            Interval = AlarmRuleThresholdInterval.Seconds,
                            Amount = (int)chan.AlarmSettings.Delay.TotalSeconds,
                            Threshold = AlarmRuleThreshold.Below,
                            Unit = chan.AlarmSettingsConfigParameter.UsesDisplayUnit ? chan.DisplayUnit : chan.SensorUnit,
                            Reading = chan.AlarmSettings.AlarmSetpoint.Low
                        };
                        alarms.Add(alarmCondition);
                    }
                }
            }
            // The list is built in full before it is returned. It is empty when no channel has an
            // enabled alarm.
            return alarms;
        }

        /// <summary>
        /// With Reading 30, a value of exactly 30 reaches both an Above and a Below condition. Any
        /// Threshold other than Above or Below leaves the result false.
        /// </summary>
        public static bool HasReachedAlarmThreshold (this double value, AlarmCondition condition)
        {
            var reached = false;
            switch( condition.Threshold)
            {
                case AlarmRuleThreshold.Above:
                    reached = (value >= condition.Reading);
                    break;
                case AlarmRuleThreshold.Below:
                    reached = (value <= condition.Reading);
                    break;
            }
            return reached;
        }
    }
}
