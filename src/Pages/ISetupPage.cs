namespace LansaNo.LinkTime.Tools.LinkTimeSetupTool.Pages
{
    /// <summary>
    /// Contract for one page of the setup wizard. Each OnNext, OnPrev and OnCancel receives the
    /// MainWindow and returns a bool. OnShown runs every time the page is displayed, not only the
    /// first time, so any setup it does must tolerate repeated calls.
    /// </summary>
    interface ISetupPage
    {
        /// <summary>
        /// ページタイトル
        /// </summary>
        string PageTitle { get; }
        /// <summary>
        /// 遷移可否
        /// </summary>
        bool CanNext { get; }
        /// <summary>
        /// 戻り可否
        /// </summary>
        bool CanPrev { get; }
        /// <summary>
        /// キャンセル可否
        /// </summary>
        bool CanCancel { get; }

        /// <summary>
        /// 次ボタンキャプション
        /// </summary>
        string NextCaption { get; }
        /// <summary>
        /// 戻るボタンキャプション
        /// </summary>
        string PrevCaption { get; }
        /// <summary>
        /// キャンセルボタンキャプション
        /// </summary>
        string CancelCaption { get; }

        /// <summary>
        /// 次ボタン押下時の処理
        /// </summary>
        bool OnNext(MainWindow mainWindow);
        /// <summary>
        /// 戻るボタン押下時の処理
        /// </summary>
        bool OnPrev(MainWindow mainWindow);
        /// <summary>
        /// キャンセルクリック時の処理
        /// </summary>
        bool OnCancel(MainWindow mainWindow);

        /// <summary>
        /// 表示された時に呼ばれる処理
        /// ※このページに最後に表示された時ではなく、毎回呼ばれる処理であることに注意
        /// </summary>
        void OnShown(MainWindow mainWindow);
    }
}
