/*
 * Wizard page with a fixed title and fixed button captions and no logic of its own. OnNext, OnPrev
 * and OnCancel each return true unconditionally, and OnShown does nothing. The page therefore
 * keeps no state and shows only its XAML content.
 */
using System.Windows.Controls;

namespace LansaNo.LinkTime.Tools.LinkTimeSetupTool.Pages
{
    public partial class PowerOnPage : UserControl, ISetupPage
    {
        public PowerOnPage()
        {
            this.InitializeComponent();
        }
        public string PageTitle { get { return "電源を接続する"; } }
        public bool CanNext { get { return true; } }
        public bool CanPrev { get { return true; } }
        public bool CanCancel { get { return true; } }

        public string NextCaption { get { return "次へ > (_N)"; } }
        public string PrevCaption { get { return "< 戻る (_P)"; } }
        public string CancelCaption { get { return "キャンセル (_C)"; } }

        /// <summary>
        /// Returns true with no input to check, as OnPrev and OnCancel below also do.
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
