using System.Windows;

namespace RadioFCCReportMaker
{
    public partial class App : Application
    {
    }
}
