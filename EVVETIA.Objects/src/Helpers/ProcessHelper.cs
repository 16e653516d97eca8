/*
 * Runs an executable without a shell or window and blocks until it exits, with no time limit on
 * the wait. Execute returns 0 once the process has exited, whatever its exit code. It returns -1
 * for a blank file name or for any exception while starting or waiting.
 */
using System.Diagnostics;

namespace EVVETIA.Objects.Helpers
{
    public class ProcessHelper
    {
        public static int Execute(string fileName, string arguments, int exitMilliSeconds)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return -1;
            }
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo()
                {
                    FileName = fileName,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    Arguments = arguments
                };
                Process proc = Process.Start(startInfo);
                proc.WaitForExit();
                int ExitCode = proc.ExitCode;
                return 0;
            }
            catch { }
            return -1;
        }
    }
}
