/*
 * Runs the API helper classes against the shared portal fixture; each test signs in as the seeded
 * admin for a token, then drives add, list, get and role calls. Success is a zero result code (the
 * string "0" on login, the integer r or R elsewhere), and refusal is any other value. Tests in the
 * "portal" collection share one fixture and xUnit runs them one at a time, so users or merchants
 * added by one test stay visible to later ones. For that reason the list assertions compare
 * against the same response's own count or use a lower bound.
 */
using TokenVaultManagement.Helper;
using TokenVaultManagement.ViewModels.Account;
using TokenVaultManagement.ViewModels.Admin;
using TokenVaultManagement.ViewModels.Merchant;
using TokenVaultManagement.ViewModels.User;

namespace TokenVaultManagement.Tests;

[Collection("portal")]
public class HelperTests(PortalFixture fixture)
{
    Task<LoginResponse> Login(string username, string pwd) =>
        fixture.Helper<AccountHelper>().LoginAPI(new LoginModel { Username = username, Pwd = pwd });

    /// <summary>
    /// Signs in again on every call; the null-forgiving operator leans on the admin login
    /// succeeding, which the first test checks.
    /// </summary>
    async Task<string> Token() => (await Login("admin", "admin123")).Token!;

    [Fact]
    public async Task LoginGivesATokenOnlyToAnEnabledAdminWithTheRightPassword()
    {
        var ok = await Login("admin", "admin123");
        Assert.Equal("0", ok.R);
        Assert.NotNull(ok.Token);

        // The three refusals are a wrong password, an empty password and correct credentials for a
        // non-admin account, so the right password alone never earns a token.
        foreach (var refused in new[] { await Login("admin", "wrong"), await Login("admin", ""), await Login("alice", "alice123") })
        {
            Assert.NotEqual("0", refused.R);
            Assert.Null(refused.Token);
        }
    }

    [Fact]
    public async Task AddAdminLetsTheUserSignInAsAdmin()
    {
        var helper = fixture.Helper<AdminHelper>();
        // The add response repeats the uid as id and the given desc, which is why one tuple checks
        // all three.
        var added = await helper.AdminAddAPI(new AdminAddModel { Token = await Token(), user = [new AdminModel { uid = 3, desc = "support" }] });
        Assert.Equal((0, 3, "support"), (added.r, added.id, added.desc));
        Assert.Equal("0", (await Login("bob", "bob123")).R);

        // An unknown uid is refused instead of being stored as an admin.
        var unknown = await helper.AdminAddAPI(new AdminAddModel { Token = await Token(), user = [new AdminModel { uid = 99 }] });
        Assert.NotEqual(0, unknown.r);
    }

    [Fact]
    public async Task AddedMerchantShowsInTheListUnderTheListNames()
    {
        var helper = fixture.Helper<MerchantHelper>();
        var token = await Token();
        var added = await helper.MerchantAddAPI(new MerchantAddModel { Token = token, data = new MerchantModel { name = "Lake Cafe", countryid = "JP" } });
        Assert.Equal(0, added.r);

        var list = await helper.MerchantListAPI(new MerchantListModel { Token = token });
        // The predicate form of Assert.Single demands exactly one listed merchant whose
        // merchant_id equals the uid returned by the add.
        var merchant = Assert.Single(list.merchants, m => m.merchant_id == added.uid);
        // The merchant type was never sent, so "retail" here is the value the service fills in.
        Assert.Equal(("Lake Cafe", "JP", "retail"), (merchant.name, merchant.country_id, merchant.merchant_type));
        Assert.NotNull(merchant.vatid_verify);
        Assert.Null(merchant.enabled_transaction);
        Assert.Equal(list.count, list.merchants.Count);

        // Start 1 and End 2 yield one item, the one at index 1 of the full list, so End is
        // exclusive; count still reports the full total rather than the page size.
        var page = await helper.MerchantListAPI(new MerchantListModel { Token = token, Start = 1, End = 2 });
        Assert.Equal((list.count, list.merchants[1].name), (page.count, Assert.Single(page.merchants).name));

        // An unknown token gets a nonzero r and no merchant list at all, not an empty one.
        var refused = await helper.MerchantListAPI(new MerchantListModel { Token = "not given out" });
        Assert.NotEqual(0, refused.r);
        Assert.Null(refused.merchants);
    }

