using System;
using System.Collections.Generic;
using System.Printing;
using System.Windows;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// The print settings kept in the preferences: print options per report type and whether graphs print their legend.
    /// </summary>
    [Serializable]
    public class ReportPrintOptions
    {
        private readonly Dictionary<ReportType, PrintOptions> _settings = new Dictionary<ReportType, PrintOptions>();

        public bool ShowLegend { get; set; }

        /// <summary>The options for a report type; letter paper, portrait, one inch margins until set.</summary>
        public PrintOptions GetSettings(ReportType type)
        {
            PrintOptions options;
            if (!_settings.TryGetValue(type, out options))
            {
                // At 96 units per inch, 816×1056 is 8.5×11 inches and Thickness(96) gives a
                // one-inch margin on every side.
                options = new PrintOptions
                {
                    PrintTicket = new PrintTicket { PageMediaSize = new PageMediaSize(PageMediaSizeName.NorthAmericaLetter, 816, 1056), PageOrientation = PageOrientation.Portrait },
                    Margin = new Thickness(96)
                };
                _settings[type] = options;
            }
            return options;
        }

        public void UpdateSettings(ReportType type, PrintOptions options)
        {
            // Replaces any existing options for the type.
            _settings[type] = options;
        }
    }
}
