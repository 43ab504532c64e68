using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LORRIRIA.FileFormat;
using LORRIRIA.Reports;

namespace VelleNix
{
	/// <summary>Which rows of a file a batch export writes.</summary>
	public enum RangeType
	{
		/// <summary>The rows from <see cref="Services.ExcelExportOptions.MinIndex"/> to <see cref="Services.ExcelExportOptions.MaxIndex"/>.</summary>
		Index
	}

	/// <summary>The layouts a batch export writes a file in; the name is the file's extension.</summary>
	public enum ExportFormat
	{
		/// <summary>Date and time, then a column per channel.</summary>
		VelleNixCSV,
		/// <summary>As <see cref="VelleNixCSV"/>, with a header row of channel names.</summary>
		ColumnFormattedCSV,
		ExcelOpenXml,
		Excel
	}

	/// <summary>A saved report (.mtff) or a CSV file a batch export wrote, opened for export: its logger and its readings.</summary>
	public sealed class LogFile : IDisposable
	{
		public LogFile(string path, bool editable)
		{
			Path = path;
			// GetExtension keeps the leading dot, so the test is on the ending; ".CSV" matches as
			// well.
			if (System.IO.Path.GetExtension(path).EndsWith("csv", StringComparison.OrdinalIgnoreCase))
			{
				DownloadInformation = new DownloadInformation(System.IO.Path.GetFileNameWithoutExtension(path));
				// Only lines whose first field parses as an invariant "s" time are counted, so the
				// serial-number line and the channel-name header written by ExportToFile are
				// skipped.
				DataCount = File.ReadLines(path).LongCount(l => DateTime.TryParseExact(l.Split(',')[0], "s", CultureInfo.InvariantCulture, DateTimeStyles.None, out _));
				return;
			}
			// Any other extension is loaded as a report; the cast throws when the loader returns
			// something that is not an MTFFReport.
			Report = ((MTFFReport)VelleNixFileFormat.Load(path)).Report;
			Dataset dataset = Report.Children.Datasets.FirstOrDefault();
			// A report with no dataset falls back to the file name, the same as a CSV file does.
			DownloadInformation = new DownloadInformation(dataset == null ? System.IO.Path.GetFileNameWithoutExtension(path) : dataset.Device.SerialNumber);
			// This equals the row count ExportToFile writes with no range, since both take the
			// distinct times of all children.
			DataCount = Report.Children.SelectMany(v => v.Time).Distinct().LongCount();
		}

		public string Path { get; }

		/// <summary>The report of a .mtff file (null for a CSV file).</summary>
		public MTReport Report { get; }

		public DownloadInformation DownloadInformation { get; }

		/// <summary>The number of rows: the distinct times of the readings of all loggers.</summary>
		public long DataCount { get; }

		public void Dispose()
		{
			// Report is null for a CSV file, so only a loaded report is disposed.
			Report?.Dispose();
		}
	}

	/// <summary>Where a file's readings come from.</summary>
	public sealed class DownloadInformation
	{
		public DownloadInformation(string serialNumber)
		{
			SerialNumber = serialNumber;
		}

		public string SerialNumber { get; }
	}

	/// <summary>The export service: checks a file a batch export wrote (it opens as a <see cref="LogFile"/>) and gives its path.</summary>
	public sealed class ServiceBase
	{
		private static readonly ServiceBase instance = new ServiceBase();

		public static ServiceBase GetInstance() => instance;

		public string Convert(string exportedFile)
		{
			if (!File.Exists(exportedFile))
				throw new FileNotFoundException(exportedFile);
			return exportedFile;
		}
	}

	/// <summary>The reading an export is writing (none between files).</summary>
	public static class Telegraphs
	{
		public static object Reading { get; internal set; }
	}
}

namespace VelleNix.Services
{
	/// <summary>The kind of export a user asked for.</summary>
	public enum ExportFormat
	{
		CSV
	}

	/// <summary>The parts of an export besides the readings.</summary>
	public enum ExcelDetailType
	{
		/// <summary>The program's own header (the logger and the file).</summary>
		VelleNix
	}

	public sealed class ExcelDetail
	{
		public ExcelDetail(ExcelDetailType detailType)
		{
			DetailType = detailType;
		}

