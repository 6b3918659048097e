/*
 * Wizard page that polls for device data in a background task once shown. It stores the first
 * non-null result in SetupCondition.DeviceData and then moves the wizard forward itself through
 * mainWindow.NavigateToNextPage. OnPrev and OnCancel cancel the current token source to stop the
 * loop and to discard any result that arrives late. OnPrev also blocks briefly until isTaskRunning
 * shows that the task has ended.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using LansaNo.LinkTime.Tools.LinkTimeSetupTool.Entity;
using LansaNo.LinkTime.Tools.LinkTimeSetupTool.Models;
using System.Threading.Tasks;
using System.Threading;

namespace LansaNo.LinkTime.Tools.LinkTimeSetupTool.Pages
{
    public partial class ConnectDevicePage : UserControl, ISetupPage
    {
        /// <summary>
        /// True from OnShown until the polling task's finally block runs, whether the task ended
        /// with a result, a cancellation or an exception. OnPrev waits on this flag.
        /// </summary>
        private bool isTaskRunning;
        /// <summary>
        /// Cancelled by Prev or Cancel to stop polling and to drop any result that arrives
        /// afterwards. Each showing of the page polls with a new one, so a task left running from
        /// an earlier showing stays cancelled.
        /// </summary>
        private CancellationTokenSource taskCancel = new CancellationTokenSource();

        public ConnectDevicePage()
        {
            this.InitializeComponent();
        }
        public string PageTitle { get { return "PCの無線LAN接続先をLink Timeに変更"; } }
        /// <summary>
        /// Next stays off here; the page moves forward from the polling task instead of through
        /// OnNext.
        /// </summary>
        public bool CanNext { get { return false; } }
        public bool CanPrev { get { return true; } }
        public bool CanCancel { get { return true; } }

        public string NextCaption { get { return "次へ > (_N)"; } }
        public string PrevCaption { get { return "< 戻る (_P)"; } }
        public string CancelCaption { get { return "キャンセル (_C)"; } }
        public bool OnNext(MainWindow mainWindow)
        {
            return true;
        }

        public bool OnPrev(MainWindow mainWindow)
        {
            taskCancel.Cancel();
            // Waits at most 30 × 100 ms = 3 s for the task to finish and blocks the caller
            // meanwhile; after that it returns true even if the task is still running.
            for (var i = 0; i < 30; i++) { if (!isTaskRunning) break; Thread.Sleep(100); }
            return true;
        }

        public bool OnCancel(MainWindow mainWindow)
        {
            taskCancel.Cancel();
            return true;
        }

        public void OnShown(MainWindow mainWindow)
        {
            var taskCancel = this.taskCancel = new CancellationTokenSource();
            isTaskRunning = true;

            Task.Run(() =>
            {
                try
                {
                    DeviceData deviceData = null;
                    while (!taskCancel.IsCancellationRequested)
                    {
                        // Queried once per second until it returns non-null. For example, three
                        // null replies mean about 3 s of sleeps before the fourth query. An
                        // exception here ends polling with no retry and is shown in a message box.
                        deviceData = DeviceClient.QueryDeviceData();
                        if (deviceData != null) break;
                        Thread.Sleep(1000);
                    }
                    if (taskCancel.IsCancellationRequested) return;
                    if (deviceData != null)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // Checked again on the UI thread because Prev or Cancel may run
                            // between the check above and the moment this delegate is dispatched.
                            if (taskCancel.IsCancellationRequested) return;
                            SetupCondition.DeviceData = deviceData;
                            mainWindow.NavigateToNextPage();
                        });
                    }
                }
                catch (Exception ex)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MessageBox.Show(ex.Message, "error", MessageBoxButton.OK, MessageBoxImage.Hand);
                    });
                }
                finally
                {
                    isTaskRunning = false;
                }
            });
        }
    }
}
