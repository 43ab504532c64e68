using System;

namespace PRIRONOR.Cloud.Common {
	/// <summary>
	/// Common interface used to implement a common method for extracting
	/// parameters from POSTs and QueryStrings
	/// </summary>
	public interface IParamSource {
		/// <summary>
		/// Lists every key the source holds. Value may throw when a key can't be read. SafeValue
		/// and GetByteArrayValue return null instead, except the SafeValue overload with dflt,
		/// which returns the default when the key is absent. The lookup overloads also accept an
		/// Enum as the key.
		/// </summary>
		string[] AllKeys { get;	}

		/// <summary>
		/// Returns the value from the parameter source, possibly
		/// throwing an InvalidOperationException if the value could
		/// not be returned
		/// </summary>
		/// <param name="key">the name of the parameter, as case-insensitive string</param>
		string Value(string key);

		/// <summary>
		/// Returns the value from the parameter source, returning
		/// null if the value could not be extracted
		/// </summary>
		/// <param name="key">the name of the parameter, as case-insensitive string</param>
		string SafeValue(string key);

		/// <summary>
		/// Returns the value from the parameter source, returning
		/// null if the value could not be extracted
		/// </summary>
		/// <param name="key">the name of the parameter, as case-insensitive enum</param>
		string SafeValue(Enum key);

		/// <summary>
		/// Returns the value from the parameter source, using
		/// the default value if the requested key was not present
		/// </summary>
		/// <param name="key">the name of the parameter, as a case-insensitive string</param>
		string SafeValue(string key, string dflt);

		/// <summary>
		/// Returns the byte array associated with the given key.
		/// If the value cannot be parsed as a byte array or otherwise
		/// returned, returns null
		/// </summary>
		byte[] GetByteArrayValue(string key);

		/// <summary>
		/// Returns the byte array associated with the given key.
		/// If the value cannot be parsed as a byte array or otherwise
		/// returned, returns null
		/// </summary>
		byte[] GetByteArrayValue(Enum key);
	}
}
