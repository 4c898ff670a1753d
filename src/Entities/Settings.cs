/*
 * Defines the saved settings for one printing setup and the editable page layouts inside it.
 * Settings holds the printer choice, marking style, mark scale rates and a list of PageSetting
 * layouts, and its JsonIgnore members are runtime-only. PageSetting keeps its stored values apart
 * from Temp copies used while a row is edited. StartEdit copies the stored values into the Temp
 * properties, CommitEdit copies them back, and CancelEdit discards them. Only the Temp and
 * IsEditing properties raise PropertyChanged, so bound controls refresh while editing.
 */
using Dorrovia.Legacy;
using System.Collections.Generic;
using System.ComponentModel;
using System.Printing.IndexedProperties;
using System.Text.Json.Serialization;
using static Dorrovia.Legacy.Const;

namespace Dorrovia.Entities
{
    public class Settings
    {
        public bool IsEnabled { get; set; }
        public MarkingType MarkingType { get; set; }
        /// <summary>
        /// The printer list is excluded from serialization, so a loaded Settings starts with an
        /// empty list; only PrinterName is stored.
        /// </summary>
        [JsonIgnore]
        public List<string> Printers { get; set; } = [];
        public string PrinterName { get; set; } = "";
        /// <summary>
        /// The 설명 box's text, saved with the settings.
        /// </summary>
        public string DescriptionTextBoxText { get; set; } = "";
        public List<PageSetting> PageSettings { get; set; } = [];
        /// <summary>
        /// Both rates default to 1, the full mark size, when they are absent from the saved data.
        /// </summary>
        public double MarkHRate { get; set; } = 1;
        public double MarkWRate { get; set; } = 1;
    }
    /// <summary>
    /// A page layout with margins, orientation and direction, plus edit-time copies of the same
    /// values for inline editing.
    /// </summary>
    public class PageSetting : INotifyPropertyChanged
    {
        public string Name { get; set; } = "";
        public bool IsSelected { get; set; }
        public double LeftMargin { get; set; }
        public double TopMargin { get; set; }
        public PageOrientation Orientation { get; set; }
        public PageDirection Direction { get; set; }

        /// <summary>
        /// What the 추천 모델 list shows for a model.
        /// </summary>
        [JsonIgnore]
        public string DisplayText => Name;

        /// <summary>
        /// The backing fields let each setter compare before assigning, so setting the same value
        /// raises no PropertyChanged.
        /// </summary>
        private bool _isEditing;

        [JsonIgnore]
        public bool IsEditing
        {
            get => _isEditing;
            set
            {
                if (_isEditing != value)
                {
                    _isEditing = value;
                    OnPropertyChanged(nameof(IsEditing));
                }
            }
        }

        private string _tempName = "";

        [JsonIgnore]
        public string TempName
        {
            get => _tempName;
            set
            {
                if (_tempName != value)
                {
                    _tempName = value;
                    OnPropertyChanged(nameof(TempName));
                }
            }
        }

        private double _tempLeftMargin;

        [JsonIgnore]
        public double TempLeftMargin
        {
            get => _tempLeftMargin;
            set
            {
                if (_tempLeftMargin != value)
                {
                    _tempLeftMargin = value;
                    OnPropertyChanged(nameof(TempLeftMargin));
                }
            }
        }

        private double _tempTopMargin;

        [JsonIgnore]
        public double TempTopMargin
        {
            get => _tempTopMargin;
            set
            {
                if (_tempTopMargin != value)
                {
                    _tempTopMargin = value;
                    OnPropertyChanged(nameof(TempTopMargin));
                }
            }
        }

        private PageOrientation _tempOrientation;

        [JsonIgnore]
        public PageOrientation TempOrientation
        {
            get => _tempOrientation;
            set
            {
                if (_tempOrientation != value)
                {
                    _tempOrientation = value;
                    OnPropertyChanged(nameof(TempOrientation));
                }
            }
        }

        private PageDirection _tempDirection;

        [JsonIgnore]
        public PageDirection TempDirection
        {
            get => _tempDirection;
            set
            {
                if (_tempDirection != value)
                {
                    _tempDirection = value;
                    OnPropertyChanged(nameof(TempDirection));
                }
            }
        }

        /// <summary>
        /// Sets IsEditing first and then copies each stored value into its Temp property. A handler
        /// reacting to IsEditing therefore still sees the previous Temp values.
        /// </summary>
        public void StartEdit()
        {
            IsEditing = true;
            TempName = Name;
            TempLeftMargin = LeftMargin;
            TempTopMargin = TopMargin;
            TempOrientation = Orientation;
            TempDirection = Direction;
        }

        /// <summary>
        /// Does nothing unless an edit is open. Otherwise it writes every Temp value back to its
        /// stored property and closes the edit.
        /// </summary>
        public void CommitEdit()
        {
            if (IsEditing)
            {
                Name = TempName;
                LeftMargin = TempLeftMargin;
                TopMargin = TempTopMargin;
                Orientation = TempOrientation;
                Direction = TempDirection;
                IsEditing = false;
            }
        }

        /// <summary>
        /// Resets the Temp values to the stored ones, so controls bound to them show the unchanged
        /// data; the stored values are never touched here.
        /// </summary>
        public void CancelEdit()
        {
            if (IsEditing)
            {
                TempName = Name;
                TempLeftMargin = LeftMargin;
                TempTopMargin = TopMargin;
                TempOrientation = Orientation;
                TempDirection = Direction;
                IsEditing = false;
            }
        }
        /// <summary>
        /// Static, so every PageSetting exposes the same Const.RecommendedModels value.
        /// </summary>
        [JsonIgnore]
        public static List<PageSetting> RecommendedModels => Const.RecommendedModels;

        /// <summary>
        /// The choices of the layout rows' combo boxes: one item per enum value, VALUE the value
        /// and LABEL its name.
        /// </summary>
        public static List<object> OrientationTypes { get; } = EnumItems<PageOrientation>();
        public static List<object> DirectionTypes { get; } = EnumItems<PageDirection>();

        /// <summary>
        /// Builds each list once, when the static properties initialize, with one item per defined
        /// enum value sorted by underlying value. The items are anonymous objects, so bindings must
        /// use the VALUE and LABEL property names.
        /// </summary>
        private static List<object> EnumItems<T>() where T : struct, Enum =>
            Enum.GetValues<T>().Select(value => (object)new { VALUE = value, LABEL = value.ToString() }).ToList();

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// The setters pass nameof explicitly; CallerMemberName fills in the name only when the
        /// argument is omitted.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
