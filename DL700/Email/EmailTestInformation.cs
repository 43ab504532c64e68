/*
 * Records the outcome of the latest e-mail test: when one was last attempted, when one last
 * succeeded, and a failure's message and stack trace. Setters raise change notifications through
 * the base class. The same four names key custom serialization, so writing and reading stay
 * symmetric.
 */
using System;
using System.Text;
using System.Security;
using System.Security.Permissions;
using System.Runtime.Serialization;
using MTCommon;

/****************************************************************
** 
** Class: EmailTestInformation
** 
** Summary:  Class for handling information related to
** an test e-mail.
** 
*****************************************************************/

namespace LORRIRIA.Email
{
	[Serializable]
	public class EmailTestInformation : NotifyPropertyChangedBase, ISerializable
	{
		/// <summary>
		/// Each name is both the serialization key and the name passed to OnPropertyChanged, and it
		/// matches the property's own name. Renaming one breaks reading stored data and any
		/// listener for that property.
		/// </summary>
		private const string lastTestAttemptUtcSerializationName = "LastTestAttemptUtc";
		private const string lastSuccessfulTestUtcSerializationName = "LastSuccessfulTestUtc";
		private const string exceptionMessageSerializationName = "ExceptionMessage";
		private const string exceptionStackTraceSerializationName = "ExceptionStackTrace";

		private DateTime _lastTestAttemptUtc;
		private DateTime _lastSuccessfulTestUtc;
		private string _exceptionMessage;
		private string _exceptionStackTrace;

		public EmailTestInformation()
		{
		}

		/// <summary>
		/// The formatter calls this during deserialization. Entries are matched by name, so unknown
		/// ones are skipped and absent ones leave defaults (DateTime.MinValue or null). Values go
		/// through the setters, so change notifications fire here too.
		/// </summary>
		private EmailTestInformation(
			SerializationInfo info,
			StreamingContext context)
		{
			SerializationInfoEnumerator entryEnumerator = info.GetEnumerator();

			while (entryEnumerator.MoveNext())
			{
				SerializationEntry entry = entryEnumerator.Current;
				switch (entry.Name)
				{
					case lastTestAttemptUtcSerializationName:
						LastTestAttemptUtc = (DateTime)info.GetValue(entry.Name, typeof(DateTime));
						break;
					case lastSuccessfulTestUtcSerializationName:
						LastSuccessfulTestUtc = (DateTime)info.GetValue(entry.Name, typeof(DateTime));
						break;
					case exceptionMessageSerializationName:
						ExceptionMessage = info.GetString(entry.Name);
						break;
					case exceptionStackTraceSerializationName:
						ExceptionStackTrace = info.GetString(entry.Name);
						break;
				}
			}
		}

		public DateTime LastTestAttemptUtc
		{
			get { return _lastTestAttemptUtc; }
			set
			{
				// An equal value returns early, so listeners hear only real changes. DateTime
				// equality compares ticks and ignores Kind.
				if (_lastTestAttemptUtc == value) return;
				_lastTestAttemptUtc = value;
				OnPropertyChanged(lastTestAttemptUtcSerializationName);
			}
		}

		public DateTime LastSuccessfulTestUtc
		{
			get { return _lastSuccessfulTestUtc; }
			set
			{
				if (_lastSuccessfulTestUtc == value) return;
				_lastSuccessfulTestUtc = value;
				OnPropertyChanged(lastSuccessfulTestUtcSerializationName);
			}
		}

		public string ExceptionMessage
		{
			get { return _exceptionMessage; }
			set
			{
				// Static string.Equals is ordinal and accepts null on either side. Null to null
				// raises nothing, but null to an empty string raises a notification.
				if (string.Equals(_exceptionMessage, value)) return;
				_exceptionMessage = value;
				OnPropertyChanged(exceptionMessageSerializationName);
			}
		}

		public string ExceptionStackTrace
		{
			get { return _exceptionStackTrace; }
			set
			{
				if (string.Equals(_exceptionStackTrace, value)) return;
				_exceptionStackTrace = value;
				OnPropertyChanged(exceptionStackTraceSerializationName);
			}
		}

		/// <summary>
		/// Writes all four values under the keys the private constructor reads; null strings are
		/// stored as null.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null) throw new ArgumentNullException("info");

			info.AddValue(lastTestAttemptUtcSerializationName, LastTestAttemptUtc);
			info.AddValue(lastSuccessfulTestUtcSerializationName, LastSuccessfulTestUtc);
			info.AddValue(exceptionMessageSerializationName, ExceptionMessage);
			info.AddValue(exceptionStackTraceSerializationName, ExceptionStackTrace);
		}
	}
}
