using System.Windows;

namespace LansaNo.LinkTime.Tools.LinkTimeSetupTool
{
    public partial class App : Application
    {
    }
}
