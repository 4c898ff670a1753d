/*
 * Hosts the web page in a WebView2 control and prints the carts the page posts back. The
 * constructor reads the printing and display settings from appSettings into fields, then starts
 * InitializeAsync. That method readies the browser, registers the message handler and a startup
 * script, and navigates with the text size and theme as query codes. Each message that has a
 * "data" property is deserialized into CartInfo items and sent to TicketPrint with the selected
 * page setting and printer.
 */
using Microsoft.Web.WebView2.Core;
using Dorrovia.Core;
using Dorrovia.Entities;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text.Json;
using System.Windows;

namespace Dorrovia
{
    public partial class WebViewWindow : Window
    {
        private readonly Configuration _config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        /// <summary>
        /// Serves only to hold the deserialized Settings1; none of its other members are read here.
        /// </summary>
        private readonly SettingsInfo _settings = new SettingsInfo();

        private string _deviceName = "";
        /// <summary>
        /// These defaults stay if SettingFileRead fails partway, since each field is overwritten
        /// only once its own line succeeds.
        /// </summary>
        private string _textSize = "Large";
        private string _theme = "Dark";
        private Settings? _settings1;
        private string _printerName = "";
        private PageSetting? _pageSetting;

        public WebViewWindow()
        {
            InitializeComponent();

            SettingFileRead();
            // Not awaited: the constructor returns at the first await, and the rest of the setup
            // continues later on the UI thread.
            InitializeAsync();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void SettingFileRead()
        {
            try
            {
                // A missing settings1 or pc_name key makes the indexer return null and .Value
                // throw; the catch shows the error, and the fields not yet read keep their
                // defaults.
                _settings.Settings1 = JsonSerializer.Deserialize<Settings>(_config.AppSettings.Settings["settings1"].Value) ?? new Settings();
                _deviceName = _config.AppSettings.Settings["pc_name"].Value;
                _textSize = _config.AppSettings.Settings["text_size"]?.Value ?? "Large";
                _theme = _config.AppSettings.Settings["theme"]?.Value ?? "Dark";
                _settings1 = _settings.Settings1;
                _printerName = _settings.Settings1.PrinterName;
                // Null when no page setting is marked selected; PrintCarts then falls back to a
                // new PageSetting.
                _pageSetting = _settings.Settings1.PageSettings.FirstOrDefault(x => x.IsSelected);
            }
            catch (Exception ex)
            {
                MessageBox.Show("설정 파일을 읽는 중 오류 발생: " + ex.Message, "오류", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private async void InitializeAsync()
        {
            if (webView.CoreWebView2 == null)
            {
                await webView.EnsureCoreWebView2Async();
            }

            // 캐시 정리
            await webView.CoreWebView2.Profile.ClearBrowsingDataAsync(CoreWebView2BrowsingDataKinds.CacheStorage);

            webView.CoreWebView2.WebMessageReceived += PrintCarts;

            // For example, Medium and Light give ?s=m&t=w, and unrecognized values fall back to l
            // and b.
            string textSizeCode = _textSize switch
            {
                "Small" => "s",
                "Medium" => "m",
                "Large" => "l",
                _ => "l"
            };

            string themeCode = _theme switch
            {
                "Dark" => "b",
                "Light" => "w",
                _ => "b"
            };

            // Awaited before Source is set, so the flags are already defined in the first document
            // the page loads.
            await DoScript();

            string url = $"{Legacy.Const.Domain}?s={textSizeCode}&t={themeCode}";
            webView.Source = new Uri(url);
        }

        /// <summary>
        /// Tells the page that it runs inside the program; InitializeAsync registers it before the
        /// first navigation.
        /// </summary>
        private async Task DoScript()
        {
            string useMenuSbs = "true";
            string useMenuSmp = "false";
            string script = "window.WebView = true;" +
                "window.UserOffMode = true;" +
                "window.UseMenuSbs = " + useMenuSbs + ";" +
                "window.UseMenuSmp = " + useMenuSmp + ";";

            await webView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(script);
        }

        private void PrintCarts(object? sender, CoreWebView2WebMessageReceivedEventArgs args)
        {
            // The message must be a JSON object in string form; only its "data" property is used,
            // and a message without it is ignored.
            using var document = JsonDocument.Parse(args.TryGetWebMessageAsString());
            var json = document.RootElement;
            if (!json.TryGetProperty("data", out var dataJson))
                return;

            var carts = JsonSerializer.Deserialize<List<CartInfo>>(dataJson.ToString());
            if (carts == null) return;

            // Falls back to defaults when the settings gave no selected page setting or could not
            // be read.
            var pageSetting = _pageSetting ?? new PageSetting();
            var printer = new TicketPrint(pageSetting, _printerName)
            {
                DeviceName = _deviceName,
                MarkingType = _settings1?.MarkingType ?? MarkingType.Rectangle,
                MarkHRate = _settings1?.MarkHRate ?? 1.0,
                MarkWRate = _settings1?.MarkWRate ?? 1.0
            };
            printer.Print(carts);
        }

    }
}
