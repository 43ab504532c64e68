using System;
using MTCommon;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using Signature = LORRIRIA.Security.Signature;

namespace LORRIRIA.Reports.PrintTemplates
{
	/// <summary>
	/// Display state for a signature block; a null signature shows as unverified.
	/// </summary>
	public class SignaturePanelVM : NotifyPropertyChangedBase
	{
		public SignaturePanelVM(Signature signature)
		{
			_signature = signature;

			// With no signature, SignedTime stays default(DateTime) and SignedName stays null.
			if (_signature == null)
			{
				SignedString = Resources.UNVERIFIED;
			}
			else
			{
				SignedString = Resources.VERIFIED;
				SignedTime = signature.SignTime;
				SignedName = signature.FullName;
			}
		}

		#region Fields

		private Signature _signature;
		private DateTime _SignedTime;
		private string _SignedName;
		private string _SignedString;
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the signed time.
		/// </summary>
		/// <value>
		/// The signed time.
		/// </value>
		public DateTime SignedTime
		{
			get { return _SignedTime; }
			set
			{
				// Raises PropertyChanged only on a real change, so rebinding the same value stays
				// quiet.
				if (value == _SignedTime) return;
				_SignedTime = value;
				OnPropertyChanged("SignedTime");
			}
		}

		/// <summary>
		/// Gets or sets the name of the signed.
		/// </summary>
		/// <value>
		/// The name of the signed.
		/// </value>
		public string SignedName
		{
			get { return _SignedName; }
			set
			{
				if (value == _SignedName) return;
				_SignedName = value;
				OnPropertyChanged("SignedName");
			}
		}

		/// <summary>
		/// Gets or sets the signed string.
		/// </summary>
		/// <value>
		/// The signed string.
		/// </value>
		public string SignedString
		{
			get { return _SignedString; }
			set
			{
				if (value == _SignedString) return;
				_SignedString = value;
				OnPropertyChanged("SignedString");
			}
		}


		#endregion
	}
}
