/*
 * Identifies this Windows machine and passes that identity, with a fixed API key, to OpenApiClient
 * to register it, unregister it or read its state.
 */
using DeviceId;
using Dorrovia.Services;
using System.Runtime.Serialization.Json;

namespace Dorrovia
{
    internal class LicenceManager
    {
        private const string ApiKey = "YOUR_API_KEY";

        /// <summary>
        /// Built once per instance from the Windows device ID, machine GUID and Windows product ID,
        /// and sent as Key in every request.
        /// </summary>
        private readonly string _key = new DeviceIdBuilder()
                .OnWindows(windows => windows
                    .AddWindowsDeviceId()
                    .AddMachineGuid()
                    .AddWindowsProductId())
                .ToString();

        private readonly OpenApiClient _client = new();

        public async Task RegistAsync()
        {
            var form = new ManageForm { ApiKey = ApiKey, Key = _key };
            await _client.RegistAsync(form);
        }

        public async Task UnregistAsync()
        {
            var form = new ManageForm { ApiKey = ApiKey, Key = _key };
            await _client.UnregistAsync(form);
        }

        public async Task<StateInfo> GetStateAsync()
        {
            var form = new ManageForm { ApiKey = ApiKey, Key = _key };
            return await _client.GetStateAsync(form);
        }
    }
}
