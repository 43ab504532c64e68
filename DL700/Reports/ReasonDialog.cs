using System;

namespace LORRIRIA.Reports
{
	/// <summary>Asks the user the reason for a change to a report (written to the audit trail with the change).</summary>
	public class ReasonDialog : InputDialog, IDisposable
	{
		/// <summary>
		/// The prompt text is passed as both base arguments.
		/// </summary>
		public ReasonDialog(string prompt) : base(prompt, prompt) { }

		/// <summary>The reason entered.</summary>
		public string FirstInput => Input;

		/// <summary>
		/// Holds nothing to release. It exists only so the dialog fits a using block.
		/// </summary>
		public void Dispose() { }
	}
}
