/*
 * Pairs a report with the user's save choice and notifies bindings when either changes. The choice
 * defaults to wherever the report was last saved.
 */
using LORRIRIA.Reports;
using MTCommon;

namespace LORRIRIA
{
    public class SaveItem : NotifyPropertyChangedBase
    {
        private MTReport report;
        private SaveDecision decision = SaveDecision.SaveToDB;

        public SaveItem(MTReport reportItem)
        {
            this.Report = reportItem;
            // Only a previous save to file selects file. Database, none or any other value falls
            // back to saving to the database.
            switch (reportItem.LastSaveDestination)
            {
                case SaveDestination.File:
                    this.Decision = SaveDecision.SaveToFile;
                    break;
                case SaveDestination.Database:
                case SaveDestination.None:
                default:
                    this.Decision = SaveDecision.SaveToDB;
                    break;
            }
        }

        public MTReport Report
        {
            get { return report; }
            private set
            {
                report = value;
                OnPropertyChanged("Report");
            }
        }

        public SaveDecision Decision
        {
            get { return decision; }
            set
            {
                // The setter has no equality check, so every assignment raises a notification.
                decision = value;
                OnPropertyChanged("Decision");
            }
        }
    }
}
