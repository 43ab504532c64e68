/*
 * Pairs a view state with the reading index whose alarms count for it; both are fixed at
 * construction.
 */
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Alarms
{
    public class ViewStateAlarmLocation
    {
        public ViewStateAlarmLocation(ViewStateBase viewState, int readingIndex)
        {
            ViewState = viewState;
            ReadingIndex = readingIndex;
        }

        public ViewStateBase ViewState { get; private set; }

        public int ReadingIndex { get; private set; }
    }
}
