using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Cloud.Common.DB;
using PRIRONOR.Cloud.Common.DB.ModelDefs;


namespace PRIRONOR.Cloud.Common
{
    /// <summary>
    /// Builds and reads the encrypted user auth token string.
    /// </summary>
    public class UserAuth
    {
        /// <summary>
        /// Create a UserAuth token given the provided parameters
        /// </summary>
        public static string Create(string email, string pwdhash, int aid, int uid, UserFlags uf)
        {
            // This field order is the contract with Parse. Index 0 is a Cryptor.Randstr() value
            // that Parse skips; then come email, pwdhash, aid, uid and flags.
            List<string> tokens = new List<string>();
            tokens.Add(Cryptor.Randstr());
            tokens.Add(email);
            tokens.Add(pwdhash);
            tokens.Add(aid.ToString());
            tokens.Add(uid.ToString());
            // Flags are stored as enum names, with a combination written as "A, B". Renaming a
            // UserFlags member therefore makes older tokens fail in Enum.Parse.
            tokens.Add(uf.ToString());
            string dat = Cryptor.EncryptMulti(tokens.ToArray());
            return dat;
        }

        /// <summary>
        /// Parse the incoming cookie token and produce the extracted fields
        /// </summary>
        public static bool Parse(string authstr, out Fields fields)
        {
            fields = null;
            var clears = Cryptor.DecryptMulti(authstr);
            // Any field count other than six leaves fields null and returns false. An unknown flag
            // name throws from Enum.Parse instead.
            if (clears.Length == 6)
            {
                fields = new UserAuth.Fields(
                    email: clears[1],
                    pwdhash: clears[2],
                    acctid: new RecordId(clears[3]),
                    userid: new RecordId(clears[4]),
                    flags: (UserFlags)Enum.Parse(typeof(UserFlags), clears[5]));
            }

            return (fields != null);
        }

        /// <summary>
        /// Translator converts a UserAuth.ValidationResult (enumerated type) to a (probably more significant or recognizable) CloudResult.
        /// As few results are recognized in the CloudResults as in the ValidationResults; each enumerated ValidationResult can have a corresponding
        /// CloudResult. If the enumerated result doesn't have a CloudResult as an attribute; CloudResult.Unknown is returned. Also, if an invalid
        /// object is passed as a ValidationResult; CloudResult.Unknown is returned.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
        public class ResultTranslator : Attribute
        {
            // Constructor is called once per member in the enumeration
            public ResultTranslator(CloudResult cr) { _cr = cr; }
            private CloudResult _cr;

            /// <summary>
            /// Given this enumerated member; return the (optional) translated CloudResult or Unknown.
            /// </summary>
            public static CloudResult Get(object enm)
            {
                // Looks the value up by its ToString name. A value with no named member, such as
                // (ValidationResults)99, prints "99", finds no member and yields Unknown; null
                // does the same.
                if (enm != null)
                    return _testMemberZero(enm.GetType().GetMember(enm.ToString()));
                return CloudResult.Unknown;
            }
            
            private static CloudResult _testMemberZero(System.Reflection.MemberInfo[] mi)
            {
                if (mi != null && mi.Length != 0)
                {
                    var attributes = System.Attribute.GetCustomAttribute(
                        mi[0], typeof(ResultTranslator)) as ResultTranslator;
                    if (attributes != null)
                    {
                        return attributes._cr;
                    }
                }

                // Not found
                return CloudResult.Unknown;
            }

        }
        /// <summary>
        /// ValidationResults are flagged results that signal particular and detailed conditions in a single hit, to save cloud service lacency.
        /// </summary>
        public enum ValidationResults
        {
            [ResultTranslator(CloudResult.Unknown)]
            Unknown,
            [ResultTranslator(CloudResult.BadUserAuth)]
            BadData,
            [ResultTranslator(CloudResult.EntityNotFound)]
            NoUser,
            [ResultTranslator(CloudResult.AuthenticationFailed)]
            BadPassword,
            [ResultTranslator(CloudResult.AccountInactive)]
            AcctInactive,
            [ResultTranslator(CloudResult.UserAlreadyExistsUnverified)]
            UserUnverified,
            [ResultTranslator(CloudResult.EntityInactive)]
            UserInactive,
            [ResultTranslator(CloudResult.UserPasswordResetRequiredButNotInitiated)]
            RequiresPasswordReset,
            [ResultTranslator(CloudResult.UserPasswordResetInProcess)]
            InPasswordReset,
            [ResultTranslator(CloudResult.Success)]
            Valid,
            [ResultTranslator(CloudResult.OperationAborted)]
            Aborted,
            [ResultTranslator(CloudResult.IncompatibleClientVersion)]
            IncompatibleClientVersion,
            [ResultTranslator(CloudResult.NetworkIssues)]
            ServiceDown,
            [ResultTranslator(CloudResult.NoAuth)]
            LoginRequired,
            /// <summary>
            /// AcctInactive and DeactivatedLoggers both map to AccountInactive, so the translation
            /// cannot be reversed.
            /// </summary>
            [ResultTranslator(CloudResult.AccountInactive)]
            DeactivatedLoggers,
        }

        // Flags held in a user auth token
        public class Fields
        {
            public string Email;
            public string PwdHash;
            public RecordId AcctId;
            public RecordId UserId;
            public UserFlags Flags;
            public Fields(string email, string pwdhash, RecordId acctid, RecordId userid, UserFlags flags)
            {
                Email = email;
                PwdHash = pwdhash;
                AcctId = acctid;
                UserId = userid;
                Flags = flags;
            }
            /// <summary>
            /// Copies the same five fields from a server AuthInfo result.
            /// </summary>
            public Fields(ServerResultData.AuthInfo authInfo)
            {
                Email = authInfo.Email;
                PwdHash = authInfo.PwdHash;
                AcctId = authInfo.AcctId;
                UserId = authInfo.UserId;
                Flags = authInfo.Flags;
            }
        }
    }
}