    [Fact]
    public async Task LinkedUserGetsNewRolesAndAnUnlinkedPairIsRefused()
    {
        var helper = fixture.Helper<MerchantHelper>();
        var token = await Token();
        Assert.Equal(0, (await helper.MerchantAdduserAPI(new MerchantAdduserModel { Token = token, data = [new AdduserModel { userId = 2, merchantId = 2 }] })).r);
        // The same user with merchant 99 is refused.
        Assert.NotEqual(0, (await helper.MerchantAdduserAPI(new MerchantAdduserModel { Token = token, data = [new AdduserModel { userId = 2, merchantId = 99 }] })).r);

        Assert.Equal(0, (await helper.MerchantUserModAPI(new MerchantUserModModel { Token = token, mid = 2, uid = 2, roles = ["clerk"] })).r);
        // Roles change only for a pair linked beforehand; mid 1 with uid 3 was never linked, so
        // the call is refused.
        Assert.NotEqual(0, (await helper.MerchantUserModAPI(new MerchantUserModModel { Token = token, mid = 1, uid = 3, roles = ["clerk"] })).r);
    }

    [Fact]
    public async Task AddedUserCanBeFetchedAndItsUsernameIsNotTakenTwice()
    {
        var helper = fixture.Helper<UserHelper>();
        var token = await Token();
        // The same model is sent twice so the second add reuses the username.
        var user = new UserModel { username = "dave", password = "dave123", email_add = [new EmailAddModel { value = "dave@lake.test" }] };
        var added = await helper.UserAddAPI(new UserAddModel { Token = token, data = user });
        Assert.Equal(0, added.r);
        Assert.Equal("dave@lake.test", Assert.Single(added.verifyEmail).email);

        var got = await helper.UserGetAPI(new UserGetModel { Token = token, Uid = added.uid });
        Assert.Equal("dave", Assert.Single(got.User).username);

        Assert.NotEqual(0, (await helper.UserAddAPI(new UserAddModel { Token = token, data = user })).r);
    }

    [Fact]
    public async Task UserListMatchesTheQueryAndSlices()
    {
        var helper = fixture.Helper<UserHelper>();
        var token = await Token();
        // The query "books" matches exactly one user, and the list leaves password null.
        var byEmail = await helper.UserListAPI(new UserListModel { Token = token, Query = "books" });
        Assert.Equal((1, "bob"), (byEmail.userCount, Assert.Single(byEmail.users).username));
        Assert.Null(byEmail.users[0].password);

        // The query also matches against phone numbers, not only usernames and email.
        var byPhone = await helper.UserListAPI(new UserListModel { Token = token, Query = "0922" });
        Assert.Equal("alice", Assert.Single(byPhone.users).username);

        // An empty query matches every user; Start 1 and End 3 return indices 1 and 2. userCount
        // is only a lower bound because other tests may already have added users.
        var page = await helper.UserListAPI(new UserListModel { Token = token, Query = "", Start = 1, End = 3 });
        Assert.Equal(["alice", "bob"], page.users.Select(u => u.username));
        Assert.True(page.userCount >= 3);
    }

    [Fact]
    public async Task UserGetGivesTheUserItsRolesAndAddress()
    {
        var helper = fixture.Helper<UserHelper>();
        var token = await Token();
        var admin = await helper.UserGetAPI(new UserGetModel { Token = token, Uid = 1 });
        Assert.Equal((0, "admin", "1 Harbour Rd"), (admin.R, Assert.Single(admin.User).username, admin.Address.value));
        // Role is a list of role ids; the seeded admin holds just role 1.
        Assert.Equal([1], admin.Role);

        Assert.NotEqual(0, (await helper.UserGetAPI(new UserGetModel { Token = token, Uid = 99 })).R);
    }
}
