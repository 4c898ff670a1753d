/*
 * Runs ServiceManager against the ApiServer process, which ApiServerFixture starts once per test
 * class on a free loopback port and kills afterwards. The tests expect a refused licence reported
 * under this PC's device key, HttpRequestException on a non-success status, and a known second
 * page of notices.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using DeviceId;
using Dorrovia.Core;
using Xunit;

namespace Dorrovia.Tests;

/// <summary>
/// Starts stubs/ApiServer, built beside the tests, on 127.0.0.1 at a free port.
/// </summary>
public sealed class ApiServerFixture : IDisposable
{
    private readonly Process _server;

    public string Host { get; }

    public ApiServerFixture()
    {
        // Port 0 lets the OS choose a free port, which is read back and then released for
        // ApiServer to bind.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Host = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
        listener.Stop();

        var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "ApiServer.dll"));
        info.ArgumentList.Add("--urls");
        info.ArgumentList.Add(Host.TrimEnd('/'));

        var listening = new TaskCompletionSource();
        _server = new Process { StartInfo = info };
        _server.OutputDataReceived += (_, e) =>
        {
            // A null line means the output ended, so the server stopped before ASP.NET Core's
            // listening message could complete the wait.
            if (e.Data == null) listening.TrySetException(new Exception("ApiServer stopped"));
            else if (e.Data.Contains("Now listening on")) listening.TrySetResult();
        };
        _server.Start();
        _server.BeginOutputReadLine();
        listening.Task.Wait(TimeSpan.FromSeconds(60));
    }

    public void Dispose()
    {
        _server.Kill(true);
        _server.Dispose();
    }
}

public class ServiceManagerTests(ApiServerFixture server) : IClassFixture<ApiServerFixture>
{
    [Fact]
    public async Task RegisteredPcIsRefusedUnderItsOwnKey()
    {
        var serviceManager = new ServiceManager(server.Host);

        await serviceManager.RegistAsync();
        var state = await serviceManager.GetStateAsync();

        // The same recipe that ServiceManager builds its key by.
        var key = new DeviceIdBuilder()
                .OnWindows(windows => windows
                    .AddWindowsDeviceId()
                    .AddMachineGuid()
                    .AddWindowsProductId())
                .ToString();
        Assert.NotNull(state);
        Assert.NotEqual(0, state.LicenceState);
        Assert.NotEmpty(state.ManageKey);
        Assert.Equal(key, state.ManageKey);
    }

    [Fact]
    public async Task StatusThatIsNoSuccessThrows()
    {
        // The extra segment puts every relative path under missing/, which the server maps to no
        // route, so it answers 404.
        var serviceManager = new ServiceManager(server.Host + "missing/");

        await Assert.ThrowsAsync<HttpRequestException>(serviceManager.RegistAsync);
    }

    [Fact]
    public async Task NoticesComeFiveToAPage()
    {
        var response = await new ServiceManager(server.Host).GetNoticesAsync(2, 5);

        Assert.NotNull(response?.Pagination);
        // There are five notices per page, newest first. Page 2 holding only ids 2 and 1 means
        // seven notices, and (7 + 5 - 1) / 5 gives TotalPages 2.
        Assert.Equal([2, 1], response.Posts.Select(post => post.Id));
        Assert.Equal("추천 모델 추가", response.Posts[0].Title);
        Assert.Equal((2, 2), (response.Pagination.CurrentPage, response.Pagination.TotalPages));
    }
}
