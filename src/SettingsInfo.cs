/*
 * Holds two independent printer setups, each with an enabled flag, a printer name and named page
 * settings. Licence and the available printer lists are left out of JSON.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Dorrovia
{
    public class SettingsInfo
    {
        [JsonIgnore]
        public List<string> Printers
        {
            get => Settings1.Printers;
            // Assigning shares one list instance between both setups, while reading returns
            // Settings1's list.
            set => Settings1.Printers = Settings2.Printers = value;
        }
        [JsonIgnore]
        public string Licence { get; set; } = "";
        public string PCName { get; set; } = "";
        public string Passwords { get; set; } = "";
        public Settings Settings1 { get; set; } = new();
        public Settings Settings2 { get; set; } = new();
    }

    public class Settings
    {
        public bool IsEnabled { get; set; }
        [JsonIgnore]
        public List<string> Printers { get; set; } = new();

        public string PrinterName { get; set; } = "";
        public List<PageSetting> PageSettings { get; set; } = new();
    }

    public class PageSetting
    {
        public string Name { get; set; } = "";
        public bool IsSelected { get; set; }
        /// <summary>
        /// Margins are whole millimetres, which PrintCarts multiplies by 3.779527 into WPF units.
        /// </summary>
        public int LeftMargin { get; set; }
        public int TopMargin { get; set; }
        public PageOrientation Orientation { get; set; }
        /// <summary>
        /// A new PageSetting defaults to 가로 and 오른쪽, which PrintCarts prints in landscape without
        /// the 180-degree turn.
        /// </summary>
        public PageDirection Direction { get; set; }
    }
}
