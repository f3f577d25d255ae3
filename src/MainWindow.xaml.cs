using System;
using System.Windows;
using System.Reflection;
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Net;
using System.Windows.Input;
using System.Threading;
using System.ComponentModel;

namespace Install
{
    public enum InstallationStateEnum
    {
        OK = 0,
        MANIFEST_ERROR,
        ALREADYINSTALLED_ERROR,
        REQUIREMENTS_ERROR,
        FAILED
    };
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        string _ErrorMessage;
        public string ErrorMessage
        {
            get
            {
                return _ErrorMessage;
            }
            set
            {
                _ErrorMessage = value;
            }
        }

        InstallationStateEnum _OkToInstall;
        public InstallationStateEnum OkToInstall
        {
            get
            {
                return _OkToInstall;
            }
            set
            {
                _OkToInstall = value;
            }
        }


        string _SubscriptionIdentity;
        string _Version;
        public string Version
        {
            get
            {
                return (_Version);
            }
        }
        string _FrameworkSetupFilename;

        bool _FrameworkInstall = false;

        string deployManifestURL = "http://setup.vendor.example/Desktop/Desktop.application";

        string _ProductName = "Talrevio Desktop";
        public string ProductName
        {
            get
            {
                return _ProductName;
            }
        }

        WebClient webClient = new WebClient();
        public MainWindow()
        {
            InitializeComponent();


            try
            {

                System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.TextWriterTraceListener(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "CydaRio.log"), "CydaRio"));
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                Application.Current.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(Current_DispatcherUnhandledException);
            }
            catch { }

            Icon = BitmapFrame.Create(new Uri("pack://application:,,,/TalrevioSetup.ico", UriKind.RelativeOrAbsolute));

            ImageBrush backgroundBrush = new ImageBrush();

            backgroundBrush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/InstallBanner.png", UriKind.Absolute));

            Banner.Background = backgroundBrush;

            AppliVersion.Text = "";

            InstallingUpdateTitle.Text = String.Format(MyStrings.Install_ApplicationInstallation, ProductName);
            Copyright.Text = String.Format(MyStrings.Install_ApplicationCopyright, DateTime.Now.Year.ToString());

            Status.Text = MyStrings.Install_StepFrameworkCheck;
            progressBarInstall.IsIndeterminate = true;
            Thread thread = new Thread(Install);
            thread.Start();
        }

        public void DisplayError(string message)
        {
            message = String.Format(message, _ErrorMessage);
            if (Application.Current.Dispatcher.CheckAccess())
            {
                if (Application.Current.MainWindow != null)
                {
                    MessageBox.Show(Application.Current.MainWindow, message);
                }
                else
                {
                    MessageBox.Show(message);
                }
            }
            else
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    if (Application.Current.MainWindow != null)
                    {
                        MessageBox.Show(Application.Current.MainWindow, message);
                    }
                    else
                    {
                        MessageBox.Show(message);
                    }
                }));
            }
        }

        static void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            System.Diagnostics.Trace.TraceError("Current DispatcherUnhandledException {0}", e.Exception.StackTrace);
            System.Diagnostics.Trace.Flush();
            e.Handled = true;
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {

            Exception exc = e.ExceptionObject as Exception;
            System.Diagnostics.Trace.TraceError("CurrentDomain UnhandledException {0}", exc);
            System.Diagnostics.Trace.Flush();
        }

        private void Install()
        {
            if (!IsFramework45Installed)
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    Status.Text = MyStrings.Install_StepFrameworkDownload;
                    progressBarInstall.IsIndeterminate = false;
                }));
                webClient.DownloadProgressChanged += webClient_DownloadProgressChanged;
                webClient.DownloadFileCompleted += webClient_DownloadFileCompleted;

                // URI attention au lien en https moins facile à manipuler

                Uri framework45URL = new Uri("https://download.microsoft.com/download/B/A/4/BA4A7E71-2906-4B2D-A0E1-80CF16844F5F/dotNetFx45_Full_setup.exe");
                _FrameworkSetupFilename = Path.Combine(Path.GetTempPath(), "dotNetFx45_Full_setup.exe");
                if (File.Exists(_FrameworkSetupFilename)) File.Delete(_FrameworkSetupFilename);
                _FrameworkInstall = true;
                webClient.DownloadFileAsync(framework45URL, _FrameworkSetupFilename);
            }
            else
            {
                LaunchApplicationInstallation();
            }
        }

        public void LaunchApplicationInstallation()
        {
            if ((_OkToInstall == InstallationStateEnum.OK) || (_OkToInstall == InstallationStateEnum.ALREADYINSTALLED_ERROR))
            {
                try
                {
                    Process.Start(Path.Combine(Path.GetTempPath(), "TalrevioInstall40.exe"));
                }
                catch (Exception e)
                {
                    DisplayError(e.Message);
                }
                if (Application.Current != null)
                {
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        Application.Current.Shutdown();
                    }));
                }
            }
        }

        public void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                ErrorMessage = e.Error.Message;
                DisplayError(MyStrings.Install_StepFrameworkInstallationError);
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    Application.Current.Shutdown();
                }));
                return;
            }
            installFramework45();
        }

        public void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                try
                {
                    double progress = e.ProgressPercentage / 2;
                    if (progress != progressBarInstall.Value)
                        progressBarInstall.Value = progress;
                }
                catch { }
            }));
        }

        private void installFramework45()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    Status.Text = MyStrings.Install_StepFrameworkInstallation;
                    progressBarInstall.IsIndeterminate = true;
                }));

                int exitCode = 0;
                bool quit = false;
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += (s, e) =>
                {
                    try
                    {
                        ProcessStartInfo startInfo = new ProcessStartInfo(_FrameworkSetupFilename);
                        startInfo.Verb = "runas";
                        startInfo.Arguments = "/q /norestart";
                        Process p = Process.Start(startInfo);
                        p.WaitForExit();
                        exitCode = p.ExitCode;
                    }
                    catch (System.ComponentModel.Win32Exception W32e)
                    {
                        exitCode = -W32e.NativeErrorCode;
                    }
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        progressBarInstall.IsIndeterminate = false;
                    }));
                    if (File.Exists(_FrameworkSetupFilename)) File.Delete(_FrameworkSetupFilename);
                    if (exitCode == 1641 || exitCode == 3010) //Successful install / Reboot needed
                    {
                        Reboot();
                    }
                    else if (exitCode == -1223 || exitCode == 1602) //User cancelled the installation.
                    {
                        ErrorMessage = "";
                        DisplayError(MyStrings.Install_StepFrameworkInstallationCancelled);
                        quit = true;
                    }
                    else if (exitCode != 0) //The installation failed.
                    {
                        ErrorMessage = "";
                        DisplayError(String.Format(MyStrings.Install_StepFrameworkInstallationError, Math.Abs(exitCode)));
                        quit = true;
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            LaunchApplicationInstallation();
                        }));
                    }
                };
                bw.RunWorkerCompleted += (s, e) =>
                {
                    if (quit)
                    {
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                            Application.Current.Shutdown();
                            Close();
                        }));
                    }
                };
                bw.RunWorkerAsync();



            }
            catch (Exception exc)
            {
                ErrorMessage = exc.Message;
                DisplayError(MyStrings.Install_StepFrameworkInstallationError);
            }

        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Reboot()
        {
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                Status.Text = MyStrings.Install_StepRebootNeeded;
            }));
            RegistryKey runOnceKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce", true);
            string currentLocation = Assembly.GetEntryAssembly().Location;
            runOnceKey.SetValue(_ProductName, currentLocation, RegistryValueKind.String);
            runOnceKey.Close();
            ErrorMessage = "";
            DisplayError(MyStrings.Install_StepRebootNeededMessage);
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                Application.Current.Shutdown();
            }));
            Process.Start("shutdown.exe", "-r -t 0");
        }

        bool IsFramework45Installed
        {
            get
            {
                try
                {
                    string subkey = "SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full";
                    using (RegistryKey ndpKey = Registry.LocalMachine.OpenSubKey(subkey))
                        return ndpKey != null && ndpKey.GetValue("Release") != null;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

    }

}
