using System;
using System.Collections.Generic;

namespace Dorrovia.Services
{
    /// <summary>
    /// What every licence request sends: the program's API key and this PC's key.
    /// </summary>
    public class ManageForm
    {
        public string ApiKey { get; set; } = "";
        public string Key { get; set; } = "";
    }

    /// <summary>
    /// LicenceState 0 is a valid licence; any other value has the program close.
    /// </summary>
    public class StateInfo
    {
        public int LicenceState { get; set; }
        public string ManageKey { get; set; } = "";
    }

    public class NoticeListResponse
    {
        public List<NoticeListItem> Posts { get; set; } = [];
        public Pagination? Pagination { get; set; }
    }

    public class Pagination
    {
        public int CurrentPage { get; set; }
        public int TotalPages { get; set; }
    }

    /// <summary>
    /// SettingsPopup's notice list shows these properties as its columns.
    /// </summary>
    public class NoticeListItem
    {
        public int Id { get; set; }
        public string Title { get; set; } = "";
        public DateTime PostedAt { get; set; }
    }
}
