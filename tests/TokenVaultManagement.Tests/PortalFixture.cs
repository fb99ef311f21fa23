using Microsoft.AspNetCore.Mvc.Testing;
using TokenVaultManagement.Controllers;

namespace TokenVaultManagement.Tests;

/// <summary>The portal as Program.cs joins it, shared by every test of the collection.</summary>
public class PortalFixture : IDisposable
{
    public WebApplicationFactory<HomeController> Portal { get; } = new();

    /// <summary>A browser of its own: it keeps its session cookie and does not follow redirects.</summary>
    public HttpClient Browser() => Portal.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });

    public void Dispose() => Portal.Dispose();
}

[CollectionDefinition("portal")]
public class PortalCollection : ICollectionFixture<PortalFixture> { }
