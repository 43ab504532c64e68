/*
 * Names each web page of the site, and Unknown, at value zero, is what an unset field holds.
 */
namespace PRIRONOR.Cloud.Common {
	public enum WebPages {
		Unknown,
		AccountAlarm,
		AccountCreated,
		AccountManage,
		AccountUser,
		AccountVerify,
		Demo,
		PasswordRecover,
		PasswordReset,
		Preferences,
		Privacy,
		RelayAll,
		RelayOne,
		RelayTests,
		LogIn,
		LoggerAlarm,
		LoggerGroups,
		LoggerList,
		LoggerSettings,
		Signup,
		Summary,
		Unsupported
	}
}
