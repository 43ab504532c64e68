/*
 * Supplies the fixed parts of a tab-separated alarm log file: a csv extension, an "Alarm_" file
 * name prefix, a header built once from localized resources, and the layout of each log line.
 */
using LORRIRIA.Properties;
using LORRIRIA.PrivateLabel;
using System;

namespace LORRIRIA.Helper_Classes
{
    public class AlarmLogDataFormatter : ILogDataFormatter
    {
        private string _header;
        public AlarmLogDataFormatter()
        {
            // The header has four lines: a title line holding the software title, a warning line
            // wrapped in '#', a blank line, and tab-separated column names for date, user and
            // message.
            _header = string.Format(AlarmRuleRes.AlarmLogHeaderFormat, PrivateLabel.PrivateLabel.LabelingInformation.SoftwareTitle) + Environment.NewLine
                + "#" + AlarmRuleRes.AlarmLogViewWarning + "#" + Environment.NewLine
                + Environment.NewLine
                + string.Format("{0}\t{1}\t{2}\t", Resources.Date, SecurityRes.User, Resources.Message) + Environment.NewLine;
        }

        public string FileExtension
        {
            get { return "csv"; }
        }

        public string FileNamePrefix
        {
            get { return "Alarm_"; }
        }

        public string Header
        {
            get
            {
                return this._header;
            }
        }

        public string FormatLine(string timestamp, string username, string entry)
        {
            // Every '#' in the entry becomes '*', so logged lines never contain the character that
            // wraps the header's warning line.
            string fulmmedentry = entry.Replace("#", "*");
            return string.Format("{0}\t{1}\t{2}", timestamp, username, fulmmedentry);
        }
    }
}
