using Dorrovia.Legacy;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Dorrovia.Services
{
    /// <summary>
    /// The program's client of its own service. Paths are relative to the host, which therefore
    /// ends with '/'. A status that is not a success throws HttpRequestException.
    /// </summary>
    public class OpenApiClient
    {
        private readonly HttpClient _http;

        public OpenApiClient() : this(Const.OpenApiUri)
        {
        }

        public OpenApiClient(string host)
        {
            _http = new HttpClient { BaseAddress = new Uri(host) };
        }

        public async Task RegistAsync(ManageForm form)
        {
            var response = await _http.PostAsJsonAsync("licence/regist", form);
            response.EnsureSuccessStatusCode();
        }

        public async Task UnregistAsync(ManageForm form)
        {
            var response = await _http.PostAsJsonAsync("licence/unregist", form);
            response.EnsureSuccessStatusCode();
        }

        public async Task<StateInfo?> GetStateAsync(ManageForm form)
        {
            var response = await _http.PostAsJsonAsync("licence/state", form);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadFromJsonAsync<StateInfo>();
        }

        /// <summary>
        /// The arguments that are null are left out of the query.
        /// </summary>
        public Task<NoticeListResponse?> GetNoticesAsync(int? page, int? pageSize, string? searchType, string? searchTerm)
        {
            var query = new List<string>();
            if (page != null) query.Add($"page={page}");
            if (pageSize != null) query.Add($"pageSize={pageSize}");
            if (searchType != null) query.Add($"searchType={Uri.EscapeDataString(searchType)}");
            if (searchTerm != null) query.Add($"searchTerm={Uri.EscapeDataString(searchTerm)}");

            return _http.GetFromJsonAsync<NoticeListResponse>("notices?" + string.Join("&", query));
        }
    }
}
