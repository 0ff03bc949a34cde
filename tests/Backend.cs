using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using TrackingServer;

/// <summary>
/// A fresh TrackingServer on a free loopback port, with Location Test pointed at it, and a fresh
/// local application data folder for the settings and the file cache.
/// </summary>
public class Backend : IDisposable
{
    readonly WebApplication server;
    readonly DirectoryInfo localData = Directory.CreateTempSubdirectory();

    public Backend()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", localData.FullName);
        server = Program.Build(new[] { "--urls", "http://127.0.0.1:0" });
        server.StartAsync().Wait();
        Environment.SetEnvironmentVariable("TALDARIA_TEST_DOM", server.Urls.First());
        Taldaria.Settings.Security.Location = Taldaria.Enums.Security.location.Test;
    }

    public Store Store => server.Services.GetRequiredService<Store>();

    public void Dispose()
    {
        server.StopAsync().Wait();
        Environment.SetEnvironmentVariable("TALDARIA_TEST_DOM", null);
        localData.Delete(true);
    }
}
