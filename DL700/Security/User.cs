/*
 * Defines the User entity of the SecureModel entity model, which the Entity Framework change
 * tracker manages through the EntityObject base class. CreateUser builds an instance by assigning
 * every scalar property through its setter. Each setter wraps the field write in
 * ReportPropertyChanging and ReportPropertyChanged, so an attached context sees each assignment.
 * The string setters reject null via SetValidValue. The Group and GroupReference properties both
 * go through the same RelationshipManager reference, named by the "SecureModel.FK_User_0"
 * relationship and the "Group" role, so they always see the same related Group.
 */
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace LORRIRIA.Security {

    [EdmEntityTypeAttribute(NamespaceName="SecureModel", Name="User")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class User : EntityObject {

        /// <summary>
        /// Every argument goes through the public setter, so each one is checked and reported just
        /// as a later assignment would be. Group is not set here, so the returned User has no
        /// related Group until one is assigned. A null username, hash, salt, name or email makes
        /// the matching setter throw.
        /// </summary>
        public static User CreateUser(long userID, long groupID, string username, string passwordHash, string passwordSalt, string firstName, string lastName, string email, long passwordLastChanged, long lastLockoutDate, bool isActive, long loginAttempts) {
            global::LORRIRIA.Security.User user = new global::LORRIRIA.Security.User();
            user.UserID = userID;
            user.GroupID = groupID;
            user.Username = username;
            user.PasswordHash = passwordHash;
            user.PasswordSalt = passwordSalt;
            user.FirstName = firstName;
            user.LastName = lastName;
            user.Email = email;
            user.PasswordLastChanged = passwordLastChanged;
            user.LastLockoutDate = lastLockoutDate;
            user.IsActive = isActive;
            user.LoginAttempts = loginAttempts;
            return user;
        }

        private long _UserID;

        /// <summary>
        /// EntityKeyProperty=true marks UserID as the entity's key, which the context uses to
        /// identify the entity.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public long UserID {
            get {
                return this._UserID;
            }
            set {
                // Only this setter compares before reporting, so writing the same key again raises
                // no change notifications. A different value is reported like any other change,
                // and the context can refuse it on an attached entity because keys of tracked
                // entities may not change.
                if (this._UserID != value) {
                    this.ReportPropertyChanging("UserID");
                    this._UserID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("UserID");
                }
            }
        }

        private long _GroupID;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public long GroupID {
            get {
                return this._GroupID;
            }
            set {
                // Unlike UserID, this setter and the ones below report a change even when the new
                // value equals the current one.
                this.ReportPropertyChanging("GroupID");
                this._GroupID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("GroupID");
            }
        }

        private string _Username;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Username {
            get {
                return this._Username;
            }
            set {
                this.ReportPropertyChanging("Username");
                // The false argument tells SetValidValue the value is not nullable, so a null
                // username throws instead of being stored; an empty string is accepted.
                this._Username = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Username");
            }
        }

        private string _PasswordHash;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string PasswordHash {
            get {
                return this._PasswordHash;
            }
            set {
                this.ReportPropertyChanging("PasswordHash");
                // The setter stores the string exactly as given. Computing the hash from a
                // password and salt is up to the caller.
                this._PasswordHash = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("PasswordHash");
            }
        }

        private string _PasswordSalt;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string PasswordSalt {
            get {
                return this._PasswordSalt;
            }
            set {
                this.ReportPropertyChanging("PasswordSalt");
                this._PasswordSalt = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("PasswordSalt");
            }
        }

        private string _FirstName;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string FirstName {
            get {
                return this._FirstName;
            }
            set {
                this.ReportPropertyChanging("FirstName");
                this._FirstName = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("FirstName");
            }
        }

        private string _LastName;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string LastName {
            get {
                return this._LastName;
            }
            set {
                this.ReportPropertyChanging("LastName");
                this._LastName = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("LastName");
            }
        }

        private string _Email;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Email {
            get {
                return this._Email;
            }
            set {
                this.ReportPropertyChanging("Email");
                this._Email = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Email");
            }
        }

        private long _PasswordLastChanged;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public long PasswordLastChanged {
            get {
                return this._PasswordLastChanged;
            }
            set {
                this.ReportPropertyChanging("PasswordLastChanged");
                this._PasswordLastChanged = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PasswordLastChanged");
            }
        }

        private long _LastLockoutDate;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public long LastLockoutDate {
            get {
                return this._LastLockoutDate;
            }
            set {
                this.ReportPropertyChanging("LastLockoutDate");
                this._LastLockoutDate = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("LastLockoutDate");
            }
        }

        private bool _IsActive;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public bool IsActive {
            get {
                return this._IsActive;
            }
            set {
                this.ReportPropertyChanging("IsActive");
                this._IsActive = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IsActive");
            }
        }

        private long _LoginAttempts;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public long LoginAttempts {
            get {
                return this._LoginAttempts;
            }
            set {
                this.ReportPropertyChanging("LoginAttempts");
                this._LoginAttempts = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("LoginAttempts");
            }
        }

        /// <summary>
        /// XmlIgnore and SoapIgnore leave the related Group out of XML and SOAP output, while
        /// DataMember keeps it in data contract output.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("SecureModel", "FK_User_0", "Group")]
        public Group Group {
            get {
                // Returns whatever Group the relationship reference currently holds. This is null
                // when no related Group has been loaded or assigned. Setting it changes the
                // relationship, not GroupID directly.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Group>("SecureModel.FK_User_0", "Group").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Group>("SecureModel.FK_User_0", "Group").Value = value;
            }
        }

        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Group> GroupReference {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Group>("SecureModel.FK_User_0", "Group");
            }
            set {
                // A null assignment is ignored, so the existing reference stays in place. A
                // non-null reference is handed to InitializeRelatedReference, which attaches a
                // reference created elsewhere (for example by deserialization) to this entity's
                // relationship manager.
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Group>("SecureModel.FK_User_0", "Group", value);
                }
            }
        }
    }
}
