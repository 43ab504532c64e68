/*
 * Holds an email and password pair, set only by the constructor and read-only afterwards.
 */
namespace PRIRONOR.Cloud.Common
{
    public class UserCredentials
    {
        #region Data Members

        public string Email { get; private set; }
        public string Password { get; private set; }
        #endregion
        #region Constructors
        public UserCredentials(string email, string password)
        {
            Email = email;
            Password = password;
        }
        #endregion
    }
}