		public ExcelDetailType DetailType { get; }
	}

	public sealed class ExcelExportProperties
	{
		public ExportFormat ExportFormat { get; set; }

		public VelleNix.ExportFormat CurrentExportFormat { get; set; }
	}

	/// <summary>How a <see cref="LogFile"/> is exported: the layout, the header details, and the rows (all, or an index range).</summary>
	public sealed class ExcelExportOptions
	{
		private readonly LogFile log;
		private readonly List<ExcelDetail> details = new List<ExcelDetail> { new ExcelDetail(ExcelDetailType.VelleNix) };

		private ExcelExportOptions(LogFile log)
		{
			this.log = log;
			// -1 means no bound: ExportToFile then starts at row 0 or ends at the last row.
			MinIndex = MaxIndex = -1;
		}

		public static ExcelExportOptions CreateDefaultOptions(LogFile log) => new ExcelExportOptions(log);

		public IEnumerable<ExcelDetail> Details => details;

		public void RemoveDetail(ExcelDetail detail) => details.Remove(detail);

		public ExcelExportProperties Properties { get; } = new ExcelExportProperties { CurrentExportFormat = VelleNix.ExportFormat.VelleNixCSV };

		/// <summary>The rows chosen by the user ("first-last"); empty for all.</summary>
		public string SelectedRange { get; set; } = string.Empty;

		public long MinIndex { get; set; }

		public long MaxIndex { get; set; }

		public bool IsRange { get; set; }

		public RangeType RangeType { get; set; }

		/// <summary>Writes the readings (the index range when <see cref="IsRange"/> and a range is set) to a CSV file: a row
		/// per distinct time of all loggers, each logger's value under its own time (empty where it has none).</summary>
		public void ExportToFile(string path)
		{
			// Needs a LogFile opened from a report, because Report is null for a CSV file. Loggers
			// with no readings are left out and get no column.
			var views = log.Report.Children.Where(v => v.Time.Count > 0).ToList();
			var times = views.SelectMany(v => v.Time).Distinct().OrderBy(t => t).ToList();
			// For each logger, this maps a time to the index of its first reading at that time, so
			// a repeated time keeps its first value. E.g. times [10:00, 10:00, 10:01] give
			// {10:00→0, 10:01→2}.
			var rowOfTime = views.Select(v => v.Time.Select((t, i) => new { t, i }).GroupBy(a => a.t).ToDictionary(g => g.Key, g => g.First().i)).ToList();
			long count = times.Count;
			// MinIndex is not clamped, so a start past the last row writes no data rows.
			long first = IsRange && MinIndex >= 0 ? MinIndex : 0;
			// MaxIndex is clamped to the last row. E.g. 100 times with range 10–500 writes rows 10
			// to 99. With no times, last is -1 and no rows are written.
			long last = IsRange && MaxIndex >= 0 ? Math.Min(MaxIndex, count - 1) : count - 1;
			using (var writer = new StreamWriter(path))
			{
				// Details starts with the VelleNix entry, so the serial-number line is written
				// unless RemoveDetail has emptied the list.
				if (details.Any())
					writer.WriteLine(log.DownloadInformation.SerialNumber);
				// The header columns follow the order of views, which is the order the values are
				// written below.
				if (Properties.CurrentExportFormat == VelleNix.ExportFormat.ColumnFormattedCSV)
					writer.WriteLine(string.Join(",", new[] { "Time" }.Concat(views.Select(v => v.ChannelHeaderText))));
				for (long row = first; row <= last; row++)
				{
					// first ≤ row ≤ last < times.Count here, so the int cast fits.
					DateTime time = times[(int)row];
					// The "s" time is what LogFile parses back. Invariant culture keeps commas out
					// of numbers. A logger with no reading at this time, or with fewer values than
					// times, gets an empty cell.
					writer.WriteLine(string.Join(",", new[] { time.ToString("s", CultureInfo.InvariantCulture) }.Concat(
						views.Select((v, n) => rowOfTime[n].TryGetValue(time, out int i) && i < v.Values.Count ? v.Values[i].Value.ToString(CultureInfo.InvariantCulture) : string.Empty))));
				}
			}
		}
	}
}
