/*
 * Holds the report passed to its constructor and exposes Undo and Redo command properties that
 * only this class can set.
 */
using System.Windows.Input;
using MTCommon;

namespace LORRIRIA.Undo
{
    public class UndoReportViewModel : NotifyPropertyChangedBase
    {
        LORRIRIA.Reports.MTReport _report;

        public UndoReportViewModel(Reports.MTReport report)
        {
            _report = report;
        }

        public ICommand Undo { get; private set; }

        public ICommand Redo { get; private set; }
    }
}
