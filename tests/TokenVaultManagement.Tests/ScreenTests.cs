using System.Net;

namespace TokenVaultManagement.Tests;

[Collection("portal")]
public class ScreenTests(PortalFixture fixture)
{
    [Fact]
    public async Task VaultPagesGoBackHomeBeforeSignIn()
    {
        var browser = fixture.Browser();
        foreach (var page in new[] { "/Vault", "/Vault/Fields?id=1", "/Vault/Masks?id=1&field_id=1", "/Vault/Users?id=1&field_id=1" })
        {
            var response = await browser.GetAsync(page);
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Equal("/", response.Headers.Location!.OriginalString);
        }
    }
}
