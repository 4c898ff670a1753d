/*
 * Shows one server-hosted notice page in a WebView2 control and can record that notice number as
 * last_notice_number in the exe configuration, which MainWindow compares on startup to decide
 * whether to show the popup. The constructor hides the record button when asked, then starts
 * loading the page without waiting for it. Recording saves the configuration and closes the window
 * with a true result, while the close button returns false.
 */
using Microsoft.Web.WebView2.Core;
using System;
using System.Configuration;
using System.Windows;

namespace Dorrovia
{
    public partial class NoticePopup : Window
    {
        private readonly int _noticeNumber;
        private readonly bool _showDontShowAgainButton;
        /// <summary>
        /// Opened when the popup is created, as a separate object from the one MainWindow holds;
        /// saving it writes to the same exe configuration file.
        /// </summary>
        private readonly Configuration _config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

        public NoticePopup(int noticeNumber) : this(noticeNumber, true)
        {
        }

        public NoticePopup(int noticeNumber, bool showDontShowAgainButton)
        {
            InitializeComponent();

            _noticeNumber = noticeNumber;
            _showDontShowAgainButton = showDontShowAgainButton;
            
            // 스플래시에서 호출될 때 다시보지 않기 버튼 숨김
            dontShowAgainButton.Visibility = _showDontShowAgainButton ? Visibility.Visible : Visibility.Collapsed;
            
            // Fire-and-forget, so the constructor returns before the page loads and any error
            // appears later as a message box.
            InitializeAsync();
        }

        private async void InitializeAsync()
        {
            try
            {
               
                if (webView.CoreWebView2 == null)
                {

                    // Creates the browser core only when it does not exist yet.
                    await webView.EnsureCoreWebView2Async();
                }

                if (webView.CoreWebView2 != null)
                {
                 
                    // Clears Cache API storage before navigating, so entries stored by earlier
                    // visits are not reused.
                    await webView.CoreWebView2.Profile.ClearBrowsingDataAsync(CoreWebView2BrowsingDataKinds.CacheStorage);

                    // For notice 7 this appends "notice/7?HideList=true" to AppSettings.Host,
                    // which needs its own trailing slash because none is added here.
                    string url = $"{AppSettings.Host}notice/{_noticeNumber}?HideList=true";
                    webView.Source = new Uri(url);
                   
                }
                else
                {
                    MessageBox.Show("WebView2 초기화에 실패했습니다.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
              
                MessageBox.Show($"Error loading notice: {ex.Message}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void DontShowAgainButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var existingSetting = _config.AppSettings.Settings["last_notice_number"];
                
                // Adds the key on first use and overwrites it afterwards, so only one
                // last_notice_number entry exists.
                if (existingSetting == null)
                {
                    _config.AppSettings.Settings.Add("last_notice_number", _noticeNumber.ToString());
                }
                else
                {
                    existingSetting.Value = _noticeNumber.ToString();
                }

                // If saving throws, the window stays open and shows the error instead of closing.
                _config.Save();
                DialogResult = true;
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error saving settings: {ex.Message}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // A false result tells the caller that the notice was dismissed and nothing was
            // recorded.
            DialogResult = false;
            Close();
        }
    }
}
