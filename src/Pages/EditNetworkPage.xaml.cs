/*
 * Wizard page where the user either picks a Wi-Fi network from a scan or types a name, and the
 * choice is stored in the shared SetupCondition.DeviceData. OnShown shows the MAC address, starts
 * a scan if the list is empty and restores the stored password. The refresh icon starts another
 * scan. A scan runs on a background task and uses the Dispatcher for every control access. It
 * queries DeviceClient, filters the results, picks an icon for each entry and reselects the
 * earlier network. OnNext checks the input and writes the network name and password, and it
 * returns false to keep the user on this page.
 */
using LansaNo.LinkTime.Tools.LinkTimeSetupTool.Entity;
using LansaNo.LinkTime.Tools.LinkTimeSetupTool.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace LansaNo.LinkTime.Tools.LinkTimeSetupTool.Pages {
  /// <summary>
  /// EditNetworkPage.xaml の相互作用ロジック
  /// </summary>
  public partial class EditNetworkPage : UserControl, ISetupPage {
    /// <summary>
    /// Bound to the combo box and refilled on the UI thread by each scan.
    /// </summary>
    public ObservableCollection<SsidData> SsidList { get; set; }

    /// <summary>
    /// Ordered from weakest to strongest signal, so index 0 to 3 is chosen by the signal thresholds
    /// in ScanAvailableSsids.
    /// </summary>
    private List<BitmapImage> SecureIcons;
    private List<BitmapImage> OpenIcons;

    public EditNetworkPage() {
      this.SsidList = new ObservableCollection<SsidData>();

      this.SecureIcons = new List<BitmapImage>() {
        new BitmapImage(new Uri("pack://application:,,,/LinkTimeSetupTool;component/Resources/wifi-signal-1-lock.png")),
        new BitmapImage(new Uri("pack://application:,,,/LinkTimeSetupTool;component/Resources/wifi-signal-2-lock.png")),
        new BitmapImage(new Uri("pack://application:,,,/LinkTimeSetupTool;component/Resources/wifi-signal-3-lock.png")),
        new BitmapImage(new Uri("pack://application:,,,/LinkTimeSetupTool;component/Resources/wifi-signal-4-lock.png")),
      };

      this.OpenIcons = new List<BitmapImage>() {
        new BitmapImage(new Uri("pack://application:,,,/LinkTimeSetupTool;component/Resources/wifi-signal-1.png")),
        new BitmapImage(new Uri("pack://application:,,,/LinkTimeSetupTool;component/Resources/wifi-signal-2.png")),
        new BitmapImage(new Uri("pack://application:,,,/LinkTimeSetupTool;component/Resources/wifi-signal-3.png")),
        new BitmapImage(new Uri("pack://application:,,,/LinkTimeSetupTool;component/Resources/wifi-signal-4.png")),
      };

      InitializeComponent();
    }

    /// <summary>
    /// The unlocked check in ScanAvailableSsids is a cheap early exit, and the check under
    /// lockObject lets only one task start a scan. The finally block clears this flag, including
    /// after the early return on a null query result.
    /// </summary>
    private bool isScanning = false;
    private readonly object lockObject = new object();

    #region ISetupPage の実装
    public string PageTitle => "Link Time のネットワーク設定";

    public bool CanNext => true;

    public bool CanPrev => true;

    public bool CanCancel => true;

    public string NextCaption => "次へ > (_N)";

    public string PrevCaption => "< 戻る (_P)";

    public string CancelCaption => "キャンセル (_C)";

    public bool OnNext(MainWindow mainWindow) {
      string ssid = null;
      string password = "";

      // IsChecked is a nullable bool, and both null and false take the free-input branch.
      if (this.SsidListSelectRadioButton.IsChecked.HasValue && this.SsidListSelectRadioButton.IsChecked.Value) {
        var ssidData = this.SsidComboBox.SelectedItem as SsidData;
        if (ssidData == null) {
          MessageBox.Show("SSIDを選択してください。", "info", MessageBoxButton.OK, MessageBoxImage.Information);
          return false;
        } else {
          ssid = ssidData.ssid;
          // A password is required only for protected networks, and an open network keeps the
          // empty string.
          if (ssidData.secure != 0) {
            password = this.PasswordListTextBox.Password;
            if (string.IsNullOrEmpty(password)) {
              MessageBox.Show("パスワードを入力してください。", "info", MessageBoxButton.OK, MessageBoxImage.Information);
              return false;
            }
          }
        }
      } else {
        ssid = this.FreeSsidTextBox.Text;
        if (string.IsNullOrEmpty(ssid)) {
          MessageBox.Show("SSIDを入力してください。", "info", MessageBoxButton.OK, MessageBoxImage.Information);
          return false;
        }
        // In free-input mode the password is optional and may be empty.
        password = this.PasswordFreeTextBox.Password;
      }

      // Written only after the checks pass, so a rejected attempt leaves the earlier values in
      // place.
      SetupCondition.DeviceData.ssid = ssid;
      SetupCondition.DeviceData.password = password;

      return true;
    }

    public bool OnPrev(MainWindow mainWindow) => true;

    public bool OnCancel(MainWindow mainWindow) => true;

    public void OnShown(MainWindow mainWindow) {
      var deviceData = SetupCondition.DeviceData;

      this.MacAddressTextBox.Text = deviceData.device.mac_address;

      // Returning to the page keeps the earlier results. A failed scan leaves the list empty
      // because it was cleared before the query, so the next show scans again.
      if (this.SsidList.Count == 0) {
        this.ScanAvailableSsids(true);
      }

      // Both password boxes get the same stored value, so either input mode starts with it.
      this.PasswordListTextBox.Password = SetupCondition.DeviceData.password;
      this.PasswordFreeTextBox.Password = SetupCondition.DeviceData.password;
    }
    #endregion

    private void RefreshIcon_MouseDown(object sender, MouseButtonEventArgs e) {
      this.ScanAvailableSsids(false);
    }

    private void ScanAvailableSsids(bool isSilent = true) {
      if (isScanning) {
        return;
      }
      Task.Run(() => {
        lock (lockObject) {
          if (isScanning) {
            return;
          }
          isScanning = true;
        }

        try {
          string beforeSsid = null;

          // Invoke waits for the UI thread, so the previous choice is captured and the list is
          // cleared before the query starts. With nothing selected, the previous choice falls back
          // to the stored name.
          Application.Current.Dispatcher.Invoke(() => {
            var ssidData = this.SsidComboBox.SelectedItem as SsidData;
            if (ssidData != null) {
              beforeSsid = ssidData.ssid;
            } else {
              beforeSsid = SetupCondition.DeviceData.ssid;
            }

            this.SsidList.Clear();
          });

          // Runs off the UI thread. A null result shows a warning without waiting and leaves the
          // list empty.
          var ssidList = DeviceClient.QuerySsidList();
          if (ssidList == null) {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => {
              MessageBox.Show("アクセスポイントをスキャンできませんでした。\r\nLink Time が「接続設定モード」になっていること、\r\n接続したいアクセスポイントの電波状況が問題ないこと\r\nを確認してください。", "info", MessageBoxButton.OK, MessageBoxImage.Warning);
            }));
            return;
          }

          Application.Current.Dispatcher.Invoke(() => {
            SsidData selectedSsidData = null;
            List<string> loadedSsidList = new List<string>();
            foreach (var wifi in ssidList.ssids) {
              // Skips blank names, the fixed name "LinkTime_LT10" and repeated names, keeping the
              // first entry for each name.
              if (!string.IsNullOrWhiteSpace(wifi.ssid) && wifi.ssid != "LinkTime_LT10" && !loadedSsidList.Contains(wifi.ssid)) {

                // Thresholds are strict: a signal of 80 gives index 3, 60 gives 2, 30 gives 1, and
                // 25 gives 0.
                if (wifi.signal > 75) {
                  if (wifi.secure != 0) {
                    wifi.WifiIconSource = SecureIcons[3];
                  } else {
                    wifi.WifiIconSource = OpenIcons[3];
                  }

                } else if (wifi.signal > 50) {
                  if (wifi.secure != 0) {
                    wifi.WifiIconSource = SecureIcons[2];
                  } else {
                    wifi.WifiIconSource = OpenIcons[2];
                  }

                } else if (wifi.signal > 25) {
                  if (wifi.secure != 0) {
                    wifi.WifiIconSource = SecureIcons[1];
                  } else {
                    wifi.WifiIconSource = OpenIcons[1];
                  }

                } else {
                  if (wifi.secure != 0) {
                    wifi.WifiIconSource = SecureIcons[0];
                  } else {
                    wifi.WifiIconSource = OpenIcons[0];
                  }
                }

                this.SsidList.Add(wifi);
                loadedSsidList.Add(wifi.ssid);

                // The first kept entry becomes the default, and an entry matching the previous
                // choice replaces it. Because duplicates are dropped, at most one entry matches.
                if (selectedSsidData == null || beforeSsid == wifi.ssid) {
                  selectedSsidData = wifi;
                }
              }
            }

            this.SsidComboBox.SelectedItem = selectedSsidData;
          });

        } catch (Exception ex) {
          Application.Current.Dispatcher.BeginInvoke(new Action(() => {
            MessageBox.Show(ex.Message, "error", MessageBoxButton.OK, MessageBoxImage.Error);
          }));
        } finally {
          isScanning = false;
        }
      });
    }

    private void SsidListSelectRadioButton_Checked(object sender, RoutedEventArgs e) {
      try {
        this.SsidFreeInputPanel.Visibility = System.Windows.Visibility.Collapsed;
        this.SsidListSelectPanel.Visibility = System.Windows.Visibility.Visible;

      } catch {
        // nop;
      }
    }

    private void SsidFreeInputRadioButton_Checked(object sender, RoutedEventArgs e) {
      try {
        this.SsidListSelectPanel.Visibility = System.Windows.Visibility.Collapsed;
        this.SsidFreeInputPanel.Visibility = System.Windows.Visibility.Visible;

      } catch {
        // nop;
      }
    }

    private void SsidComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
      try {
        var ssidData = this.SsidComboBox.SelectedItem as SsidData;
        // The password panel is hidden when nothing is selected or the network is open, which
        // matches the case where OnNext does not ask for a password.
        if (ssidData == null || ssidData.secure == 0) {
          this.SsidListSelectPasswordPanel.Visibility = System.Windows.Visibility.Collapsed;
        } else {
          this.SsidListSelectPasswordPanel.Visibility = System.Windows.Visibility.Visible;
        }

      } catch {
        // nop;
      }
    }
  }
}
