// Stand-in for WpfAppControl.AppControl (WpfAppControl library): runs the program at ApplicationExecutablePath -
// with ImageFilePath as its argument when one is set - once the control is on screen, and moves the program's main
// window into the control, sized to fill it. Dispose ends the program. A program whose window cannot be found
// (one that hands its work to another process) keeps running in its own window.
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace WpfAppControl
{
    public class AppControl : UserControl, IDisposable
    {
        private static readonly TimeSpan WindowWait = TimeSpan.FromSeconds(10);

        private readonly WindowHost host = new WindowHost();
        private string applicationExecutablePath;
        private string imageFilePath;
        private bool startPending;
        private Process process;
        private bool disposed;

        public AppControl()
        {
            this.Content = this.host;
            this.Loaded += (sender, e) => this.ScheduleStart();
            this.SizeChanged += (sender, e) => this.host.FitChild();
        }

        public string ApplicationExecutablePath
        {
            get => this.applicationExecutablePath;
            set
            {
                this.applicationExecutablePath = value;
                this.ScheduleStart();
            }
        }

        public string ImageFilePath
        {
            get => this.imageFilePath;
            set
            {
                this.imageFilePath = value;
                this.ScheduleStart();
            }
        }

        public void Dispose()
        {
            if (this.disposed)
            {
                return;
            }

            this.disposed = true;
            if (this.process != null)
            {
                try
                {
                    if (!this.process.HasExited)
                    {
                        this.process.Kill();
                        this.process.WaitForExit(5000);
                    }
                }
                catch (InvalidOperationException)
                {
                    // The program has already ended.
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    // The program is ending or cannot be ended from here.
                }

                this.process.Dispose();
                this.process = null;
            }

            this.host.Dispose();
        }

        /// <summary>
        /// Starts the program once, after the properties set in the same pass are all in, when the control is loaded.
        /// </summary>
        private void ScheduleStart()
        {
            if (this.startPending || this.process != null || this.disposed)
            {
                return;
            }

            this.startPending = true;
            this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                this.startPending = false;
                if (this.IsLoaded && this.process == null && !this.disposed && !string.IsNullOrEmpty(this.applicationExecutablePath))
                {
                    this.Start();
                }
            }));
        }

        private void Start()
        {
            var startInfo = new ProcessStartInfo(this.applicationExecutablePath)
            {
                UseShellExecute = true,
                WindowStyle = ProcessWindowStyle.Minimized,
            };
            if (!string.IsNullOrEmpty(this.imageFilePath))
            {
                startInfo.Arguments = "\"" + this.imageFilePath + "\"";
            }

            this.process = Process.Start(startInfo);
            if (this.process == null)
            {
                return;
            }

            IntPtr window = IntPtr.Zero;
            var clock = Stopwatch.StartNew();
            try
            {
                this.process.WaitForInputIdle((int)WindowWait.TotalMilliseconds);
                while (window == IntPtr.Zero && !this.process.HasExited && clock.Elapsed < WindowWait)
                {
                    this.process.Refresh();
                    window = this.process.MainWindowHandle;
                    if (window == IntPtr.Zero)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // A program without a message loop, or one that has ended: nothing to take in.
            }

            if (window != IntPtr.Zero)
            {
                this.host.Adopt(window);
            }
        }
    }
}
