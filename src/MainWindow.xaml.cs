/*
 * Runs the application's main window and its licence and notice checks around a shared exe
 * configuration snapshot. The constructor loads that configuration, builds a ServiceManager for
 * AppSettings.Host, puts the assembly version in the title and prepares an hourly timer. On load
 * the window starts the update check, registers with the service and reads the licence state,
 * closing if the state is not 0. It then starts the timer, which repeats the same state check
 * every hour, and shows a NoticePopup when the stored notice number differs from
 * Const.LastNoticeNumber. The settings dialog opens only after a password check, and the
 * configuration is reopened once that dialog closes.
 */
using Dorrovia.Core;
using Dorrovia.Legacy;
using System;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Dorrovia
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Read by the password check and the notice check, and replaced after the settings dialog
        /// closes, so it is not readonly.
        /// </summary>
        private Configuration _config;

        private readonly ServiceManager _serviceManager;
        private readonly DispatcherTimer _timer;

        public MainWindow()
        {
            _config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            _serviceManager = new ServiceManager(AppSettings.Host);

            InitializeComponent();

            var version = Assembly.GetExecutingAssembly().GetName().Version;
            Title = $"{AppSettings.Application} Ver.{version}";

            // Created here but only started in Window_Loaded, after the first licence check has
            // run.
            _timer = new DispatcherTimer
            {
                Interval = TimeSpan.FromHours(1),
            };
            _timer.Tick += Timer_Tick;
        }

        private void StartButton_Click(object sender, RoutedEventArgs e)
        {
            new WebViewWindow
            {
                Owner = this
            }.ShowDialog();
        }

        private void SettingsButton_Click(object sender, RoutedEventArgs e)
        {
            var passwordsPopup = new PasswordsPopup
            {
                Owner = this,
            };

            bool? result = passwordsPopup.ShowDialog();

            // Only an explicit false cancels, so a true result goes on to the password check.
            if (result == false) return;

            // Compares the entered text with the value AppSettings.UnprotectPassword returns for
            // the stored "passwords" setting; any difference stops here without opening settings.
            if (AppSettings.UnprotectPassword(_config.AppSettings.Settings["passwords"].Value) != passwordsPopup.Passwords)
            {
                MessageBox.Show("비밀번호가 일치하지 않습니다.");
                return;
            }

            new SettingsPopup
            {
                Owner = this,
            }.ShowDialog();

            // Reloads from disk so later reads of _config, such as last_notice_number, use the
            // file as it stands after the settings dialog closes.
            _config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        }
        private static void OpenInBrowser(string url)
        {
            // UseShellExecute lets the operating system open the URL with its default handler, not
            // as an executable path.
            var psi = new ProcessStartInfo(url)
            {
                UseShellExecute = true
            };
            Process.Start(psi);
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            AutoUpdaterDotNET.AutoUpdater.Start("https://service.example/updates/Dorrovia.xml");

            try
            {
                await _serviceManager.RegistAsync();

                // Any state other than 0 counts as expired; an exception in registration or this
                // call is swallowed, and the window stays open.
                var state = await _serviceManager.GetStateAsync();

                if (state.LicenceState != 0)
                {
                    MessageBox.Show("라이선스가 만료되었습니다.");
                    Close();
                }
            }
            catch
            {

            }

            _timer.Start();

            // 공지사항 팝업 체크 및 표시
            CheckAndShowNoticePopup();
        }

        /// <summary>
        /// 프로그램 시작 시 공지사항 팝업 체크 및 표시
        /// </summary>
        private void CheckAndShowNoticePopup()
        {
            try
            {
                // AppSettings에서 마지막 확인한 공지사항 번호 가져오기
                var lastNoticeNumberSetting = _config.AppSettings.Settings["last_notice_number"];
                // Stays 0 when the setting is missing or not a number, because TryParse writes 0
                // on failure; the popup then shows unless Const.LastNoticeNumber is also 0.
                int lastNoticeNumber = 0;
                
                if (lastNoticeNumberSetting != null)
                {
                    int.TryParse(lastNoticeNumberSetting.Value, out lastNoticeNumber);
                }

                // 마지막 확인한 공지번호와 다르면 팝업 표시
                if (lastNoticeNumber != Const.LastNoticeNumber)
                {
                    var noticePopup = new NoticePopup(Const.LastNoticeNumber)
                    {
                        Owner = this
                    };
                    noticePopup.ShowDialog();
                }
            }
            catch
            {
               
            }
        }

        /// <summary>
        /// Repeats the load-time licence check each hour; a failed request is swallowed and retried
        /// on the next tick.
        /// </summary>
        private async void Timer_Tick(object? sender, EventArgs e)
        {
            try
            {
                var state = await _serviceManager.GetStateAsync();

                if (state.LicenceState != 0)
                {
                    MessageBox.Show("라이선스가 만료되었습니다.");
                    Close();
                }
            }
            catch
            {

            }
        }
    }
}
