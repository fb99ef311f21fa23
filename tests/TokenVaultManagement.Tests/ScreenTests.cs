/*
 * Drives the MVC pages through a browser-like client from the fixture. Sign-in and the chosen
 * merchant live in session, so every request in a test must reuse the same client. The asserts
 * read Location headers and expect a Redirect status, so the client returns redirects instead of
 * following them. Pages are checked by matching fragments of the rendered HTML.
 */
using System.Diagnostics.Metrics;
using System.Net;

namespace TokenVaultManagement.Tests;

[Collection("portal")]
public class ScreenTests(PortalFixture fixture)
{
    /// <summary>
    /// The field names Username and Pwd must match the login form's inputs, or model binding leaves
    /// them empty.
    /// </summary>
    static FormUrlEncodedContent Form(string username, string pwd) => new(new Dictionary<string, string> { ["Username"] = username, ["Pwd"] = pwd });

    /// <summary>A browser signed in with the seeded admin that has chosen the second merchant.</summary>
    async Task<HttpClient> SignedIn()
    {
        var browser = fixture.Browser();
        // The cookie set by this post carries the session that every later request depends on.
        await browser.PostAsync("/Home/LoginAction", Form("admin", "admin123"));
        await browser.GetStringAsync("/");
        // Home is loaded once plainly and then with merchantId=2; the choice stays in the session
        // for the vault pages.
        await browser.GetStringAsync("/?merchantId=2");
        return browser;
    }

    [Fact]
    public async Task SignInLandsOnHomeAndAnEmptyPasswordComesBackToTheForm()
    {
        var browser = fixture.Browser();
        Assert.Contains("name=\"Pwd\"", await browser.GetStringAsync("/Home/Login"));

        var refused = await browser.PostAsync("/Home/LoginAction", Form("admin", ""));
        // An empty password sends the browser back to the login form rather than home.
        Assert.Equal("/Home/Login", refused.Headers.Location!.OriginalString);

        var signedIn = await browser.PostAsync("/Home/LoginAction", Form("admin", "admin123"));
        Assert.Equal("/", signedIn.Headers.Location!.OriginalString);
    }

    [Fact]
    public async Task HomeListsTheMerchantsAndMarksTheChosenOne()
    {
        var browser = fixture.Browser();
        // Before sign-in, home renders its empty-merchant message instead of failing.
        Assert.Contains("No merchants to show", await browser.GetStringAsync("/"));

        await browser.PostAsync("/Home/LoginAction", Form("admin", "admin123"));
        var first = await browser.GetStringAsync("/");
        Assert.Contains("Harbour Shop", first);
        Assert.Contains("<a href=\"/?merchantId=2\">Choose</a>", first);
        // On the first visit merchant 1 is selected and a Choose link is offered for merchant 2;
        // after choosing 2 the selection and the link swap.
        Assert.Contains("<option value=\"1\" selected=\"selected\">Harbour Shop</option>", first);

        var second = await browser.GetStringAsync("/?merchantId=2");
        Assert.Contains("<a href=\"/?merchantId=1\">Choose</a>", second);
        Assert.Contains("<option value=\"2\" selected=\"selected\">River Books</option>", second);
    }

    [Fact]
    public async Task VaultsAreThoseOfTheChosenMerchant()
    {
        var page = await (await SignedIn()).GetStringAsync("/Vault");
        Assert.Contains("<a href=\"/Vault/Fields/3\">Members</a>", page);
        Assert.Contains("<a href=\"/Vault/Fields/4\">Orders</a>", page);
        // Only vaults of merchant 2 are listed; a vault named "Cards" must not appear.
        Assert.DoesNotContain("Cards", page);
    }

    [Fact]
    public async Task VaultPagesLeaveNoConnectionToTheApiOpen()
    {
        long open = 0;
        using var listener = new MeterListener();
        // Only the Kestrel active-connections counter is enabled; every other published instrument
        // is ignored.
        listener.InstrumentPublished = (instrument, l) => { if (instrument.Name == "kestrel.active_connections") l.EnableMeasurementEvents(instrument); };
        // Each measurement is a +1 or −1 change, and the sum is kept with Interlocked because
        // callbacks may arrive on other threads.
        listener.SetMeasurementEventCallback<long>((_, change, _, _) => Interlocked.Add(ref open, change));
        listener.Start();

        var browser = await SignedIn();
        await browser.GetStringAsync("/Vault");
        await browser.GetStringAsync("/Vault/Fields/3");
        // Connections close asynchronously, so the test polls up to 50 times at 100 ms, about five
        // seconds, before expecting zero.
        for (var i = 0; i < 50 && Interlocked.Read(ref open) > 0; i++) await Task.Delay(100);
        Assert.Equal(0, Interlocked.Read(ref open));
    }

    [Fact]
    public async Task FieldsShowTheVaultAndLinkEachFieldsMasksAndUsers()
    {
        var page = await (await SignedIn()).GetStringAsync("/Vault/Fields/3");
        Assert.Contains("<td>Member national ids</td>", page);
        // Each field row links to its masks and users pages, passing the vault id in the path and
        // the field id in the query.
        Assert.Contains("<a href=\"/Vault/Masks/3?field_id=4\">Masks</a> <a href=\"/Vault/Users/3?field_id=4\">Users</a>", page);
        Assert.Contains("<a href=\"/Vault/Masks/3?field_id=5\">Masks</a>", page);
    }

    [Fact]
    public async Task MasksAreThoseOfTheChosenFieldOnly()
    {
        var page = await (await SignedIn()).GetStringAsync("/Vault/Masks/3?field_id=4");
        Assert.Contains("<td>first letter</td>", page);
        Assert.Contains("<td>unique hash</td>", page);
        // A mask belonging to another field must be absent.
        Assert.DoesNotContain("domain only", page);
    }

    [Fact]
    public async Task UsersAreThePermissionsOnTheChosenFieldOnly()
    {
        var page = await (await SignedIn()).GetStringAsync("/Vault/Users/3?field_id=4");
        Assert.Contains("<td>Bob Lin</td>", page);
        Assert.Contains("<td>admin</td>", page);
        // Only users with a permission on field 4 are shown.
        Assert.DoesNotContain("Alice", page);
    }

    [Fact]
    public async Task PrivacyAndErrorPagesOpen()
    {
        var browser = fixture.Browser();
        Assert.Contains("<h1>Privacy</h1>", await browser.GetStringAsync("/Home/Privacy"));
        // The error page must render a non-empty request id inside a code element.
        Assert.Matches("Request ID: <code>[^<]+</code>", await browser.GetStringAsync("/Home/Error"));
    }

    [Fact]
    public async Task VaultPagesGoBackHomeBeforeSignIn()
    {
        var browser = fixture.Browser();
        // Every vault page redirects to home before sign-in, including ones with a field_id query.
        foreach (var page in new[] { "/Vault", "/Vault/Fields/3", "/Vault/Masks/3?field_id=4", "/Vault/Users/3?field_id=4" })
        {
            var response = await browser.GetAsync(page);
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Equal("/", response.Headers.Location!.OriginalString);
        }
    }
}
