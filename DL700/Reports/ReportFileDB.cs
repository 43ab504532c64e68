/*
 * Holds a change-notifying, serializable summary of one report's metadata and links back to the
 * collection that owns it. Construct builds it from a stored Report record, Update refreshes it
 * from an open MTReport, and Serialize and Deserialize turn it into bytes and back. Most setters
 * return early when the value is unchanged, so notifications fire only on real changes.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using LORRIRIA.Database;
using MTCommon;
using LORRIRIA.Helper_Classes;
using MTCommon.Extensions;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using Signature = LORRIRIA.Security.Signature;

namespace LORRIRIA.Reports
{
	#region ReportFileDB

	/// <summary>
	/// This is a class use to describe what is in a .MT file
	/// 
	/// </summary>
	[Serializable]
	public class ReportFileDB : NotifyPropertyChangedBase
	{
		/// <summary>
		/// The parent collection is kept so GetReport can ask it for the full report matching this
		/// entry.
		/// </summary>
		public ReportFileDB(MTReportCollection parent)
		{
			_parent = parent;
		}
		#region Field Properties

		private string _Comment;
		private DateTime _Created;
		private DateTime _Modified;

		private string _CreateUser;
		private string _ModifiedUser;

		private int eco;
		private string _Title;

		private int _SeriesCount;

		private Signature _SignedUser;

		public string Comment
		{
			get { return _Comment; }
			set
			{
				if (value == _Comment) return;
				_Comment = value;
				OnPropertyChanged("Comment");
			}
		}

		public DateTime Created
		{
			get { return _Created; }
			set
			{
				if (value == _Created) return;
				_Created = value;
				OnPropertyChanged("Created");
			}
		}

		public DateTime Modified
		{
			get { return _Modified; }
			set
			{
				if (value == _Modified) return;
				_Modified = value;
				OnPropertyChanged("Modified");
			}
		}

		public string CreateUser
		{
			get { return _CreateUser; }
			set
			{
				if (value == _CreateUser) return;
				_CreateUser = value;
				OnPropertyChanged("CreateUser");
			}
		}

		public string ModifiedUser
		{
			get { return _ModifiedUser; }
			set
			{
				if (value == _ModifiedUser) return;
				_ModifiedUser = value;
				OnPropertyChanged("ModifiedUser");
			}
		}

		/// <summary>
		/// Unlike the other properties, this setter neither compares values nor raises a change
		/// notification, so bound views are not told when the key changes.
		/// </summary>
		public int ReportID
		{
			get { return eco; }
			set { eco = value; }
		}

		public string Title
		{
			get { return _Title; }
			set
			{
				if (value == _Title) return; 
				_Title = value;
				OnPropertyChanged("Title");
			}
		}

		public int SeriesCount
		{
			get { return _SeriesCount; }
			set
			{
				if (value == _SeriesCount) return;
				_SeriesCount = value;
				OnPropertyChanged("SeriesCount");
			}
		}

		public Signature SignedUser
		{
			get { return _SignedUser; }
			set
			{
				// Compares by reference, so a different Signature instance raises a notification
				// even if its contents match.
				if (ReferenceEquals(value, _SignedUser)) return;
				_SignedUser = value;
				OnPropertyChanged("SignedUser");
			}
		}

		private MTReportCollection _parent;
		public MTReport GetReport()
		{
			return _parent.GetReport(this);
		}

		private ReportType _type;
		public ReportType Type
		{
			get { return _type; }
			set
			{
				if (value == _type) return;
				_type = value;
				OnPropertyChanged("Type");
			}
		}
		#endregion

		#region Private/Public Methods
		// Constructors
		public static ReportFileDB Construct(Report report, MTReportCollection parent, int key)
		{
			ReportFileDB temp = new ReportFileDB(parent);
			temp.Comment = report.Comment;
			// The record stores these times in UTC binary form, and FromUTCBinary converts them
			// back to DateTime.
			temp.Created = report.Created.FromUTCBinary();
			temp.Modified = report.Modified.FromUTCBinary();
			temp.CreateUser = report.CreateUser;
			temp.ModifiedUser = report.ModifiedUser;
			temp.Title = report.Title;
			// The caller's key becomes ReportID.
			temp.ReportID = key;
			temp.Type = (ReportType)report.Type;
			// The record's dataset view states are loaded before the count below is read, since
			// SeriesCount comes from that collection.
			MTDB.LoadDatasetViewStates(report);
			temp.SeriesCount = report.Collection.DatasetViewStates.Count;
			// A null signature makes SignaturePanelVM show the unverified text.
			temp.SignedUser = Signature.Deserialize(report.Signatures);
			return temp;
		}

		// Updating
		public void Update(MTReport report)
		{
			// ReportID, SeriesCount and SignedUser are not refreshed here and keep their earlier
			// values.
			Comment = report.Comment;
			Created = report.CreatedDate;
			Modified = report.ModifiedDate;
			CreateUser = report.CreationUser;
			ModifiedUser = report.LastModifiedUser;
			Title = report.Title;
			Type = report.Type;
		}

		// Serialization
		public static ReportFileDB Deserialize(byte[] inbytes)
		{
			// The cast throws InvalidCastException if the bytes hold another type.
			return (ReportFileDB)SerializerHelper.DeserializeFromFile(inbytes);
		}

		public byte[] Serialize()
		{
			return SerializerHelper.SerializeToFile(this);
		}
		#endregion
	}

	#endregion
}
