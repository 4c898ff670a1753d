/*
 * Wraps OpenApiClient calls that identify this machine. The constructor builds a device key once
 * from the Windows device ID, the machine GUID and the Windows product ID. Registration,
 * unregistration and state queries each send that key with the fixed ApiKey in a new ManageForm.
 * Notice listing passes its paging and search arguments straight through without the form.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using DeviceId;
using Dorrovia.Services;

namespace Dorrovia.Core;

internal class ServiceManager
{
    private const string ApiKey = "YOUR-API-KEY";
    private readonly string _key;
    private readonly OpenApiClient _client;

    public ServiceManager(string host)
    {
        _key = new DeviceIdBuilder()
                .OnWindows(windows => windows
                    .AddWindowsDeviceId()
                    .AddMachineGuid()
                    .AddWindowsProductId())
                .ToString();
        _client = new OpenApiClient(host);
    }

    public async Task RegistAsync()
    {
        ManageForm form = new() { ApiKey = ApiKey, Key = _key};
        await _client.RegistAsync(form);
    }

    public async Task UnregistAsync()
    {
        ManageForm form = new() { ApiKey = ApiKey, Key = _key };
        await _client.UnregistAsync(form);
    }

    public async Task<StateInfo?> GetStateAsync()
    {
        ManageForm form = new() { ApiKey = ApiKey, Key = _key };
        return await _client.GetStateAsync(form);
    }

    /// <summary>
    /// Returns the client's task directly instead of awaiting it, so any failure surfaces at the
    /// caller's await.
    /// </summary>
    public Task<NoticeListResponse?> GetNoticesAsync(int? page, int? pageSize, string? searchType = null, string? searchTerm = null)
    {
        return _client.GetNoticesAsync(page, pageSize, searchType, searchTerm);
    }
}
