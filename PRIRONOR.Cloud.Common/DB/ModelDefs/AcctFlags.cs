using System;

namespace PRIRONOR.Cloud.Common.DB.ModelDefs {
	[Flags]
	public enum AcctFlags {
		None = 0,
		Active = ( 1 << 0 ),
		Basic = ( 1 << 1 ),
		Demo = ( 1 << 2 ),
		Trial = ( 1 << 3 ),
		Dead = ( 1 << 4 ),			// Permanently disabled, cancelled
		Free = ( 1 << 5 ),			// Reduced function account
		CCFail = ( 1 << 6 ),     // the cc on file has been declined
		// Don't use 0x100 - occupied
		BasicPlus = ( 1 << 7 ),

		/// <summary>
		/// Last is 1 &lt;&lt; 31, the sign bit of this int-based enum, so its value is negative
		/// (int.MinValue).
		/// </summary>
		Last = ( 1 << 31 )
	}
}
