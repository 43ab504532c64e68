using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Alarms
{
    public class ViewStateAlarmLocation
    {
        public ViewStateBase ViewState { get; private set; }

        public int ReadingIndex { get; private set; }
    }
}
