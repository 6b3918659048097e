/*
 * Login page that authenticates either by mail address and password through OnNext or through the
 * GoogleSignInWindow button, storing the returned user id in SetupCondition.UserId. The password
 * path returns false to keep the page on any failure, after a message box. The Google path
 * navigates forward itself, so OnShown keeps the MainWindow reference that the button handler
 * needs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LansaNo.LinkTime.Tools.LinkTimeSetupTool.Models;

namespace LansaNo.LinkTime.Tools.LinkTimeSetupTool.Pages
{
    public partial class LoginPage : UserControl, ISetupPage
    {
        private MainWindow mainWindow;
        public LoginPage()
        {
            InitializeComponent();
        }
        public string PageTitle { get { return "Link Time にログイン"; } }
        public bool CanNext { get { return true; } }
        public bool CanPrev { get { return false; } }
        public bool CanCancel { get { return true; } }

        public string NextCaption { get { return "ログイン (_L)"; } }
        public string PrevCaption { get { return "< 戻る (_P)"; } }
        public string CancelCaption { get { return "キャンセル (_C)"; } }

        public bool OnNext(MainWindow mainWindow)
        {
            // The address is trimmed but the password is not, so spaces in a password are sent
            // exactly as typed.
            var mailAddress = MailAddressTextBox.Text.Trim();
            if (string.IsNullOrEmpty(mailAddress))
            {
                MessageBox.Show("メールアドレスを入力してください。", "info", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            var password = PasswordTextBox.Password;
            if (string.IsNullOrEmpty(password))
            {
                MessageBox.Show("パスワードを入力してください。", "info", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            var userId = WebApiClient.AuthByMailAddress(mailAddress, password);
            // A null, empty or whitespace-only id counts as a failed login.
            if (string.IsNullOrWhiteSpace(userId))
            {
                MessageBox.Show("ログインできませんでした。\r\nメールアドレスとパスワードを確認してください。", "info", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            SetupCondition.UserId = userId;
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
            // Saved here because the click handler receives no MainWindow argument.
            this.mainWindow = mainWindow;
        }

        private void GoogleSignInButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var window = new GoogleSignInWindow();
                // ShowDialog blocks until the window closes. UserOpenId is then passed to
                // AuthByGoogle however the window was closed.
                window.ShowDialog();
                var userId = WebApiClient.AuthByGoogle(window.UserOpenId);
                if (string.IsNullOrWhiteSpace(userId))
                {
                    MessageBox.Show("ログインできませんでした。", "info", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                SetupCondition.UserId = userId;
                mainWindow.NavigateToNextPage();
            }
            catch (Exception ex)
            {
                // Any exception from the window or the authentication call is reported here
                // instead of propagating out of the click handler.
                MessageBox.Show(ex.Message, "error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
