/*
 * Picks one of eight report builders by the name shown in a combo box, reads the template,
 * worksheet and output paths from text boxes, and runs the builder on a background STA thread.
 * RunReport creates the builder with this window, calls its MakeReport, logs the outcome, and
 * calls ReleaseObject when MakeReport fails or throws. The worker thread writes to the UI through
 * LogTitle, LogDebug and BkMessageBox, which hand the work to the window's Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;

using RTapRadioReport;

namespace RadioFCCReportMaker
{
    public partial class MainWindow : Window
    {
        // The eight reports, each created with this window.
        private readonly Dictionary<string, Func<MainWindow, ReportBase>> reports = new Dictionary<string, Func<MainWindow, ReportBase>>
        {
            { "BT Classic", wnd => new FCC_BT_CLASSIC(wnd) },
            { "BT LE 4.0", wnd => new FCC_LE_V40(wnd) },
            { "BT LE 4.2", wnd => new FCC_LE_V42(wnd) },
            { "BT LE 5.0", wnd => new FCC_LE_V50(wnd) },
            { "WLAN 2.4G SISO", wnd => new FCC_WLAN2G_SISO(wnd) },
            { "WLAN 2.4G MIMO", wnd => new FCC_WLAN2G_MIMO(wnd) },
            { "WLAN 5G SISO", wnd => new FCC_WLAN5G_SISO(wnd) },
            { "WLAN 5G MIMO", wnd => new FCC_WLAN5G_MIMO(wnd) },
        };

        /// <summary>
        /// Built from the application's base directory, so it does not depend on the current
        /// working directory.
        /// </summary>
        public string DebugLogPath { get; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DebugLog.txt");

        public MainWindow()
        {
            InitializeComponent();

            cmbReport.ItemsSource = reports.Keys;
            // Selecting the first key gives SelectedItem a report name before the user picks one.
            cmbReport.SelectedIndex = 0;
        }

        private void btnMakeReport_Click(object sender, RoutedEventArgs e)
        {
            // The text boxes and the combo box are read here on the UI thread, because the worker
            // thread may not touch WPF controls.
            PathInfo pathInfo = new PathInfo
            {
                TemplatePath = txtTemplatePath.Text,
                WorksheetPath = txtWorksheetPath.Text,
                WordOutputFile = txtWordOutputFile.Text
            };
            RowConf rowConf = new RowConf();
            string reportName = (string)cmbReport.SelectedItem;

            // Excel and Word are driven from their own STA thread, so the window stays responsive.
            Thread thread = new Thread(() => RunReport(reportName, pathInfo, rowConf));
            // COM automation of Excel and Word needs a single-threaded apartment, and the
            // apartment state can be set only before Start. As a background thread it does not
            // keep the process alive after the window closes.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        private void RunReport(string reportName, PathInfo pathInfo, RowConf rowConf)
        {
            LogTitle("Make Report : " + reportName);

            ReportBase report = null;
            try
            {
                // A name missing from the dictionary throws here and is logged below with report
                // still null; a null SelectedItem throws ArgumentNullException and takes the same
                // path. MakeReport is then bound at run time through dynamic, so a builder without
                // a matching MakeReport throws RuntimeBinderException, which is caught and logged
                // the same way.
                report = reports[reportName](this);

                // Each report class has its own MakeReport(PathInfo, RowConf).
                if (((dynamic)report).MakeReport(pathInfo, rowConf))
                {
                    LogTitle("Report saved : " + pathInfo.WordOutputFile);
                    return;
                }
                LogTitle("Make Report failed.");
            }
            catch (Exception ex)
            {
                LogTitle("Make Report failed.");
                LogDebug(ex.ToString());
            }

            // Reached only when MakeReport returned false or threw, since success returns above.
            // An exception from ReleaseObject is logged and not rethrown.
            try
            {
                if (report != null)
                {
                    report.ReleaseObject();
                }
            }
            catch (Exception ex)
            {
                LogDebug(ex.ToString());
            }
        }

        public MessageBoxResult BkMessageBox(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            // Invoke blocks the calling worker thread until the user closes the box, so the
            // builder gets the pressed button back. Called from the UI thread, it shows the box
            // directly.
            return Dispatcher.Invoke(() => MessageBox.Show(this, messageBoxText, caption, button, icon));
        }

        public void LogTitle(string msg)
        {
            LogDebug("==== " + msg + " ====");
        }

        public void LogDebug(string msg)
        {
            // BeginInvoke queues the append without waiting, so logging never blocks the worker
            // thread.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                txtLog.AppendText(msg + Environment.NewLine);
                txtLog.ScrollToEnd();
            }));
        }
    }
}
