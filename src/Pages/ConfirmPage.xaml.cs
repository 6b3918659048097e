/*
 * The wizard's confirmation page, before settings are sent: OnShown fills its labels from the
 * shared SetupCondition state, and OnNext sends that state to the device. Before uploading, OnNext
 * queries the device through DeviceClient and requires its eland_id to match the one held in
 * SetupCondition.DeviceData, so settings go only to the device read earlier. It then fills in the
 * user id, the DHCP flag and, when needed, a temporary password, uploads, and shows a warning and
 * returns false if any step fails.
 */
using System.Windows;
using System.Windows.Controls;
using LansaNo.LinkTime.Tools.LinkTimeSetupTool.Entity;
using LansaNo.LinkTime.Tools.LinkTimeSetupTool.Models;

namespace LansaNo.LinkTime.Tools.LinkTimeSetupTool.Pages {
    /// <summary>
    /// ConfirmPage.xaml の相互作用ロジック
    /// </summary>
    public partial class ConfirmPage : UserControl, ISetupPage
    {
        #region Constructor

        public ConfirmPage()
        {
            InitializeComponent();
        }

        #endregion

        #region ISetupPage の実装

        public string PageTitle {
            get { return "アクセスポイントに接続"; }
        }

        public bool CanNext {
            get { return true; }
        }

        public bool CanPrev {
            get { return true; }
        }

        public bool CanCancel {
            get { return true; }
        }

        public string NextCaption {
            get { return "実行 > (_I)"; }
        }

        public string PrevCaption {
            get { return "< 戻る (_P)"; }
        }

        public string CancelCaption {
            get { return "キャンセル (_C)"; }
        }

        public bool OnNext(MainWindow mainWindow)
        {
            var deviceData = DeviceClient.QueryDeviceData();

            // A null reply and a different eland_id lead to the same warning and both return
            // false.
            if( deviceData == null || deviceData.device.eland_id != SetupCondition.DeviceData.device.eland_id) {
                MessageBox.Show("Link Time への設定送信に失敗しました。" + "\r\n" +
                                "Link Time が「接続設定モード」になっていること、" + "\r\n" +
                                "PCの無線LANの接続先が「LinkTime_LT10」になっていること" + "\r\n" +
                                "を確認してください。",
                    "info", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // 送信時だけは switch に必ずパスワード設定する 
            var data = SetupCondition.DeviceData;
            // Records whether the fallback password was put in, so the finally block can restore
            // the empty password after the upload, whether it succeeded, failed or threw.
            var isSpecialPassword = false;
            try {
                if(string.IsNullOrEmpty( data.password))
                {
                    data.password = "12345678";
                    isSpecialPassword = true;
                }

                // The user id and DHCP flag are written into the same data just before upload and,
                // unlike the password, are not reset in finally.
                data.device.user_id = SetupCondition.UserId;
                data.device.dhcp_enabled = 1;

                if (!DeviceClient.UploadDeviceData(data)){
                    MessageBox.Show("Link Time への設定送信に失敗しました。" + "\r\n" +
                                    "Link Time が「接続設定モード」になっていること、" + "\r\n" +
                                    "PCの無線LANの接続先が「LinkTime_LT10」になっていること" + "\r\n" +
                                    "を確認してください。",
                        "info", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            finally {    
                if (isSpecialPassword) {
                    data.password = string.Empty;
                }
            }

            return true;
        }

        public bool OnPrev(MainWindow mainWindow)
        {
            return true;
        }
        public bool OnCancel(MainWindow mainWindow)
        {
            return true;
        }

        public void OnShown(MainWindow mainWindow)
        {
            // Reads SetupCondition.DeviceData.device when the page is shown, so that data must
            // already be set by then, or this access throws.
            DeviceNameLabel.Content = SetupCondition.DeviceData.device.eland_name;
            TimeZoneLabel.Content = SetupCondition.TimeZoneName;
            WeatherAreaLabel.Content = SetupCondition.WeatherAreaName;
            SsidLabel.Content = SetupCondition.DeviceData.ssid;
            MacAddressLabel.Content = SetupCondition.DeviceData.device.mac_address;
        }

        #endregion
    }
}
