/*
 * Hosts a setup wizard that steps through a fixed list of pages in one window, with a static
 * SetupCondition holder for values that outlive any one page. Pages are built when the window
 * loads, and the first one is shown once the window has rendered. Prev, Next, Cancel and Close ask
 * the current page first, then move a shared page index. An index that falls outside the list
 * closes the window, so stepping past either end ends the wizard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LansaNo.LinkTime.Tools.LinkTimeSetupTool.Entity;
using LansaNo.LinkTime.Tools.LinkTimeSetupTool.Models;
using LansaNo.LinkTime.Tools.LinkTimeSetupTool.Pages;

namespace LansaNo.LinkTime.Tools.LinkTimeSetupTool
{
    /// <summary>
    /// Static, so the process holds one set of these values, and they survive page changes; no code
    /// here sets them.
    /// </summary>
    internal static class SetupCondition
    {
        internal static string UserId { get; set; }
        internal static string TimeZoneName { get; set; }
        internal static string WeatherAreaName { get; set; }
        internal static DeviceData DeviceData { get; set; }
    }

    public partial class MainWindow : Window
    {
        /// <summary>
        /// The device and web API clients are initialized before the XAML components are built.
        /// </summary>
        public MainWindow()
        {
            DeviceClient.Initialize();
            WebApiClient.Initialize();

            InitializeComponent();
        }

        /// <summary>
        /// Starts at -1 so that the first NavigateToNextPage call lands on index 0.
        /// </summary>
        private int pageIndex = -1;
        private List<ISetupPage> pageList = new List<ISetupPage>();
        /// <summary>
        /// Returns null for any index out of range, and NavigateToPage treats that null as the end
        /// of the wizard.
        /// </summary>
        private ISetupPage CurrentPage => (0 <= pageIndex && pageIndex < pageList.Count) ? pageList[pageIndex] : null;

        /// <summary>
        /// The order of the Add calls is the wizard's sequence, and NavigateByPageIndex relies on
        /// these positions (LoginPage 0 through CompletePage 9). If a constructor throws, the pages
        /// added before it stay in the list and the error is shown.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.pageList = new List<ISetupPage>();
                this.pageList.Add(new LoginPage());
                this.pageList.Add(new WelcomePage());
                this.pageList.Add(new PowerOnPage());
                this.pageList.Add(new WifiModePage());
                this.pageList.Add(new ApModePage());
                this.pageList.Add(new ConnectDevicePage());
                this.pageList.Add(new EditDevicePage());
                this.pageList.Add(new EditNetworkPage());
                this.pageList.Add(new ConfirmPage());
                this.pageList.Add(new CompletePage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Moves the index from -1 to 0, so LoginPage is shown only after the window has rendered.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            try
            {
                NavigateToNextPage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Keeps the maximize button's glyph and tooltip, and the bottom panel's margin, in step
        /// with the window state. This covers resizes made outside MaximizeButton_Click too; a
        /// minimized state changes nothing.
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            try
            {
                if (WindowState == WindowState.Normal)
                {
                    MaximizeButton.Content = "1";
                    MaximizeButton.ToolTip = "最大化";
                    BottomPanel.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
                }
                else if (WindowState == WindowState.Maximized)
                {
                    MaximizeButton.Content = "2";
                    MaximizeButton.ToolTip = "元に戻す";
                    BottomPanel.Margin = new Thickness(0.0, 0.0, 0.0, 6.0);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.CancelSetup();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.WindowState = WindowState.Minimized;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Any state other than Normal, including Minimized, goes to Normal. The button's content
        /// is updated by Window_StateChanged when the state changes.
        /// </summary>
        private void MaximizeButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.WindowState == WindowState.Normal)
                {
                    this.WindowState = WindowState.Maximized;
                    MaximizeButton.ToolTip = "元に戻す";
                }
                else
                {
                    this.WindowState = WindowState.Normal;
                    MaximizeButton.ToolTip = "最大化";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void PrevButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only an explicit false from OnPrev stops the move. With no current page, the
                // null result is not false, so navigation goes ahead.
                if (this.CurrentPage?.OnPrev(this) == false)
                {
                    // キャンセル
                    return;
                }

                this.NavigateToPrevPage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same rule as PrevButton_Click: a page vetoes the move only by returning false
                // from OnNext.
                if (this.CurrentPage?.OnNext(this) == false)
                {
                    // キャンセル
                    return;
                }

                this.NavigateToNextPage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.CancelSetup();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// From CompletePage (index 9) this goes to index 10, finds no page, and closes the window.
        /// </summary>
        internal void NavigateToNextPage()
        {
            this.pageIndex++;
            this.NavigateToPage();
        }

        /// <summary>
        /// From LoginPage (index 0) this goes to -1, which also closes the window.
        /// </summary>
        internal void NavigateToPrevPage()
        {
            this.pageIndex--;
            this.NavigateToPage();
        }

        /// <summary>
        /// The index is not checked here, so a value outside 0 to 9 closes the window.
        /// </summary>
        internal void NavigateByPageIndex(int index)
        {
            this.pageIndex = index;
            this.NavigateToPage();
        }

        private void NavigateToPage()
        {
            var nextPage = this.CurrentPage;
            if (nextPage == null)
            {
                Close();
                return;
            }

            // Swaps in the page, then copies its title, button captions and enabled flags into the
            // shared window chrome.
            this.MainContentContainer.Content = nextPage;
            this.PageTitleLabel.Content = nextPage.PageTitle;
            this.PrevButton.Content = nextPage.PrevCaption;
            this.NextButton.Content = nextPage.NextCaption;
            this.CancelButton.Content = nextPage.CancelCaption;
            this.PrevButton.IsEnabled = nextPage.CanPrev;
            this.NextButton.IsEnabled = nextPage.CanNext;
            this.CancelButton.IsEnabled = nextPage.CanCancel;

            // Runs last, after the captions and enabled flags have been applied.
            nextPage.OnShown(this);
        }

        /// <summary>
        /// Both the close button and the cancel button come here. A page blocks closing only by
        /// returning false from OnCancel, and with no current page the window closes.
        /// </summary>
        private void CancelSetup()
        {
            if (this.CurrentPage?.OnCancel(this) == false)
            {
                // キャンセル
                return;
            }
            Close();
        }
    }
}
