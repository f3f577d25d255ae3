using System;
using System.Windows;

namespace Install
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private App()
        {
            System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.TextWriterTraceListener(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "CydaRio.log"), "CydaRio"));
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Application.Current.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(Current_DispatcherUnhandledException);
        }

        static void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            System.Diagnostics.Trace.TraceError("Current DispatcherUnhandledException {1} {0}", e.Exception.InnerException != null ? e.Exception.InnerException.StackTrace : e.Exception.StackTrace, e.Exception.InnerException != null ? e.Exception.InnerException.Message : e.Exception.Message);
            System.Diagnostics.Trace.Flush();
            e.Handled = true;
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {

            Exception exc = e.ExceptionObject as Exception;
            Exception shown = exc != null && exc.InnerException != null ? exc.InnerException : exc;
            System.Diagnostics.Trace.TraceError("CurrentDomain UnhandledException {1} {0}", shown != null ? shown.StackTrace : null, shown != null ? shown.Message : e.ExceptionObject);
            System.Diagnostics.Trace.Flush();
        }
    }
}
