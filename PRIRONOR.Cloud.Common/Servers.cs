/*
 * Holds two enums that name deployment environments and MySQL server choices.
 */
namespace PRIRONOR.Cloud.Common {
	public static class Servers {
		public enum Environment {
			Unknown,
			Localhost,
			Development,
			Production,
			Custom
		}

		public enum MySql {
			Unknown,
			MtProd,
			Development,
			Production,
			Custom
		}
	}
}
