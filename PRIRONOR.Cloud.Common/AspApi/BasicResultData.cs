/*
 * Converts the DB layer's ServerResultData objects into DataContract-serializable result classes,
 * all nested in BasicResultData and all derived from the abstract Base. Each result class is
 * filled in one of two ways: its parameterless constructor followed by Init(b), where b is the
 * matching ServerResultData object, or a constructor that takes that object directly. Nested parts
 * such as account, billing and contact info use the constructor form. The user, account, billing,
 * contact and alarm classes copy fields one by one and unpack flag enums into separate booleans,
 * while the logger and relay wrappers store the server object itself as their single data member.
 * Base writes the concrete class name into every serialized result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PRIRONOR.Cloud.Common.DB.ModelDefs;
using PRIRONOR.Cloud.Common.DB;
using VelleNix.Units;
using CloudConstants = PRIRONOR.Cloud.Common.DB.ModelDefs;




namespace PRIRONOR.Cloud.Common.AspApi
{
	/// <summary>
	/// Serves only as a container: the result classes below are nested inside it, so callers name
	/// them as BasicResultData.Int, BasicResultData.UserInfo and so on.
	/// </summary>
	public class BasicResultData
	{
		public BasicResultData()
		{
		}
	 	#region CLASSES
		/// <summary>
		/// Common root of every result class; a caller holding a ServerResultData.Base can fill any
		/// result through the abstract Init without knowing the concrete type.
		/// </summary>
		[DataContract]
		public abstract class Base
		{
    	/// <summary>
    	/// Serialized with the rest of the data even though it is private, so each payload names
    	/// the kind of result it holds.
    	/// </summary>
    	[DataMember]
    	private string _type;
    	/// <summary>
    	/// Overrides cast b to the ServerResultData class of the same kind; an as cast turns a
    	/// wrong type into null, while a direct cast throws InvalidCastException.
    	/// </summary>
    	public abstract void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b);
    	public Base()
    	{
    		// GetType runs on the runtime object, so a UserAccountContactInfo records
    		// "UserAccountContactInfo", not "Base" or "UserInfo".
    		_type = this.GetType().Name;
    	}
		}
	
		/// <summary>
		/// Carries one integer taken from a ServerResultData.Int; the private setter leaves Init as
		/// the only member that sets Value.
		/// </summary>
		[DataContract]
		public class Int : Base
		{
		[DataMember]
		public int Value { get; private set; }
		public Int()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
    		// b must be a ServerResultData.Int: the as cast turns any other type, or null, into
    		// null, and reading Value on the next line then throws NullReferenceException.
    		PRIRONOR.Cloud.Common.DB.ServerResultData.Int dbt = b as PRIRONOR.Cloud.Common.DB.ServerResultData.Int;
	    	this.Value = dbt.Value;
			}
		}
	
		/// <summary>
		/// Wraps one string, which can come from a raw string, from a ServerResultData.Text passed
		/// to the constructor, or through Init.
		/// </summary>
		[DataContract]
		public class Text : Base
		{
		[DataMember]
		public string text { get; private set; }
		public Text()
		{
		}
		public Text(string txt)
		{
    	this.text = txt;
		}
		/// <summary>
		/// A null server object leaves text null; Init below has no such check, so it needs a
		/// non-null ServerResultData.Text.
		/// </summary>
		public Text(PRIRONOR.Cloud.Common.DB.ServerResultData.Text dbtxt)
		{
    	if (dbtxt != null)
    	{
    		this.text = dbtxt.Value;
    	}
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
    		PRIRONOR.Cloud.Common.DB.ServerResultData.Text dbtxt = b as PRIRONOR.Cloud.Common.DB.ServerResultData.Text;
	    	this.text = dbtxt.Value;
			}
		}
	
		/// <summary>
		/// User details for the client: copies names, email, the alarm and notification indicators
		/// and settings, and turns the server's UserFlags enum into the UserInfoFlags object of
		/// booleans.
		/// </summary>
		[DataContract]
		public class UserInfo : Base
		{
		[DataMember] public string Email;
		[DataMember] public UserInfoFlags UserFlags;
		[DataMember] public string FirstName;
		[DataMember] public string LastName;
		[DataMember] public bool HasLoggerNotifications;
		[DataMember] public bool HasTriggeredAlarms;
		[DataMember] public List<PRIRONOR.Cloud.Common.DB.ServerResultData.UserInfo.Setting> Settings;
		/// <summary>
		/// Creates an all-false flags object, so code that reads UserFlags, such as SecurityLevel
		/// in UserContactInfo, has an object to work on when nothing was copied in.
		/// </summary>
		public UserInfo()
		{
		UserFlags = new UserInfoFlags();
		}
		public UserInfo(PRIRONOR.Cloud.Common.DB.ServerResultData.UserInfo dbui)
		{
		this.AssignFromServerUserInfo(dbui);
		}
	    /// <summary>
	    /// Shared by the server-object constructor and Init; a null dbui leaves every field at its
	    /// default.
	    /// </summary>
	    private void AssignFromServerUserInfo(PRIRONOR.Cloud.Common.DB.ServerResultData.UserInfo dbui)
	    {
	    	if (dbui != null)
	    	{
	    		this.Email = dbui.Email;
	    		this.FirstName = dbui.FirstName;
	    		this.LastName = dbui.LastName;
	    		// Replaces any existing flags object with one unpacked from dbui.Flags.
	    		this.UserFlags = new UserInfoFlags(dbui.Flags);
	    		this.HasLoggerNotifications = dbui.HasLoggerNotifications;
	    		this.HasTriggeredAlarms = dbui.HasTriggeredAlarms;
	    		// Assigns the server's list reference, so both objects refer to the same List and
	    		// a change made through one shows in the other.
	    		this.Settings = dbui.Settings;
	    	}
	    }
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		// A direct cast, unlike the as casts elsewhere: a b of another type throws
		// InvalidCastException, while a null b passes through and AssignFromServerUserInfo leaves
		// the fields unset.
		PRIRONOR.Cloud.Common.DB.ServerResultData.UserInfo dbui = (PRIRONOR.Cloud.Common.DB.ServerResultData.UserInfo)b;
		AssignFromServerUserInfo(dbui);
		}
			
		// user info flags
		[DataContract]
		public class UserInfoFlags
		{
		[DataMember] public bool Verified;
		[DataMember] public bool Active;
		[DataMember] public bool PwdResetRequired;
		[DataMember] public bool PwdResetInitiated;
		[DataMember] public bool Admin;
		[DataMember] public bool LoggerAdmin;

		public UserInfoFlags() { }
		/// <summary>
		/// Unpacks each bit with HasFlag; for example, uf = Verified | Admin sets Verified and
		/// Admin true and the other four false. Any enum bits not listed here are dropped.
		/// </summary>
		public UserInfoFlags(CloudConstants.UserFlags uf)
		{
		this.Verified = uf.HasFlag(CloudConstants.UserFlags.Verified);
		this.Active = uf.HasFlag(CloudConstants.UserFlags.Active);
		this.PwdResetRequired = uf.HasFlag(CloudConstants.UserFlags.PwdResetRequired);
		this.PwdResetInitiated = uf.HasFlag(CloudConstants.UserFlags.PwdResetInitiated);
		this.Admin = uf.HasFlag(CloudConstants.UserFlags.Admin);
		this.LoggerAdmin = uf.HasFlag(CloudConstants.UserFlags.LoggerAdmin);
		}
			
		}
	}
	
		/// <summary>
		/// UserInfo plus the user's id, the Auth string, full contact info with its id, the Current
		/// indicator and password fields; SecurityLevel presents the Active, Admin and LoggerAdmin
		/// flags as one string.
		/// </summary>
		[DataContract]
		public class UserContactInfo : UserInfo
		{
		[DataMember] public int UserId;
		[DataMember] public string Auth;
		[DataMember] public ContactInfoFull ContactInfo;
		[DataMember] public bool Current;
		[DataMember] public string CurrentPassword;
		[DataMember] public string NewPassword;
        /// <summary>
        /// Also a DataMember, so it is written from the getter and read back through the setter.
        /// DataContractSerializer reads base-class members such as UserFlags before this one, so a
        /// SecurityLevel in the payload overrides the Active, Admin and LoggerAdmin values that
        /// came with UserFlags.
        /// </summary>
        [DataMember]
        public string SecurityLevel
        {
            get
            {
                // Checks run in order, and every level except Inactive needs Active. Admin wins
                // over LoggerAdmin when both are set, and a user with Admin true but Active false
                // reads "Inactive".
                if (UserFlags.Admin && UserFlags.Active)
                    return "Admin";
                else if (UserFlags.LoggerAdmin && UserFlags.Active)
                    return "LoggerAdmin";
                else if (UserFlags.Active && !UserFlags.Admin && !UserFlags.LoggerAdmin)
                    return "Active";
                else
                    return "Inactive";
            }
            set
            {
                // Starts from a plain active user, so each value sets exactly one level. "Admin"
                // or "LoggerAdmin" adds its flag and "Inactive" clears Active. "Active", or any
                // other string including null or a different case, leaves an active user with
                // neither admin flag. Verified and the password-reset flags are left as they were.
                UserFlags.Active = true;
                UserFlags.Admin = false;
                UserFlags.LoggerAdmin = false;

                switch (value)
                {
                    case "Admin":
                        UserFlags.Admin = true;
                        break;
                    case "LoggerAdmin":
                        UserFlags.LoggerAdmin = true;
                        break;
                    case "Inactive":
                        UserFlags.Active = false;
                        break;
                }
            }

        }

		public UserContactInfo()
		{
		}
		/// <summary>
		/// base(dbui) skips a null dbui, but the lines below read dbui directly, so this
		/// constructor needs a non-null server user.
		/// </summary>
		public UserContactInfo(PRIRONOR.Cloud.Common.DB.ServerResultData.UserInfo dbui) : base(dbui)
		{
		this.UserId = dbui.UserId;
		this.Auth = dbui.Auth;
		// ContactInfoFull accepts a null server contact and then holds default values, so
		// ContactInfo is a non-null object once this line runs.
		this.ContactInfo = new ContactInfoFull(dbui.ContactInfo);
		this.Current = dbui.Current;
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		// Runs first so the UserInfo fields, including UserFlags, are in place before the contact
		// fields are added; b is cast again on each line below, so it must be a
		// ServerResultData.UserInfo.
		base.Init(b);
		this.UserId = ((PRIRONOR.Cloud.Common.DB.ServerResultData.UserInfo) b).UserId;
		this.Auth = ((PRIRONOR.Cloud.Common.DB.ServerResultData.UserInfo) b).Auth;
		this.ContactInfo = new ContactInfoFull(((PRIRONOR.Cloud.Common.DB.ServerResultData.UserInfo) b).ContactInfo);
		this.Current = ((PRIRONOR.Cloud.Common.DB.ServerResultData.UserInfo) b).Current;
		}
		}
	
		/// <summary>
		/// Extends UserContactInfo with the full account record; both the constructor and Init go
		/// through the UserContactInfo and UserInfo steps before adding AccountInfo.
		/// </summary>
		[DataContract]
		public class UserAccountContactInfo : UserContactInfo
		{
		[DataMember] public AccountInfoFull AccountInfo;
		public UserAccountContactInfo() { }
		public UserAccountContactInfo(PRIRONOR.Cloud.Common.DB.ServerResultData.UserInfo dbui) : base(dbui) {
		this.AccountInfo = new AccountInfoFull(dbui.AccountInfo);
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		base.Init(b);
		this.AccountInfo = new AccountInfoFull(((PRIRONOR.Cloud.Common.DB.ServerResultData.UserInfo) b).AccountInfo);
		}
		}
	
		/// <summary>
		/// Account fields shared by AccountInfo and AccountInfoFull, copied from a
		/// ServerResultData.AccountInfo; a null server object leaves all of them at their defaults,
		/// including a null AcctFlags.
		/// </summary>
		[DataContract]
		public class AccountInfoBase : Base
		{
		[DataMember] public string AcctName;
		[DataMember] public string UniqueID;
		[DataMember] public long Created;
		[DataMember] public AcctInfoFlags AcctFlags;
		[DataMember] public int[] LoggerIds;
		[DataMember] public int[] RelayIds;
		public AccountInfoBase()
		{
		}
		public AccountInfoBase(PRIRONOR.Cloud.Common.DB.ServerResultData.AccountInfo dbai)
		{
		if (dbai != null)
		{
		this.AcctName = dbai.AcctName;
		this.UniqueID = dbai.UniqueID;
		this.Created = dbai.Created;
		this.AcctFlags = new AcctInfoFlags(dbai.Flags);
		// The id arrays are assigned, not copied, so they are the same arrays the server object
		// holds.
		this.LoggerIds = dbai.LoggerIds;
		this.RelayIds = dbai.RelayIds;
		}
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{

		}
			
		// Account info flags
		[DataContract]
		public class AcctInfoFlags
		{
		[DataMember] public bool Basic;
		[DataMember] public bool BasicPlus;
		[DataMember] public bool Active;
		[DataMember] public bool Demo;
		/// <summary>
		/// Each boolean is a separate HasFlag test, so several can be true at once, for example
		/// Basic and Demo when both bits are set in af.
		/// </summary>
		public AcctInfoFlags(CloudConstants.AcctFlags af)
		{
		this.Basic = af.HasFlag(CloudConstants.AcctFlags.Basic);
		this.BasicPlus = af.HasFlag(CloudConstants.AcctFlags.BasicPlus);
		this.Active = af.HasFlag(CloudConstants.AcctFlags.Active);
		this.Demo = af.HasFlag(CloudConstants.AcctFlags.Demo);
		}
			
		}
	}
	
		/// <summary>
		/// Account view without database ids: it pairs the base fields with BillingInfo and
		/// ContactInfo, which leave out BillingInfoId, CCToken and ContactInfoId. UserAccountInfo
		/// uses this form.
		/// </summary>
		[DataContract]
		public class AccountInfo : AccountInfoBase
		{
		[DataMember] public BasicResultData.BillingInfo BillingInfo;
		[DataMember] public BasicResultData.ContactInfo ContactInfo;
		public AccountInfo(PRIRONOR.Cloud.Common.DB.ServerResultData.AccountInfo dbai) : base(dbai)
		{
		if (dbai != null)
		{
		this.BillingInfo = new BasicResultData.BillingInfo(dbai.BillingInfo);
		this.ContactInfo = new BasicResultData.ContactInfo(dbai.ContactInfo);
		}
		}
		}
	
		/// <summary>
		/// Account view with ids: adds AccountId and uses BillingInfoFull and ContactInfoFull,
		/// which carry BillingInfoId, CCToken and ContactInfoId.
		/// </summary>
		[DataContract]
		public class AccountInfoFull : AccountInfoBase
		{
		[DataMember] public int AccountId;
		[DataMember] public BillingInfoFull BillingInfo;
		[DataMember] public ContactInfoFull ContactInfo;
		public AccountInfoFull() { }
		public AccountInfoFull(PRIRONOR.Cloud.Common.DB.ServerResultData.AccountInfo dbai) : base(dbai) {
		if (dbai != null)
		{
		this.AccountId = dbai.AccountId;
		this.BillingInfo = new BasicResultData.BillingInfoFull(dbai.BillingInfo);
		this.ContactInfo = new BasicResultData.ContactInfoFull(dbai.ContactInfo);
		}
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{

		}
		}
	
		/// <summary>
		/// One account with all its users: ai holds the full account and users holds one
		/// UserContactInfo per server user.
		/// </summary>
		[DataContract]
		public class AccountUsersInfo : Base
		{
		[DataMember] public AccountInfoFull ai;
		[DataMember] public List<UserContactInfo> users;
		public AccountUsersInfo()
		{
		users = new List<UserContactInfo>();
		}
		/// <summary>
		/// b must be a ServerResultData.AccountUsersInfo whose users collection and its entries are
		/// non-null, since each entry goes through the UserContactInfo constructor; a null aui.ai
		/// gives an ai with default fields.
		/// </summary>
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
			PRIRONOR.Cloud.Common.DB.ServerResultData.AccountUsersInfo aui = b as PRIRONOR.Cloud.Common.DB.ServerResultData.AccountUsersInfo;
			ai = new AccountInfoFull(aui.ai);			 
			// Adds to the list made in the constructor without clearing it, so users holds the
			// entries of every Init call on this object. AlarmContactList and the other list
			// classes below instead start a new list on each Init.
			foreach(PRIRONOR.Cloud.Common.DB.ServerResultData.UserInfo acct in aui.users) 
			{
				users.Add(new UserContactInfo(acct));
			}
	    	
		}
		}
			
		/// <summary>
		/// Pairs a user with their account, using the id-free UserInfo and AccountInfo forms rather
		/// than the Full ones.
		/// </summary>
		[DataContract]
		public class UserAccountInfo : Base
		{
		[DataMember] public UserInfo ui;
		[DataMember] public AccountInfo ai;
		public UserAccountInfo()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
			PRIRONOR.Cloud.Common.DB.ServerResultData.UserAccountInfo dbt = b as PRIRONOR.Cloud.Common.DB.ServerResultData.UserAccountInfo;
			// The UserInfo and AccountInfo constructors accept a null ui or ai and give objects
			// with default fields, but dbt itself must not be null.
			this.ui = new UserInfo(dbt.ui);
			this.ai = new AccountInfo(dbt.ai);
		}
		}
			
		// billing info
		[DataContract]
		public class BillingInfoBase : Base
		{
		[DataMember] public long jsmsLastBill;
		[DataMember] public long jsmsFreeUntil;
		[DataMember] public double AcctBalance;
		[DataMember] public string CCLastFour;
		[DataMember] public short CCExpiryYr;
		[DataMember] public byte CCExpiryMo;
		[DataMember] public string CCBrand;
		[DataMember] public int MaxAllowedLoggers;
		[DataMember] public int MaxBilledLoggers;
		[DataMember] public int MaxUsers;
		/// <summary>
		/// Billing fields shared by BillingInfo and BillingInfoFull; a null dbbi leaves all numbers
		/// at zero and all strings null. The jsms values are copied as long without conversion.
		/// </summary>
		public BillingInfoBase(PRIRONOR.Cloud.Common.DB.ServerResultData.BillingInfo dbbi)
		{
		if (dbbi != null)
		{
		this.jsmsLastBill = dbbi.jsmsLastBill;
		this.jsmsFreeUntil = dbbi.jsmsFreeUntil;
		this.AcctBalance = dbbi.AcctBalance;
		this.CCLastFour = dbbi.CCLastFour;
		this.CCExpiryYr = dbbi.CCExpiryYr;
		this.CCExpiryMo = dbbi.CCExpiryMo;
		this.CCBrand = dbbi.CCBrand;
		this.MaxAllowedLoggers = dbbi.MaxAllowedLoggers;
		this.MaxBilledLoggers = dbbi.MaxBilledLoggers;
		this.MaxUsers = dbbi.MaxUsers;
		}
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{

		}
			
		}
	
		/// <summary>
		/// Billing without ids; its contact uses the id-free ContactInfo form.
		/// </summary>
		[DataContract]
		public class BillingInfo : BillingInfoBase
		{
		[DataMember] public BasicResultData.ContactInfo ContactInfo;
		public BillingInfo(PRIRONOR.Cloud.Common.DB.ServerResultData.BillingInfo dbbi) : base(dbbi)
		{
		if (dbbi != null)
		{
		this.ContactInfo = new BasicResultData.ContactInfo(dbbi.ContactInfo);
		}
		}
		}
			
		/// <summary>
		/// Billing with BillingInfoId and CCToken; its contact uses the ContactInfoFull form.
		/// </summary>
		[DataContract]
		public class BillingInfoFull : BillingInfoBase
		{
		[DataMember] public int BillingInfoId;
		[DataMember] public string CCToken;
		[DataMember] public ContactInfoFull ContactInfo;
		public BillingInfoFull(PRIRONOR.Cloud.Common.DB.ServerResultData.BillingInfo dbbi) : base(dbbi) {
		if (dbbi != null)
		{
		this.BillingInfoId = dbbi.BillingInfoId;
		this.CCToken = dbbi.CCToken;
		this.ContactInfo = new BasicResultData.ContactInfoFull(dbbi.ContactInfo);
		}
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{

		}
		}
			
		// contact info
		[DataContract]
		public class ContactInfo : Base
		{
		[DataMember] public string Address1;
		[DataMember] public string Address2;
		[DataMember] public string Address3;
		[DataMember] public string City;
		[DataMember] public string State;
		[DataMember] public string Zip;
		[DataMember] public string Country;
		[DataMember] public string Phone;
		[DataMember] public string Email;
		[DataMember] public string Company;
		[DataMember] public string Sms;
		/// <summary>
		/// Copies every address and contact field one to one; a null dbci leaves all of them null.
		/// </summary>
		public ContactInfo(PRIRONOR.Cloud.Common.DB.ServerResultData.ContactInfo dbci)
		{
		if (dbci != null)
		{
		this.Address1 = dbci.Address1;
		this.Address2 = dbci.Address2;
		this.Address3 = dbci.Address3;
		this.City = dbci.City;
		this.State = dbci.State;
		this.Zip = dbci.Zip;
		this.Country = dbci.Country;
		this.Phone = dbci.Phone;
		this.Email = dbci.Email;
		this.Company = dbci.Company;
		this.Sms = dbci.Sms;
		}
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{

		}
			
		}
	
		/// <summary>
		/// ContactInfo plus its database id; the Full account, billing and user classes use this
		/// form.
		/// </summary>
		[DataContract]
		public class ContactInfoFull : ContactInfo
		{
		[DataMember] public int ContactInfoId;
		public ContactInfoFull(PRIRONOR.Cloud.Common.DB.ServerResultData.ContactInfo dbci) : base(dbci) {
		if (dbci != null)
		{
		this.ContactInfoId = dbci.ContactInfoId;
		}
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{

		}
		}
			
		[DataContract]
		public class UnitTypeGroupList : Base
		{
		/// <summary>
		/// Holds the server objects themselves, not converted copies.
		/// </summary>
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.UnitTypeGroupInfo[] utgs;
		public UnitTypeGroupList()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{

		}
		}
			
		[DataContract]
		public class OneLoggerSummary : Base
		{
		/// <summary>
		/// Holds the server summary object itself; the constructor starts it as an empty object, so
		/// a new result serializes with a value here before Init runs.
		/// </summary>
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.OneLoggerSummary li;
		public OneLoggerSummary()
		{
		this.li = new PRIRONOR.Cloud.Common.DB.ServerResultData.OneLoggerSummary();
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		// Replaces the default object with b; if b is not a ServerResultData.OneLoggerSummary, the
		// as cast stores null and the empty default is lost.
		this.li = b as PRIRONOR.Cloud.Common.DB.ServerResultData.OneLoggerSummary;
		}
			
		}
			
		/// <summary>
		/// Follows the same pattern: the constructor puts an empty ServerResultData.LoggerSummary
		/// in ls, and Init swaps in b through an as cast.
		/// </summary>
		[DataContract]
		public class LoggerSummary : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerSummary ls;
		public LoggerSummary()
		{
		this.ls = new PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerSummary();
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		this.ls = b as PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerSummary;
		}
		}
			
		/// <summary>
		/// Follows the same pattern: an empty ServerResultData.LoggerList is made up front and
		/// replaced by b in Init.
		/// </summary>
		[DataContract]
		public class LoggerList : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerList ll;
		public LoggerList()
		{
		this.ll = new PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerList();
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		this.ll = b as PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerList;
		}
		}
			
		/// <summary>
		/// A wrapper with no default value: ldl stays null until Init and remains null if b is not
		/// a ServerResultData.LoggerDataList. The wrappers from here on work the same way, each
		/// with its own server type.
		/// </summary>
		[DataContract]
		public class LoggerDataList : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerDataList ldl;
		public LoggerDataList()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		this.ldl = b as PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerDataList;
		}
		}
			
		[DataContract]
		public class LoggerGroup : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerGroupInfo lg;
		public LoggerGroup()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		this.lg = b as PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerGroupInfo;
		}
		}
			
		[DataContract]
		public class LoggerGroupList : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerGroupList lgl;
		public LoggerGroupList()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		this.lgl = b as PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerGroupList;
		}
		}
			
		[DataContract]
		public class LoggerGroupAlarm : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerGroupAlarmInfo lga;
		public LoggerGroupAlarm()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		this.lga = b as PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerGroupAlarmInfo;
		}
		}
			
		public class LoggerGroupAlarmContact : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerGroupAlarmContactInfo lgac;
		public LoggerGroupAlarmContact()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		this.lgac = b as PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerGroupAlarmContactInfo;
		}
		}
			
		public class LoggerMissingReading : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerMissingReadingInfo lmr;
		public LoggerMissingReading()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		this.lmr = b as PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerMissingReadingInfo;
		}
		}
			
		public class LoggerMissingReadings : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerMissingReadings lmr;
		public LoggerMissingReadings()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		this.lmr = b as PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerMissingReadings;
		}
		}
			
		[DataContract]
		public class LoggerReadingHistory : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerReadingHistory lrh;
		public LoggerReadingHistory()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		this.lrh = b as PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerReadingHistory;
		}
		}
			
		[DataContract]
		public class ClaimedRelayList : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.ClaimedRelayList crl;
		public ClaimedRelayList()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		this.crl = b as PRIRONOR.Cloud.Common.DB.ServerResultData.ClaimedRelayList;
		}
		}
			
		[DataContract]
		public class RelayTestList : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.RelayTestList rtl;
		public RelayTestList()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		this.rtl = b as PRIRONOR.Cloud.Common.DB.ServerResultData.RelayTestList;
		}
		}
			
		public class RelayTestAction : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.RelayTestActionInfo rta;
		public RelayTestAction()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		this.rta = b as PRIRONOR.Cloud.Common.DB.ServerResultData.RelayTestActionInfo;
		}
		}
			
		public class RelayTestActionResult : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.RelayTestActionResultInfo rtar;
		public RelayTestActionResult()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		this.rtar = b as PRIRONOR.Cloud.Common.DB.ServerResultData.RelayTestActionResultInfo;
		}
		}
			
		public class RelayTestActionType : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.RelayTestActionTypeInfo rtat;
		public RelayTestActionType()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		this.rtat = b as PRIRONOR.Cloud.Common.DB.ServerResultData.RelayTestActionTypeInfo;
		}
		}
			
		public class RelayTest : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.RelayTestInfo rt;
		public RelayTest()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		this.rt = b as PRIRONOR.Cloud.Common.DB.ServerResultData.RelayTestInfo;
		}
		}
			
		public class RelayTestRun : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.RelayTestRunInfo rtr;
		public RelayTestRun()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		this.rtr = b as PRIRONOR.Cloud.Common.DB.ServerResultData.RelayTestRunInfo;
		}
		}
			
		[DataContract]
		public class RelayTestRunList : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.RelayTestRunList rtrl;
		public RelayTestRunList()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		this.rtrl = b as PRIRONOR.Cloud.Common.DB.ServerResultData.RelayTestRunList;
		}
		}
			
		[DataContract]
		public class RelayInfo : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.RelayInfo ri;
		public RelayInfo()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		this.ri = b as PRIRONOR.Cloud.Common.DB.ServerResultData.RelayInfo;
		}
		}
			
		[DataContract]
		public class LoggerInfo : Base
		{
		[DataMember]
		public PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerInfo li;
		public LoggerInfo()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
    	this.li = b as PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerInfo;
		}
		}
			
		[DataContract]
		public class LoggerReadingCount : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerReadingCount lrc;
		/// <summary>
		/// Init sets only lrc, so estDnldMs keeps whatever value is assigned to it directly.
		/// </summary>
		[DataMember] public int estDnldMs;
		public LoggerReadingCount()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
    	this.lrc = b as PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerReadingCount;
		}
		}
			
		[DataContract]
		public class LoggerReadingDownload : Base
		{
		[DataMember] public PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerReadingDownload lrd;
		public LoggerReadingDownload()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
    	this.lrd = b as PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerReadingDownload;
		}
		}
			
		/// <summary>
		/// A status result whose three fields are not taken from b.
		/// </summary>
		[DataContract]
		public class LoggerReadingDownloadCheck : Base
		{
		[DataMember] public bool exception;
		[DataMember] public string exceptionDetail;
		[DataMember] public bool finished;
		public LoggerReadingDownloadCheck()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		}
		}
			
		// alarm stuff
		[DataContract]
		public class AlarmContact : Base
		{
		[DataMember] public int ContactId;
		[DataMember] public string Name;
		[DataMember] public int ContactType;
		[DataMember] public string Address;
		[DataMember] public int AccountId;
		/// <summary>
		/// ac must be non-null, because every field is read from it without a check.
		/// </summary>
		public AlarmContact(PRIRONOR.Cloud.Common.DB.ServerResultData.AlarmContact ac)
		{
		this.ContactId = ac.ContactId;
		this.Name = ac.Name;
		// Sent as the enum's numeric value, so the client receives an int rather than an enum
		// name.
		this.ContactType = (int)ac.ContactType;
		this.Address = ac.Address;
		this.AccountId = ac.AccountId;
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{

		}
		}
	
		[DataContract]
		public class AlarmContactList : Base
		{
		/// <summary>
		/// Private, yet a DataMember, so DataContractSerializer still writes it; only Init fills
		/// it.
		/// </summary>
		[DataMember] private List<BasicResultData.AlarmContact> Contacts;
		public AlarmContactList() { }
		/// <summary>
		/// b must be a ServerResultData.AlarmContactList with a non-null Contacts collection; each
		/// Init starts a new list, so a second call replaces the contacts rather than adding to
		/// them.
		/// </summary>
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		PRIRONOR.Cloud.Common.DB.ServerResultData.AlarmContactList ld = b as PRIRONOR.Cloud.Common.DB.ServerResultData.AlarmContactList;
	    this.Contacts = new List<BasicResultData.AlarmContact>();
	    foreach (PRIRONOR.Cloud.Common.DB.ServerResultData.AlarmContact l in ld.Contacts)
	    {
	    	BasicResultData.AlarmContact em = new BasicResultData.AlarmContact(l);
	    	Contacts.Add(em);
	    }
		}
		}
		
		[DataContract]
		public class AlarmDef : Base
		{
		[DataMember] public int DefId;
		[DataMember] public Alarm.Types AlarmType;
		[DataMember] public int UnitTypeGroup;
		[DataMember] public Alarm.Triggers TriggerType;
		[DataMember] public double Threshold;
		[DataMember] public string ThresholdUnits;
		[DataMember] public Alarm.Qualifiers Qualifier;
		[DataMember] public double QualifierValue;
		[DataMember] public string Description;
		public AlarmDef(PRIRONOR.Cloud.Common.DB.ServerResultData.AlarmDef mad)
		{
		this.DefId = mad.DefId;
		this.AlarmType = mad.AlarmType;
		this.UnitTypeGroup = mad.UnitTypeGroup;
		this.TriggerType = mad.TriggerType;
		this.Threshold = mad.Threshold;
		// ThresholdUnits is cast to VelleNix's UnitBase and sent as its ToString text, while
		// AlarmType, TriggerType and Qualifier keep their enum types.
		this.ThresholdUnits = ((UnitBase)mad.ThresholdUnits).ToString();
		this.Qualifier = mad.Qualifier;
		this.QualifierValue = mad.QualifierValue;
		this.Description = mad.Description;
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{

		}
		}
	
		[DataContract]
		public class AlarmDefList : Base
		{
		[DataMember] private List<BasicResultData.AlarmDef> Defs;
		public AlarmDefList() { }
		/// <summary>
		/// Works like AlarmContactList.Init: it builds a fresh list on each call with one AlarmDef
		/// per server definition, and ld and its Defs must be non-null.
		/// </summary>
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		PRIRONOR.Cloud.Common.DB.ServerResultData.AlarmDefList ld = b as PRIRONOR.Cloud.Common.DB.ServerResultData.AlarmDefList;
	    this.Defs = new List<BasicResultData.AlarmDef>();
	    foreach (PRIRONOR.Cloud.Common.DB.ServerResultData.AlarmDef l in ld.Defs)
	    {
	    	BasicResultData.AlarmDef em = new BasicResultData.AlarmDef(l);
	    	Defs.Add(em);
	    }
		}
		}
		
		[DataContract]
		public class LoggerAlarm : Base
		{
		[DataMember] public int Id;
		[DataMember] public int LoggerId;
		/// <summary>
		/// Nullable, so a null Channel from the server stays null here rather than becoming 0.
		/// </summary>
		[DataMember] public Nullable<int> Channel;
		[DataMember] public int AlarmDefId;
		[DataMember] public int[] ContactIds;
		[DataMember] public long jsmsTriggered;
		[DataMember] public bool Enabled;
		[DataMember] public int Interval;
		public LoggerAlarm(PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerAlarm mal)
		{
		this.Id = mal.Id;
		this.LoggerId = mal.LoggerId;
		this.Channel = mal.Channel;
		this.AlarmDefId = mal.AlarmDefId;
		// The same array the server object holds, not a copy.
		this.ContactIds = mal.ContactIds;
		this.jsmsTriggered = mal.jsmsTriggered;
		this.Enabled = mal.Enabled;
		this.Interval = mal.Interval;
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{

		}
		}
	
		[DataContract]
		public class LoggerAlarmList : Base
		{
		[DataMember] public List<BasicResultData.LoggerAlarm> Alarms;
		public LoggerAlarmList() { }
		/// <summary>
		/// Builds a fresh Alarms list on each call with one LoggerAlarm per server alarm; ld and
		/// ld.Alarms must be non-null.
		/// </summary>
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
		PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerAlarmList ld = b as PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerAlarmList;
	    this.Alarms = new List<BasicResultData.LoggerAlarm>();
	    foreach (PRIRONOR.Cloud.Common.DB.ServerResultData.LoggerAlarm l in ld.Alarms)
	    {
	    	BasicResultData.LoggerAlarm em = new BasicResultData.LoggerAlarm(l);
	    	Alarms.Add(em);
	    }
		}
		}
		
		/// <summary>
		/// Holds the server relay log object itself, set through an as cast in Init like the logger
		/// and relay wrappers above.
		/// </summary>
		[DataContract]
		public class RelayLog : Base
		{
		[DataMember]
		public PRIRONOR.Cloud.Common.DB.ServerResultData.RelayLog rl;
		public RelayLog()
		{
		}
		public override void Init(PRIRONOR.Cloud.Common.DB.ServerResultData.Base b)
		{
    	this.rl = b as PRIRONOR.Cloud.Common.DB.ServerResultData.RelayLog;
		}
		}
			
		#endregion // CLASSES
	}

}
