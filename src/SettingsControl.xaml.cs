using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dorrovia.Entities;
using Dorrovia.Core;
using System.Linq;

namespace Dorrovia
{
    public partial class SettingsControl : UserControl
    {
        public SettingsControl()
        {
            InitializeComponent();
            // An empty subscriber is attached so the handlers can raise DataUpdated without a null
            // check even when no listener is attached.
            DataUpdated += (s, e) => { };
            // The recommended list is assigned once; RecommendedModel_SelectionChanged copies
            // values from these shared instances into the input fields and never adds them to
            // PageSettings.
            recommendedModelComboBox.ItemsSource = PageSetting.RecommendedModels;
            DataContextChanged += SettingsControl_DataContextChanged;
        }

        public event EventHandler<EventArgs> DataUpdated;

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(SettingsControl));
        public string DeviceName
        {
            get { return (string)GetValue(DeviceNameProperty); }
            set { SetValue(DeviceNameProperty, value); }
        }
        public static readonly DependencyProperty DeviceNameProperty =
            DependencyProperty.Register("DeviceName", typeof(string), typeof(SettingsControl));

        private void SettingsControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the bound Settings is replaced, the add limit and the selected-first order have
            // to be recomputed for the new list.
            UpdateAddButtonState();
            SortPageSettings();
        }

        /// <summary>
        ///  라벨지 설정 활성화
        /// </summary>
        private void EnableCheckBox_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            content.IsEnabled = true;
            var setting = DataContext as Settings;
            if (setting != null)
            {
                // Re-syncs the radio buttons with the stored MarkingType, because the XAML
                // defaults always start with rectangle checked.
                rectangleRadioButton.IsChecked = setting.MarkingType == MarkingType.Rectangle;
                ellipseRadioButton.IsChecked = setting.MarkingType == MarkingType.Ellipse;
            }
            UpdateAddButtonState();
            DataUpdated(this, EventArgs.Empty);
        }

        /// <summary>
        /// 라벨지 설정 비활성화
        /// </summary>
        private void EnableCheckBox_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            content.IsEnabled = false;
            DataUpdated(this, EventArgs.Empty);
        }

        /// <summary>
        /// UserControl 로드 시 체크박스 상태에 따라 설정 영역 활성화
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // IsChecked may be null for a three-state box; only true enables the content area.
            if (enableCheckBox.IsChecked == true)
            {
                content.IsEnabled = true;
            }
            else
            {
                content.IsEnabled = false;
            }

            UpdateAddButtonState();
            SortPageSettings();
        }

        /// <summary>
        /// DataGrid 갱신
        /// </summary>
        private void SafeRefreshDataGrid()
        {
            // 현재 셀 편집 상태를 커밋 시도
            if (pageSettingsDataGrid.CurrentCell.IsValid &&
                pageSettingsDataGrid.IsKeyboardFocusWithin)
            {
                // The cell edit is committed first, then the whole row, so a value typed into an
                // in-grid TextBox reaches the PageSetting before Items.Refresh rebuilds the rows;
                // refreshing mid-edit would otherwise raise an error from the grid.
                pageSettingsDataGrid.CommitEdit();
                pageSettingsDataGrid.CommitEdit(DataGridEditingUnit.Row, true);
            }

            // DataGrid 갱신 - 백그라운드로 처리하여 UI 스레드 차단 방지
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Refresh is queued at Background priority so it runs after the commits above and
                // after pending layout and input work, rather than while the grid is still inside
                // an edit transaction.
                pageSettingsDataGrid.Items.Refresh();
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>
        /// PageSetting 리스트를 선택된 항목이 맨 위에 오도록 정렬
        /// </summary>
        private void SortPageSettings()
        {
            var setting = DataContext as Settings;
            if (setting == null) return;

            // 리스트가 비어있거나 항목이 1개뿐이면 정렬 불필요
            if (setting.PageSettings.Count <= 1) return;

            // 선택된 항목 찾기 (없으면 -1 반환)
            int selectedIndex = -1;
            for (int i = 0; i < setting.PageSettings.Count; i++)
            {
                if (setting.PageSettings[i].IsSelected)
                {
                    selectedIndex = i;
                    break;
                }
            }

            // 선택된 항목이 없거나 이미 맨 위에 있으면 정렬 불필요
            if (selectedIndex <= 0) return;

            // 선택된 항목을 맨 위로 이동
            var selectedItem = setting.PageSettings[selectedIndex];
            // Remove then Insert keeps the other items in their relative order. Example: with [A,
            // B, C*, D], selecting C gives [C, A, B, D].
            setting.PageSettings.RemoveAt(selectedIndex);
            setting.PageSettings.Insert(0, selectedItem);
            SafeRefreshDataGrid();
        }

        /// <summary>
        /// 설정 추가 버튼 활성화 상태 업데이트 (최대 5개 제한)
        /// </summary>
        private void UpdateAddButtonState()
        {
            var setting = DataContext as Settings;
            if (setting == null)
            {
                addSettingButton.IsEnabled = false;
                addSettingButton.ToolTip = null;
                return;
            }

            // Five is the cap on PageSettings; AddSettingButton_Click checks the same limit again
            // before adding.
            bool isEnabled = setting.PageSettings.Count < 5;
            addSettingButton.IsEnabled = isEnabled;

            if (!isEnabled)
            {
                addSettingButton.ToolTip = "최대 5개의 설정만 추가할 수 있습니다.";
            }
            else
            {
                addSettingButton.ToolTip = null;
            }
        }


        /// <summary>
        /// 선택 버튼 클릭 이벤트 핸들러
        /// </summary>
        private void SelectButton_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var pageSetting = button?.DataContext as PageSetting;
            if (pageSetting == null) return;

            var settings = DataContext as Settings;
            if (settings == null) return;

            // 이미 선택된 항목을 다시 클릭한 경우 해제하지 않음 (라디오 버튼 동작)
            if (pageSetting.IsSelected) return;

            // 다른 모든 항목의 선택을 해제하고, 현재 항목만 선택 상태로 설정
            foreach (var setting in settings.PageSettings)
            {
                if (setting == pageSetting)
                {
                    setting.IsSelected = true;
                }
                else
                {
                    setting.IsSelected = false;
                }
            }

            // DataGrid 갱신 및 정렬
            SortPageSettings();

            // 데이터 변경 알림
            DataUpdated(this, EventArgs.Empty);
        }

        /// <summary>
        /// 설정 항목 수정 모드 시작
        /// </summary>
        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var pageSetting = button?.DataContext as PageSetting;
            if (pageSetting == null) return;

            // 다른 모든 편집 취소
            var settings = DataContext as Settings;
            if (settings != null)
            {
                foreach (var setting in settings.PageSettings)
                {
                    // Only one row may be in edit mode; other editing rows are reverted through
                    // CancelEdit, which leaves their pending changes unsaved.
                    if (setting.IsEditing && setting != pageSetting)
                    {
                        setting.CancelEdit();
                    }
                }
            }

            pageSetting.StartEdit();
            SafeRefreshDataGrid();
        }

        /// <summary>
        /// 설정 항목 수정 완료
        /// </summary>
        private void CommitEditButton_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var pageSetting = button?.DataContext as PageSetting;
            if (pageSetting == null) return;

            pageSetting.CommitEdit();
            SafeRefreshDataGrid();

            // 데이터 변경 알림
            DataUpdated(this, EventArgs.Empty);
        }

        /// <summary>
        /// 설정 항목 수정 취소
        /// </summary>
        private void CancelEditButton_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var pageSetting = button?.DataContext as PageSetting;
            if (pageSetting == null) return;

            // No DataUpdated is raised because cancelling is meant to leave the stored values as
            // they were.
            pageSetting.CancelEdit();
            SafeRefreshDataGrid();
        }

        /// <summary>
        /// 설정 항목 삭제 버튼 클릭 이벤트 핸들러
        /// </summary>
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var pageSetting = button?.DataContext as PageSetting;
            if (pageSetting == null) return;

            var setting = DataContext as Settings;
            if (setting == null) return;

            // 목록에서 항목 제거
            setting.PageSettings.Remove(pageSetting);

            // 삭제 후 DataGrid 갱신
            SafeRefreshDataGrid();

            // 버튼 상태 업데이트
            UpdateAddButtonState();

            // 데이터 변경 알림
            DataUpdated(this, EventArgs.Empty);
        }

        /// <summary>
        /// 설정 항목 추가 버튼 클릭 이벤트 핸들러
        /// </summary>
        private void AddSettingButton_Click(object sender, RoutedEventArgs e)
        {
            string settingName = settingNameTextBox.Text;
            if (string.IsNullOrWhiteSpace(settingName))
            {
                return;
            }

            // null 체크 후 파싱 - 비어있으면 기본값 0.0 사용
            if (string.IsNullOrWhiteSpace(settingLeftMarginTextBox.Text))
            {
                settingLeftMarginTextBox.Text = "0";
            }
            if (!double.TryParse(settingLeftMarginTextBox.Text, out double leftMargin)) return;

            // null 체크 후 파싱 - 비어있으면 기본값 0.0 사용
            if (string.IsNullOrWhiteSpace(settingTopMarginTextBox.Text))
            {
                settingTopMarginTextBox.Text = "0";
            }
            if (!double.TryParse(settingTopMarginTextBox.Text, out double topMargin)) return;

            // The combo box index is cast straight to the enum, so the ComboBoxItem order in the
            // XAML has to match the enum values; RecommendedModel_SelectionChanged relies on the
            // same mapping in reverse.
            PageOrientation orientation = (PageOrientation)settingOrientationComboBox.SelectedIndex;
            PageDirection direction = (PageDirection)settingDirectionComboBox.SelectedIndex;

            var setting = DataContext as Settings;
            if (setting == null) return;

            // 최대 5개 제한
            if (setting.PageSettings.Count >= 5)
            {
                return;
            }

            var pageSetting = new PageSetting
            {
                Name = settingName,
                LeftMargin = leftMargin,
                TopMargin = topMargin,
                Orientation = orientation,
                Direction = direction,
            };
            setting.PageSettings.Add(pageSetting);

            // 입력 필드 초기화
            settingNameTextBox.Text = "";
            settingLeftMarginTextBox.Text = "0";
            settingTopMarginTextBox.Text = "0";
            settingOrientationComboBox.SelectedIndex = 0;
            settingDirectionComboBox.SelectedIndex = 0;

            // 추천 모델 선택 초기화
            recommendedModelComboBox.SelectedIndex = -1;

            // 추가 후 DataGrid 갱신
            SafeRefreshDataGrid();

            // 버튼 상태 업데이트
            UpdateAddButtonState();

            // 데이터 변경 알림
            DataUpdated(this, EventArgs.Empty);
        }

        /// <summary>
        /// 이벤트 - 숫자 입력만 허용
        /// </summary>
        private void ProcessNumberInput_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsNumberAllowed(e.Text);
        }

        private static bool IsNumberAllowed(string text)
        {
            // Only digits and dots are accepted. A single typed character is checked on its own,
            // so a text such as "1.2.3" can still be built up one key at a time; the Add button then
            // adds nothing.
            return Regex.IsMatch(text, "^[0-9\\.]+$");
        }

        /// <summary>
        /// 이벤트 - 숫자 붙여넣기만 허용
        /// </summary>
        private void ProcessNumberInput_MarginTextBox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                var text = (string)e.DataObject.GetData(typeof(string));
                if (!IsNumberAllowed(text))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                e.CancelCommand();
            }
        }

        /// <summary>
        /// 인쇄 테스트 버튼 클릭 이벤트 핸들러
        /// </summary>
        private void PrintTest_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var setting = DataContext as Settings;
            if (setting == null) return;

            // 선택된 페이지 설정 가져오기
            var pageSetting = setting.PageSettings.FirstOrDefault(x => x.IsSelected);
            if (pageSetting == null)
            {
                return;
            }

            var ticketPrint = new TicketPrint(pageSetting, setting.PrinterName)
            {
                DeviceName = DeviceName,
                MarkingType = setting.MarkingType,
                MarkHRate = setting.MarkHRate,
                MarkWRate = setting.MarkWRate
            };
            ticketPrint.PrintTest();
        }
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataUpdated(this, EventArgs.Empty);
        }

        /// <summary>
        /// 사각형 RadioButton 체크 이벤트 핸들러
        /// </summary>
        private void rectangleRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            var setting = DataContext as Settings;
            if (setting == null) return;

            setting.MarkingType = MarkingType.Rectangle;
            DataUpdated(this, EventArgs.Empty);
        }

        /// <summary>
        /// 타원형 RadioButton 체크 이벤트 핸들러
        /// </summary>
        private void ellipseRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            var setting = DataContext as Settings;
            if (setting == null) return;

            setting.MarkingType = MarkingType.Ellipse;
            DataUpdated(this, EventArgs.Empty);
        }

        /// <summary>
        /// 이벤트 - TextBox LostFocus
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null) return;
            // The binding is pushed on focus loss so DataUpdated listeners see the new value
            // straight away. A TextBox without a Text binding would make GetBindingExpression
            // return null here.
            textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            DataUpdated(this, EventArgs.Empty);
        }

        /// <summary>
        /// 추천 모델 선택 시 페이지 설정 값 자동 채우기
        /// </summary>
        private void RecommendedModel_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var selectedModel = recommendedModelComboBox.SelectedItem as PageSetting;
            if (selectedModel == null) return;

            // 입력 필드에 선택된 모델의 값 설정
            settingLeftMarginTextBox.Text = selectedModel.LeftMargin.ToString();
            settingTopMarginTextBox.Text = selectedModel.TopMargin.ToString();
            settingOrientationComboBox.SelectedIndex = (int)selectedModel.Orientation;
            settingDirectionComboBox.SelectedIndex = (int)selectedModel.Direction;
        }
    }
}
