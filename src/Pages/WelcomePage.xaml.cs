/*
 * Wizard page with a fixed title and fixed button captions. CanPrev is false here, unlike CanNext
 * and CanCancel. OnNext, OnPrev and OnCancel each return true without checks, and OnShown is
 * empty, so the page holds no state and shows only its XAML content.
 */
using System.Windows.Controls;

namespace LansaNo.LinkTime.Tools.LinkTimeSetupTool.Pages
{
    public partial class WelcomePage : UserControl, ISetupPage
    {
        public WelcomePage()
        {
            this.InitializeComponent();
        }
        public string PageTitle { get { return "Link Time のセットアップ"; } }
        public bool CanNext { get { return true; } }
        public bool CanPrev { get { return false; } }
        public bool CanCancel { get { return true; } }

        public string NextCaption { get { return "次へ > (_N)"; } }
        public string PrevCaption { get { return "< 戻る (_P)"; } }
        public string CancelCaption { get { return "キャンセル (_C)"; } }

        /// <summary>
        /// Returns true with nothing to check, as OnPrev and OnCancel below also do.
        /// </summary>
        public bool OnNext(MainWindow mainWindow)
        {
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
        }
    }
}
