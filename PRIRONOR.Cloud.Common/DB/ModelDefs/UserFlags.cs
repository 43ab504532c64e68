/*
 * Bits for a user's status and roles, which combine with bitwise OR.
 */
using System;

namespace PRIRONOR.Cloud.Common.DB.ModelDefs {
	[Flags]
	public enum UserFlags {
		None			= 0,
		Verified		= (1<<0),
		Active			= (1<<1),
		PwdResetRequired= (1<<2),
		PwdResetInitiated=(1<<3),
		Admin			= (1<<4),
		Dead			= (1<<5),
		God				= (1<<6),
		Production		= (1<<7),
		LoggerAdmin		= (1<<8),

		/// <summary>
		/// Bit 31 is the int sign bit, so Last is negative.
		/// </summary>
		Last			= (1<<31)
	}
}
