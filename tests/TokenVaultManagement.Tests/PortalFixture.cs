using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using TokenVaultManagement.Controllers;

namespace TokenVaultManagement.Tests;

/// <summary>
/// The admin API stand-in on a real port, since the helpers make their own HttpClient, and the
/// portal as Program.cs joins it, pointed at the stand-in; shared by every test of the collection.
/// </summary>
public class PortalFixture : IDisposable
{
    public WebApplicationFactory<AdminApi> Api { get; } = new();
    public WebApplicationFactory<HomeController> Portal { get; }

    public PortalFixture()
    {
        Api.UseKestrel(0);
        Api.StartServer();
        var address = Api.CreateClient().BaseAddress!.ToString().TrimEnd('/');
        Portal = new WebApplicationFactory<HomeController>().WithWebHostBuilder(b => b.UseSetting("SelleDexAdminAPI", address));
    }

    /// <summary>A browser of its own: it keeps its session cookie and does not follow redirects.</summary>
    public HttpClient Browser() => Portal.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });

    /// <summary>A helper built as the controllers build it, from the portal's configuration and environment.</summary>
    public T Helper<T>() => ActivatorUtilities.CreateInstance<T>(Portal.Services);

    public void Dispose()
    {
        Portal.Dispose();
        Api.Dispose();
    }
}

[CollectionDefinition("portal")]
public class PortalCollection : ICollectionFixture<PortalFixture> { }
