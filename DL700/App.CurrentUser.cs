using LORRIRIA.Security;

namespace LORRIRIA
{
    public partial class App
    {
        /// <summary>The name reports are created and changed under: the logged-in user's, else the Windows user's.</summary>
        public static string CurrentUser
        {
            // Read anew on each access, so it follows logins and logouts.
            get { return Secure.CurrentUserName; }
        }
    }
}
