/*
 * Audit defines the enums that tag audit entries: Sources names where an entry came from, and
 * EntryTypes names the event. EntryTypes groups its values in numeric bands by area, with gaps
 * between them: the 10s for accounts, the 20s for users, the 30s for payments and the 50s for
 * alarms.
 */
namespace PRIRONOR.Cloud.Common.DB.ModelDefs
{
    public class Audit
    {
        public enum Sources { Unknown = 0, MT4 = 1, PiRelay = 2, Browser = 3, BasicApp = 4, DB = 5, FacilitiesUI = 6, FacilitiesApp=7, Billing=8, TwxtToSqlMigrator=9 };
        public enum EntryTypes {
            Unknown=0,
            // basic api fcns
            ApiFcn = 1,
            // address book
            AccountCreate = 10,
            AccountKill = 11,
            AccountDeactivate = 13,
            AccountBillingInfoUpdate = 15,
            //user
            UserCreate = 20,
            UserKill = 21,
            UserMigration = 22,
            // payment
            AnetAuthorizeAndCapture = 30,
            AnetAuthorizeCard = 31,
            AnetChangeCard = 32,
            // relay
            TwxAccountDisabled = 40,
            // alarm
            AlarmTriggered = 50,
            AlarmCleared = 51,
            // relay
            RelayUpdated = 60,
        };

        public Audit() { }

    }
}
