/*
 * Groups what the app persists: the PC name, the password text, two independent Settings sets, the
 * text size, the theme (Dark by default) and the last notice number. The JsonIgnore members hold
 * runtime state, such as the licence text, the loaded notices and their paging, which start fresh
 * on each load with paging at 1.
 */
using Dorrovia.Legacy;
using Dorrovia.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Text.Json.Serialization;

namespace Dorrovia.Entities
{
    public class SettingsInfo
    {
        public string PCName { get; set; } = "";
        public string Passwords { get; set; } = "";
        public Settings Settings1 { get; set; } = new();
        public Settings Settings2 { get; set; } = new();
        public TextSize TextSize { get; set; }
        public Theme Theme { get; set; } = Theme.Dark;
        public int LastNoticeNumber { get; set; }

        [JsonIgnore]
        public string Licence { get; set; } = "";
        [JsonIgnore]
        public List<string> Printers
        {
            get
            {
                return Settings1.Printers;
            }
            // Assigning shares one list instance between both Settings sets, so a change made
            // through either is seen by both; the getter reads Settings1's list.
            set
            {
                Settings1.Printers = value;
                Settings2.Printers = value;
            }
        }
        [JsonIgnore]
        public ObservableCollection<NoticeListItem> Notices { get; set; } = new();
        [JsonIgnore]
        public int CurrentPage { get; set; } = 1;
        [JsonIgnore]
        public int TotalPages { get; set; } = 1;
    }
}
