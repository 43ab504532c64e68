/*
 * Tests the cloud common helpers. DbAuth and UserAuth tokens go through create and parse, and
 * forged or malformed tokens must be refused. PasswordHash is checked with the right password, the
 * wrong one and an older stored hash. A ServerResult must survive JSON with its typed data, and
 * HttpRequestArgs must report a missing required key and build an encoded query. Each test builds
 * its own objects, so the tests share no state and need no order.
 */
using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.Common.DB;
using PRIRONOR.Cloud.Common.DB.ModelDefs;
using Xunit;

public class CommonTests
{
    [Fact]
    public void DbAuthTokenNamesItsClientAndRejectsForgery()
    {
        // Create builds a token for a client, and the DbAuth constructor decodes it into IsValid
        // and Client.
        var auth = new DbAuth(DbAuth.Create(DbAuth.Clients.MT4));
        Assert.True(auth.IsValid);
        Assert.Equal(DbAuth.Clients.MT4, auth.Client);
        // A token from the same encryption call but with other parts, and text that is no token at
        // all, both give IsValid false rather than throwing.
        Assert.False(new DbAuth(Cryptor.EncryptMulti("x", "not_db_auth", "MT4")).IsValid);
        Assert.False(new DbAuth("garbage").IsValid);
    }

    [Fact]
    public void UserAuthTokenCarriesTheUser()
    {
        UserAuth.Fields f;
        Assert.True(UserAuth.Parse(UserAuth.Create("a@b.c", "hash", 7, 9, UserFlags.Admin), out f));
        Assert.Equal("a@b.c", f.Email);
        Assert.Equal(7, f.AcctId.Value);
        Assert.Equal(9, f.UserId.Value);
        Assert.Equal(UserFlags.Admin, f.Flags);
        // Three parts are fewer than Create packs, so Parse returns false.
        Assert.False(UserAuth.Parse(Cryptor.EncryptMulti("only", "three", "parts"), out f));
    }

    [Fact]
    public void PasswordHashValidatesOnlyTheRightPassword()
    {
        string hash = PasswordHash.CreateHash("s3cret!");
        Assert.True(PasswordHash.ValidatePassword("s3cret!", hash));
        Assert.False(PasswordHash.ValidatePassword("s3cret", hash));
        Assert.True(int.Parse(hash.Split(':')[0]) >= 100000); // iterations enough to make a stolen hash dear to test
        var stored = new System.Security.Cryptography.Rfc2898DeriveBytes("s3cret!", new byte[24], 1000); // a hash stored with the earlier 1000
        // The stored string is iterations, salt and hash joined by colons, so ValidatePassword
        // must read 1000 from it instead of using its current count.
        Assert.True(PasswordHash.ValidatePassword("s3cret!", "1000:" + System.Convert.ToBase64String(new byte[24]) + ":" + System.Convert.ToBase64String(stored.GetBytes(24))));
    }

    [Fact]
    public void ServerResultSurvivesJsonWithItsData()
    {
        var sr = new ServerResult();
        sr.SetResult_Success(new ServerResultData.Int(42));
        var back = JsonUtil.Deserialize<ServerResult>(JsonUtil.Serialize(sr));
        Assert.Equal(CloudResult.Success, back.apirslt);
        Assert.Equal(42, ((ServerResultData.Int)back.rsltdata).Value);
        Assert.Contains("<ServerResult><![CDATA[", sr.ToXml());
    }

    [Fact]
    public void RequestArgsCheckTheFunctionsRequiredKeys()
    {
        var args = new HttpRequestArgs(ApiDefs.Keys.email, "a b@c.d");
        ApiDefs.Keys missing;
        // Login for MT4 needs a password, and the out parameter names that key while it is absent.
        Assert.False(args.HasAllRequiredKeys(ApiDefs.Fcns.Login, DbAuth.Clients.MT4, out missing));
        Assert.Equal(ApiDefs.Keys.password, missing);
        args.AddCmpXml("<x/>");
        args.Add(ApiDefs.Keys.password, "p&w");
        Assert.True(args.HasAllRequiredKeys(ApiDefs.Fcns.Login, DbAuth.Clients.MT4, out missing));
        // Keys keep the order they were added in, with spaces as plus and @ and & percent-encoded.
        // The cmpxml value is expected to be the stored value encoded once more.
        Assert.Equal("email=a+b%40c.d&cmpxml=" + System.Web.HttpUtility.UrlEncode(args.Collection["cmpxml"]) + "&password=p%26w", args.ToQueryString());
        var kvd = new KeyValDictionary();
        kvd[ApiDefs.Keys.cmpxml] = args.Collection["cmpxml"];
        // A cmpxml value copied into a KeyValDictionary decodes back to the XML given to
        // AddCmpXml.
        Assert.Equal("<x/>", kvd.GetDecodedCmpxml());
    }
}
