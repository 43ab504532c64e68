/*
 * Round-trips audit trail entries through their XML. Each test builds an entry, writes it with
 * ToXml and reads it back, mostly through EntryBase.Instantiate with the entry type, then checks
 * the typed result and its values. Instantiate returns null rather than throwing when the XML does
 * not fit the type, and the last test pins which mismatches do that.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Cloud.AuditTrail;
using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.Common.DB;
using PRIRONOR.Cloud.Common.DB.ModelDefs;
using Xunit;
using static PRIRONOR.Cloud.AuditTrail.Entries;

public class AuditTrailTests
{
    [Fact]
    public void ApiCallEntryKeepsOnlyAuditedKeysAndReadsBack()
    {
        var kvd = new KeyValDictionary();
        kvd.Add(ApiDefs.Keys.email, "a@b.c");
        // The password value must not reach the XML, while the email survives and reads back by
        // its key name.
        kvd.Add(ApiDefs.Keys.password, "secret");
        string xml = new Api.Fcn(ApiDefs.Fcns.Login, CloudResult.Success, kvd).ToXml();
        Assert.DoesNotContain("secret", xml);

        var back = Assert.IsType<Api.Fcn>(EntryBase.Instantiate(Audit.EntryTypes.ApiFcn, xml));
        Assert.Equal(ApiDefs.Fcns.Login, back.ApiFcn);
        Assert.Equal(CloudResult.Success, back.Result);
        Assert.Equal("a@b.c", back.KvdValue("email"));
    }

    [Fact]
    public void DbOpEntryReadsBackAsItsType()
    {
        string xml = new DbOp.Account.Deactivate(42, DbOp.Account.Deactivate.Reason.CCChargeFail, "raw").ToXml();
        var back = Assert.IsType<DbOp.Account.Deactivate>(EntryBase.Instantiate(Audit.EntryTypes.AccountDeactivate, xml));
        Assert.Equal(Audit.EntryTypes.AccountDeactivate, back.EntryType);
        Assert.Equal(42, back.AccountId);
        // The reason enum reads back as a field named "reason" that holds the member's name,
        // CCChargeFail, not its number.
        Assert.Contains(new KeyValuePair<string, string>("reason", "CCChargeFail"), back.Fields);
    }

    [Fact]
    public void ChargeEntryReadsBackAmountAndAccount()
    {
        var details = new Anet.ResponseDetails { RsltCodeName = "Ok", Msg = "approved", DirectResponse = "1|1" };
        // This entry reads back through its own FromXml, not Instantiate, and both 7 and 12.5 must
        // survive unchanged.
        var back = Anet.AuthorizeAndCapture.FromXml(new Anet.AuthorizeAndCapture(7, 12.5, "1234", details).ToXml());
        Assert.Equal(7, back.AccountId);
        Assert.Equal(12.5, back.Amount);
    }

    [Fact]
    public void InstantiateRejectsWrongRootMissingOrExtraneousFields()
    {
        string kill = new DbOp.Account.Kill(5).ToXml();
        Assert.Null(EntryBase.Instantiate(Audit.EntryTypes.AccountCreate, kill));                       // wrong root tag
        Assert.Null(EntryBase.Instantiate(Audit.EntryTypes.AccountKill, "<AccountKill />"));             // acctid missing
        // An extra element such as x makes the entry fail to load, even with AcctId present.
        Assert.Null(EntryBase.Instantiate(Audit.EntryTypes.AccountKill, "<AccountKill><AcctId>5</AcctId><x>1</x></AccountKill>"));
        Assert.Null(EntryBase.Instantiate(Audit.EntryTypes.AlarmTriggered, "<AlarmTriggered />"));       // no factory for it

        // billing updates take any extra fields
        var upd = new DbOp.Account.BillingInfoUpdate(5, new Dictionary<string, string> { { "zip", "12345" } }).ToXml();
        // Here the extra zip field is accepted, so the entry still loads with account 5.
        var back = Assert.IsType<DbOp.Account.BillingInfoUpdate>(EntryBase.Instantiate(Audit.EntryTypes.AccountBillingInfoUpdate, upd));
        Assert.Equal(5, back.AccountId);
    }
}
