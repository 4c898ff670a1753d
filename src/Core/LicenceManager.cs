/*
 * Wraps licence registration, unregistration and state lookup against a remote client: each call
 * builds a new form with the fixed API key and this instance's key, then awaits the matching
 * client method.
 */
using DeviceId;
using DeviceId.Encoders;
using DeviceId.Formatters;
using Dorrovia.Services;
using System.Threading.Tasks;

namespace Dorrovia.Core
{
    class LicenceManager
    {
        private const string ApiKey = "YOUR_API_KEY";

        private readonly string _key;
        private readonly OpenApiClient _client;

        public async Task RegistAsync()
        {
            var form = new ManageForm() { ApiKey = ApiKey, Key = _key };
            await _client.RegistAsync(form);
        }

        public async Task UnregistAsync()
        {
            var form = new ManageForm() { ApiKey = ApiKey, Key = _key };
            await _client.UnregistAsync(form);
        }

        /// <summary>
        /// Passes back the state the client reports for the same key that registration sends.
        /// </summary>
        public async Task<StateInfo> GetStateAsync()
        {
            var form = new ManageForm() { ApiKey = ApiKey, Key = _key };
            return await _client.GetStateAsync(form);
        }
    }
}
