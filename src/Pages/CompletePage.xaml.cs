/*
 * The wizard's last page: it supplies a fixed title and captions, disables Cancel, lets Next
 * (shown as finish) pass without work, and turns Previous into a jump back to page index 2 to run
 * setup again.
 */
using System.Windows;
using System.Windows.Controls;

namespace LansaNo.LinkTime.Tools.LinkTimeSetupTool.Pages {

    /// <summary>
    /// CompletePage.xaml の相互作用ロジック
    /// </summary>
    public partial class CompletePage : UserControl, ISetupPage
    {
        #region Constructor

        public CompletePage()
        {
            InitializeComponent();
        }

        #endregion

        #region ISetupPage の実装

        public string PageTitle {
            get { return "セットアップ完了"; }
        }

        public bool CanNext {
            get { return true; }
        }

        public bool CanPrev {
            get { return true; }
        }

        public bool CanCancel {
            get { return false; }
        }

        public string NextCaption {
            get { return "終了 (_F)"; }
        }

        public string PrevCaption {
            get { return "再セットアップ (_R)"; }
        }

        public string CancelCaption {
            get { return "キャンセル (_C)"; }
        }

        public bool OnNext(MainWindow mainWindow)
        {
            return true;
        }

        public bool OnPrev(MainWindow mainWindow)
        {
            // Jumps straight to page index 2 and returns false, whereas every other handler on
            // this page returns true.
            mainWindow.NavigateByPageIndex(2);
            return false;
        }

        public bool OnCancel(MainWindow mainWindow)
        {
            return true;
        }

        public void OnShown(MainWindow mainWindow)
        {
        }

        #endregion
    }
}
