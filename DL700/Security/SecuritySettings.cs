/*
 * Holds the tunable security policy (failed-login lockout, inactivity lockout, password complexity
 * and password expiration) as a serializable object that raises change notifications. Each
 * property uses the same setter pattern: compare the incoming value with its backing field, return
 * early when equal, otherwise store it and call OnPropertyChanged with the property's name.
 * Defaults come from the field initializers, so a newly constructed instance starts with them. No
 * setter range-checks its value, so zero or negative counts and durations are stored as given.
 */
using System;
using MTCommon;

namespace LORRIRIA.Security
{
    /// <summary>
    /// Serialization captures the private backing fields below, so renaming or retyping a field
    /// changes the serialized shape.
    /// </summary>
    [Serializable]
    public class SecuritySettings : NotifyPropertyChangedBase
    {
        // Behind the scenes fields
        private int                 _loginAttempts = 3;
        private TimeSpan            _lockoutTime = TimeSpan.FromMinutes( 30 );
        private bool                _isInactivityLockoutEnabled = true;
        private TimeSpan            _inactivityDuration = TimeSpan.FromMinutes( 30 );
        /// <summary>
        /// Default minimum length is six characters, with all three character-class requirements
        /// below turned on.
        /// </summary>
        private int                 _minimumPasswordLength = 6;
        private bool                _passMustIncludeSpecial = true;
        private bool                _passMustIncludeNumber = true;
        private bool                _passMustIncludeCapLetter = true;
        private bool                _isPasswordExpirationEnabled = true;
        /// <summary>
        /// Expiration defaults to thirty days and the warning to three days; nothing here requires
        /// the warning to be shorter than the expiration.
        /// </summary>
        private TimeSpan            _passwordExpiration = TimeSpan.FromDays( 30 );
        private TimeSpan            _passwordWarning = TimeSpan.FromDays( 3 );
        
        // Properties
        public int LoginAttempts
        {
            get { return _loginAttempts; }
            set
            {
                // The equality guard keeps a repeated assignment of the same value, such as 3 then
                // 3, from raising a second change notification.
                if ( _loginAttempts == value )
                    return;

                _loginAttempts = value;
                // The string passed must match the property name exactly, because listeners
                // identify the changed property by it; renaming the property without updating this
                // literal silently breaks that.
                OnPropertyChanged( "LoginAttempts" );
            }
        }

        public TimeSpan LockoutTime
        {
            get { return _lockoutTime; }
            set
            {
                // TimeSpan equality compares ticks, so 30 minutes and 1800 seconds count as equal
                // and raise no notification.
                if ( _lockoutTime == value )
                    return;

                _lockoutTime = value;
                OnPropertyChanged( "LockoutTime" );
            }
        }

        /// <summary>
        /// This flag and InactivityDuration are stored independently; turning the flag off keeps
        /// the duration value unchanged.
        /// </summary>
        public bool IsInactivityLockoutEnabled
        {
            get { return _isInactivityLockoutEnabled; }
            set
            {
                if ( _isInactivityLockoutEnabled == value )
                    return;

                _isInactivityLockoutEnabled = value;
                OnPropertyChanged( "IsInactivityLockoutEnabled" );
            }
        }

        public TimeSpan InactivityDuration
        {
            get { return _inactivityDuration; }
            set
            {
                if ( _inactivityDuration == value )
                    return;

                _inactivityDuration = value;
                OnPropertyChanged( "InactivityDuration" );
            }
        }

        public int MinimumPasswordLength
        {
            get { return _minimumPasswordLength; }
            set
            {
                if ( _minimumPasswordLength == value )
                    return;

                _minimumPasswordLength = value;
                OnPropertyChanged( "MinimumPasswordLength" );
            }
        }

        public bool PasswordMustIncludeSpecialChar
        {
            get { return _passMustIncludeSpecial; }
            set
            {
                if ( _passMustIncludeSpecial == value )
                    return;

                _passMustIncludeSpecial = value;
                OnPropertyChanged( "PasswordMustIncludeSpecialChar" );
            }
        }

        public bool PasswordMustIncludeNumber
        {
            get { return _passMustIncludeNumber; }
            set
            {
                if ( _passMustIncludeNumber == value )
                    return;

                _passMustIncludeNumber = value;
                OnPropertyChanged( "PasswordMustIncludeNumber" );
            }
        }

        public bool PasswordMustIncludeCapitalLetter
        {
            get { return _passMustIncludeCapLetter; }
            set
            {
                if ( _passMustIncludeCapLetter == value )
                    return;

                _passMustIncludeCapLetter = value;
                OnPropertyChanged( "PasswordMustIncludeCapitalLetter" );
            }
        }

        /// <summary>
        /// Like the inactivity flag, disabling expiration leaves PasswordExpiration and
        /// PasswordWarning untouched.
        /// </summary>
        public bool IsPasswordExpirationEnabled
        {
            get { return _isPasswordExpirationEnabled; }
            set
            {
                if ( _isPasswordExpirationEnabled == value )
                    return;

                _isPasswordExpirationEnabled = value;
                OnPropertyChanged( "IsPasswordExpirationEnabled" );
            }
        }

        public TimeSpan PasswordExpiration
        {
            get { return _passwordExpiration; }
            set
            {
                if ( _passwordExpiration == value )
                    return;

                _passwordExpiration = value;
                OnPropertyChanged( "PasswordExpiration" );
            }
        }

        public TimeSpan PasswordWarning
        {
            get { return _passwordWarning; }
            set
            {
                if ( _passwordWarning == value )
                    return;

                _passwordWarning = value;
                OnPropertyChanged( "PasswordWarning" );
            }
        }
    }
}
