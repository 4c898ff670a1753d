/*
 * Loads the stored settings from the executable's appSettings into one SettingsInfo, which becomes
 * the window's DataContext, and writes them back as the user edits them. Single values are saved
 * as they change (focus loss, radio checks, the two DataUpdated events), and SaveAllSettings
 * writes every key again on closing or on the save button. Once loaded, the window asks
 * ServiceManager for a state record and the first page of notices. Each notice page rebuilds the
 * pagination buttons, whose clicks load another page. Every handler shares _config and _settings,
 * so each write takes the current _settings values.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dorrovia.Entities;
using Dorrovia.Core;
using Dorrovia.Services;

namespace Dorrovia
{
    public partial class SettingsPopup : Window
    {
        /// <summary>
        /// One Configuration object is opened per window and kept, so every handler edits the same
        /// AppSettings collection and saves the same copy.
        /// </summary>
        private readonly Configuration _config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        private readonly SettingsInfo _settings = new SettingsInfo();
        private readonly ServiceManager _serviceManager = new ServiceManager(AppSettings.Host);

        public SettingsPopup()
        {
            InitializeComponent();

            // pc_name, passwords, settings1 and settings2 are indexed without a null check, so
            // these keys must already exist in the config file; only the three keys below are
            // added when absent.
            _settings.PCName = _config.AppSettings.Settings["pc_name"].Value;
            _settings.Passwords = AppSettings.UnprotectPassword(_config.AppSettings.Settings["passwords"].Value);

            // A stored JSON null deserializes to null and falls back to a default Settings; an
            // empty or malformed string throws JsonException instead.
            _settings.Settings1 = JsonSerializer.Deserialize<Settings>(_config.AppSettings.Settings["settings1"].Value) ?? new Settings();
            _settings.Settings2 = JsonSerializer.Deserialize<Settings>(_config.AppSettings.Settings["settings2"].Value) ?? new Settings();

            var lastNumberElem = _config.AppSettings.Settings["last_notice_number"];
            if (lastNumberElem == null)
            {
                // Adding the key here lets SaveAllSettings index it later without finding it
                // missing; it reaches the file at the next Save.
                _config.AppSettings.Settings.Add("last_notice_number", "0");
                lastNumberElem = _config.AppSettings.Settings["last_notice_number"];
            }
            // A stored value that is not an integer, such as "abc", yields 0.
            _settings.LastNoticeNumber = int.TryParse(lastNumberElem?.Value, out var ln) ? ln : 0;

            // PasswordBox.Password cannot be bound, so it is set by hand here and read back by
            // hand when saving.
            passwords.Password = _settings.Passwords;

            _settings.Printers = PrinterHelper.GetPrinters();

            var textSizeElem = _config.AppSettings.Settings["text_size"];
            if (textSizeElem == null)
            {
                _config.AppSettings.Settings.Add("text_size", "Large");
                textSizeElem = _config.AppSettings.Settings["text_size"];
            }
            // Any unrecognized stored value maps to Large, the same default that is written when
            // the key is missing.
            _settings.TextSize = textSizeElem?.Value switch
            {
                "Small" => TextSize.Small,
                "Medium" => TextSize.Medium,
                "Large" => TextSize.Large,
                _ => TextSize.Large,
            };

            var themeElem = _config.AppSettings.Settings["theme"];
            if (themeElem == null)
            {
                _config.AppSettings.Settings.Add("theme", "Dark");
                themeElem = _config.AppSettings.Settings["theme"];
            }
            // Any unrecognized stored value maps to Dark, matching the default added above.
            _settings.Theme = themeElem?.Value switch
            {
                "Light" => Theme.Light,
                "Dark" => Theme.Dark,
                _ => Theme.Dark,
            };

            // The radios of the stored values open checked. The context is set last, so that the
            // bindings read the settings loaded above.
            foreach (var radio in textSizePanel.Children.OfType<RadioButton>().Concat(themePanel.Children.OfType<RadioButton>()))
            {
                // Equals on boxed enums is false across enum types, so one test serves both
                // panels: a text-size radio can only match TextSize and a theme radio only Theme.
                radio.IsChecked = radio.Tag.Equals(_settings.TextSize) || radio.Tag.Equals(_settings.Theme);
            }
            DataContext = _settings;
        }

        /// <summary>
        /// Requests the given page at five notices per page, replaces Notices, copies the
        /// pagination numbers and rebuilds the buttons. Any exception is caught and dropped,
        /// leaving the list and buttons as far as they had got.
        /// </summary>
        private async Task LoadNoticesAsync(int page = 1)
        {
            try
            {
                var response = await _serviceManager.GetNoticesAsync(page, 5);

                // Clearing before the null check makes a response without posts show an empty list
                // rather than the previous page.
                _settings.Notices.Clear();
                if (response?.Posts != null)
                {
                    foreach (var post in response.Posts)
                    {
                        _settings.Notices.Add(post);
                    }
                }

                // Without pagination data the previous CurrentPage and TotalPages stay, and the
                // buttons are rebuilt from them.
                if (response?.Pagination != null)
                {
                    _settings.CurrentPage = response.Pagination.CurrentPage;
                    _settings.TotalPages = response.Pagination.TotalPages;
                }

                UpdatePaginationButtons();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds the bar from CurrentPage and TotalPages in this order: previous arrow, page 1
        /// with dots, a window of up to five numbers, dots with the last page, next arrow. Each
        /// button's Tag holds the page it opens.
        /// </summary>
        private void UpdatePaginationButtons()
        {
            paginationPanel.Children.Clear();

            // With zero or one page there is nothing to switch to; Hidden still keeps the panel's
            // space in the layout.
            if (_settings.TotalPages <= 1)
            {
                paginationPanel.Visibility = Visibility.Hidden;
                return;
            }

            paginationPanel.Visibility = Visibility.Visible;

            // 표시할 페이지 범위 계산 (현재 페이지 중심으로 5개)
            int startPage = Math.Max(1, _settings.CurrentPage - 2);
            // With CurrentPage 7 of 20 the window is 5 to 9; with CurrentPage 19 of 20 it is first
            // 17 to 20, which the step below widens to 16 to 20.
            int endPage = Math.Min(_settings.TotalPages, startPage + 4);

            // 끝 페이지 기준으로 시작 페이지 재조정
            if (endPage - startPage < 4)
            {
                // Math.Max keeps the start at 1 when there are fewer than five pages, so 3 pages
                // give 1 to 3.
                startPage = Math.Max(1, endPage - 4);
            }

            // 이전 버튼
            if (_settings.CurrentPage > 1)
            {
                var prevButton = new Button
                {
                    Content = "<",
                    Width = 30,
                    Height = 30,
                    Margin = new Thickness(2),
                    Tag = _settings.CurrentPage - 1,
                    Padding = new Thickness(0)
                };
                prevButton.Click += PageButton_Click;
                paginationPanel.Children.Add(prevButton);
            }

            // 처음 페이지
            if (startPage > 1)
            {
                var firstButton = new Button
                {
                    Content = "1",
                    Width = 30,
                    Height = 30,
                    Margin = new Thickness(2),
                    Tag = 1,
                    Padding = new Thickness(0)
                };
                firstButton.Click += PageButton_Click;
                paginationPanel.Children.Add(firstButton);

                // The dots appear only when pages are skipped; with startPage 2, the "1" button
                // sits directly before "2".
                if (startPage > 2)
                {
                    var dots = new TextBlock
                    {
                        Text = "...",
                        VerticalAlignment = VerticalAlignment.Center,
                        Margin = new Thickness(5, 0, 5, 0)
                    };
                    paginationPanel.Children.Add(dots);
                }
            }

            // 페이지 번호들
            for (int i = startPage; i <= endPage; i++)
            {
                var pageButton = new Button
                {
                    Content = i.ToString(),
                    Width = 30,
                    Height = 30,
                    Margin = new Thickness(2),
                    Tag = i,
                    Padding = new Thickness(0)
                };
                if (i == _settings.CurrentPage)
                {
                    pageButton.Background = SystemColors.HighlightBrush;
                    pageButton.Foreground = SystemColors.HighlightTextBrush;
                }
                pageButton.Click += PageButton_Click;
                paginationPanel.Children.Add(pageButton);
            }

            // 마지막 페이지
            if (endPage < _settings.TotalPages)
            {
                // With endPage 19 of 20 no page is skipped and only "20" follows; with endPage 9
                // of 20 the dots stand for pages 10 to 19.
                if (endPage < _settings.TotalPages - 1)
                {
                    var dots = new TextBlock
                    {
                        Text = "...",
                        VerticalAlignment = VerticalAlignment.Center,
                        Margin = new Thickness(5, 0, 5, 0)
                    };
                    paginationPanel.Children.Add(dots);
                }

                var lastButton = new Button
                {
                    Content = _settings.TotalPages.ToString(),
                    Width = 30,
                    Height = 30,
                    Margin = new Thickness(2),
                    Tag = _settings.TotalPages,
                    Padding = new Thickness(0)
                };
                lastButton.Click += PageButton_Click;
                paginationPanel.Children.Add(lastButton);
            }

            // 다음 버튼
            if (_settings.CurrentPage < _settings.TotalPages)
            {
                var nextButton = new Button
                {
                    Content = ">",
                    Width = 30,
                    Height = 30,
                    Margin = new Thickness(2),
                    Tag = _settings.CurrentPage + 1,
                    Padding = new Thickness(0)
                };
                nextButton.Click += PageButton_Click;
                paginationPanel.Children.Add(nextButton);
            }
        }

        /// <summary>
        /// The check skips reloading the page already shown and any Tag outside 1 to TotalPages.
        /// </summary>
        private async void PageButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.Tag is int page)
            {
                if (page != _settings.CurrentPage && page >= 1 && page <= _settings.TotalPages)
                {
                    await LoadNoticesAsync(page);
                }
            }
        }

        /// <summary>
        /// Copies the password box into _settings first, because nothing binds it, then writes
        /// every key and saves once.
        /// </summary>
        private void SaveAllSettings()
        {
            _settings.Passwords = passwords.Password;

            _config.AppSettings.Settings["pc_name"].Value = _settings.PCName;
            _config.AppSettings.Settings["passwords"].Value = AppSettings.ProtectPassword(_settings.Passwords);
            _config.AppSettings.Settings["settings1"].Value = JsonSerializer.Serialize(_settings.Settings1);
            _config.AppSettings.Settings["settings2"].Value = JsonSerializer.Serialize(_settings.Settings2);
            _config.AppSettings.Settings["text_size"].Value = _settings.TextSize.ToString();
            _config.AppSettings.Settings["theme"].Value = _settings.Theme.ToString();
            _config.AppSettings.Settings["last_notice_number"].Value = _settings.LastNoticeNumber.ToString();
            _config.Save();
        }

        /// <summary>
        /// Saving on close keeps edits even when the window is closed without pressing the save
        /// button.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            SaveAllSettings();
        }

        private void ModifyButton_Click(object sender, RoutedEventArgs e)
        {
            SaveAllSettings();
            MessageBox.Show("저장되었습니다.");
        }

        /// <summary>
        /// A failed state request is ignored, so the notices still load afterwards.
        /// </summary>
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var state = await _serviceManager.GetStateAsync();
                licence.Text = state.ManageKey;
            }
            catch
            {
            }

            await LoadNoticesAsync();
        }

        private void NoticeRow_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Opens the clicked notice by Id as a modal dialog owned by this window; errors from
            // creating or showing it are ignored.
            if (sender is DataGridRow row && row.Item is NoticeListItem notice)
            {
                try
                {
                    var noticePopup = new NoticePopup(notice.Id) { Owner = this };
                    noticePopup.ShowDialog();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Re-serializes Settings1 and saves only that key when it reports a change;
        /// Sc2_DataUpdated does the same for Settings2.
        /// </summary>
        private void Sc1_DataUpdated(object sender, EventArgs e)
        {
            _config.AppSettings.Settings["settings1"].Value = JsonSerializer.Serialize(_settings.Settings1);
            _config.Save();
        }

        private void Sc2_DataUpdated(object sender, EventArgs e)
        {
            _config.AppSettings.Settings["settings2"].Value = JsonSerializer.Serialize(_settings.Settings2);
            _config.Save();
        }

        private void pcName_LostFocus(object sender, RoutedEventArgs e)
        {
            _config.AppSettings.Settings["pc_name"].Value = _settings.PCName;
            _config.Save();
        }

        /// <summary>
        /// Passwords is copied from the box here as well, because the box has no binding.
        /// </summary>
        private void passwords_LostFocus(object sender, RoutedEventArgs e)
        {
            _settings.Passwords = passwords.Password;
            _config.AppSettings.Settings["passwords"].Value = AppSettings.ProtectPassword(_settings.Passwords);
            _config.Save();
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // The chosen radio's value is set first. A Checked event writes both values together,
            // so whichever group changed, the stored text size and theme stay in step with
            // _settings.
            if (sender is RadioButton { Tag: TextSize textSize }) _settings.TextSize = textSize;
            // A radio whose Tag is neither enum changes neither value, yet both keys are still
            // rewritten and saved.
            if (sender is RadioButton { Tag: Theme theme }) _settings.Theme = theme;
            _config.AppSettings.Settings["text_size"].Value = _settings.TextSize.ToString();
            _config.AppSettings.Settings["theme"].Value = _settings.Theme.ToString();
            _config.Save();
        }
    }
}
