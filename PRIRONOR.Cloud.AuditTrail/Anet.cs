/*
 * Builds audit-trail entries for card operations: authorizing a card at signup, changing the card
 * on an account, and charging it. Each entry type has two constructors. One fills the inherited
 * field dictionary from live values. The other rebuilds an entry from stored XML by passing a
 * FactoryParam and a list of tag names to the EntryBase Factory. AuthorizeAndCapture derives from
 * AspServerEntryBase, which appends the account-id tag to that list, so its rebuild constructor
 * does not name that tag itself.
 */
using System.Collections.Generic;

using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.Common.DB.ModelDefs;

namespace PRIRONOR.Cloud.AuditTrail {
    // CREDIT CARD AUDITS
    //// on creation (signup)
    //// on change
    //// on usage (charging the card)

    public partial class Entries {

        public partial class Anet {

            /// <summary>
            /// Carries the gateway reply into AuthorizeAndCapture, which stores each of the three
            /// strings under its own tag.
            /// </summary>
            public class ResponseDetails {
                public string RsltCodeName;
                public string Msg;
                public string DirectResponse;
            }

            public partial class AuthorizeCard : EntryBase {
                
                public enum Reason { Signup, }

                public string UserName { get { return _usernameFieldValue; } }
                
                /// <summary>
                /// Reason, email and card digits are set before the guarded block. They stay in the
                /// entry even if storing the result code or merging the extra fields throws,
                /// because the empty catch drops any such exception.
                /// </summary>
                public AuthorizeCard(Reason reason, string anetRsltCode, string ccLast4, string email, Dictionary<string, string> fields)
                    : base(Audit.EntryTypes.AnetAuthorizeCard) {
                    _setReasonField(reason.ToString());
                    _setUserEmailField(email);
                    _setCcLast4Field(ccLast4);
                    try {
                        // A null result code is skipped, so this constructor sets no msgCode value
                        // in that case.
                        if (anetRsltCode != null) {
                            _fields.SafeSet(XmlTags.MSGCODE, anetRsltCode);
                        }
                        _fields.Append(fields);
                    }
                    catch { }
                }

                /// <summary>
                /// Rebuilds from stored XML, naming the reason, email and last-four tags for the
                /// Factory. The extra fields merged by the other constructor are not listed by
                /// name.
                /// </summary>
                public AuthorizeCard(FactoryParam f)
                    : base(new Factory(Audit.EntryTypes.AnetAuthorizeCard, f, true, XmlTags.REASON, XmlTags.USEREMAIL, XmlTags.CCLAST4)) {
                }
            }

            public partial class ChangeCard : EntryBase {

                public ChangeCard(int acctid, string ccLast4)
                    : base(Audit.EntryTypes.AnetChangeCard) {
                    _setAcctIdField(acctid);
                    _setCcLast4Field(ccLast4);
                }

                public ChangeCard(FactoryParam f)
                    : base(new Factory(Audit.EntryTypes.AnetChangeCard, f, XmlTags.ACCTID, XmlTags.CCLAST4)) {
                }
            }

            public partial class AuthorizeAndCapture : AspServerEntryBase {

                public int AccountId { get { return _accountidFieldValue; } }

                public double Amount { get { return (_fields.SafeVal(XmlTags.AMOUNT).ToDouble(0)); } }

                public static AuthorizeAndCapture FromXml(string xml) {
                    return (new AuthorizeAndCapture(new FactoryParam(xml)));
                }

                public AuthorizeAndCapture(int acctid, double charge, string ccLast4, ResponseDetails details)
                    : base(Audit.EntryTypes.AnetAuthorizeAndCapture) {
                    _setAcctIdField(acctid);
                    // The amount is stored with exactly two decimals in the current culture, so
                    // 12.5 becomes "12.50" and 3.456 rounds to "3.46". The details argument is
                    // read on the following lines, so a null details throws before those fields
                    // are set.
                    _fields.SafeSet(XmlTags.AMOUNT, charge.ToString("F2"));
                    _setCcLast4Field(ccLast4);
                    _fields.SafeSet(XmlTags.ANETCODE, details.RsltCodeName);
                    _fields.SafeSet(XmlTags.ANETMSG, details.Msg);
                    _fields.SafeSet(XmlTags.ANETDIRECTRESPONSE, details.DirectResponse);
                }

                /// <summary>
                /// The Factory gets only these tags plus the account-id tag that AspServerEntryBase
                /// appends.
                /// </summary>
                public AuthorizeAndCapture(FactoryParam f) : base(new Factory(Audit.EntryTypes.AnetAuthorizeAndCapture, f,
                    XmlTags.AMOUNT, XmlTags.CCLAST4, XmlTags.ANETCODE, XmlTags.ANETMSG, XmlTags.ANETDIRECTRESPONSE)) {
                }
            }
        }
    }
}
