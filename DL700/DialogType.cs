/*
 * Names which dialog is meant: alarm rules or realtime start.
 */
namespace LORRIRIA
{
    public enum DialogType
    {
        AlarmRules,
        RealtimeStart
    }
}
