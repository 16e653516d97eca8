/*
 * Formats exceptions as text and appends exceptions and free-text messages to per-day log files in
 * the folder named by the LogPath setting. GetError only builds the text. LogException builds the
 * same text and writes it to an Exception-Trace file. Log writes a message as given to a Log-Trace
 * file. Each write method reads LogPath itself, so no setup call is needed, and a blank setting
 * turns that method into a no-op.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
namespace EVVETIA.Objects.Helpers
{
    /// <summary>
    /// Holds no instance state; every member is static, so callers use Logger.LogException and the
    /// others directly.
    /// </summary>
    public sealed class Logger
    {
        /// <summary>
        /// Serializes writes to the exception file among threads of this process; it does not stop
        /// another process from opening the same file.
        /// </summary>
        private static readonly object exceptionLogLock = new object();
        /// <summary>
        /// Kept separate from exceptionLogLock, so a thread writing a message never waits on one
        /// writing an exception.
        /// </summary>
        private static readonly object logLock = new object();

        /// <summary>
        /// Formats the same fields as LogException but only returns the text and writes nothing.
        /// </summary>
        public static string GetError(Exception ex)
        {
            // A null exception gives an empty string rather than throwing.
            if (ex != null)
            {
                // Each field is added only when it has text. Every step reformats the whole string
                // with the earlier text as {0}, and each entry ends in a newline, so fields stack
                // one per line in this order.
                string exError = string.Empty;
                if (!string.IsNullOrEmpty(ex.Message))
                {
                    exError = string.Format("{0}Message: {1}{2}", exError, ex.Message, Environment.NewLine);
                }
                if (!string.IsNullOrEmpty(ex.Source))
                {
                    exError = string.Format("{0}Source: {1}{2}", exError, ex.Source, Environment.NewLine);
                }
                if (!string.IsNullOrEmpty(ex.StackTrace))
                {
                    exError = string.Format("{0}StackTrace: {1}{2}", exError, ex.StackTrace, Environment.NewLine);
                }
                // Only the inner exception's stack trace is added, not its message.
                if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.StackTrace))
                {
                    exError = string.Format("{0}InnerException StackTrace: {1}{2}", exError, ex.InnerException.StackTrace, Environment.NewLine);
                }
                if (!string.IsNullOrEmpty(ex.HelpLink))
                {
                    exError = string.Format("{0}HelpLink: {1}{2}", exError, ex.HelpLink, Environment.NewLine);
                }
                // These stay 0 when no stack frame is read, and GetFileLineNumber and
                // GetFileColumnNumber also return 0 when the position is unknown.
                int iLine = 0;
                int iCol = 0;
                // Frame 0 is the frame where the exception was thrown. File, line and column
                // appear only when a file name can be read, which needs debug symbols.
                StackTrace trace = new StackTrace(ex, true);
                if (trace != null)
                {
                    StackFrame frame = trace.GetFrame(0);
                    if (frame != null)
                    {
                        string fileName = frame.GetFileName();
                        string methodName = frame.GetMethod().Name;
                        iLine = frame.GetFileLineNumber();
                        iCol = frame.GetFileColumnNumber();
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            exError = string.Format("{0}OtherDetails: {1}{2}", exError, "fileName " + fileName + " methodName " + methodName + " line " + iLine + " col " + iCol, Environment.NewLine);
                        }
                    }
                }
                return exError;
            }
            return string.Empty;
        }

        /// <summary>
        /// Appends to a file for the current day under the LogPath setting; nothing is written when
        /// that setting is blank.
        /// </summary>
        public static void LogException(Exception ex)
        {
            if (ex != null)
            {
                // Read on every call, so each log entry uses the setting as it stands at that
                // moment.
                string folderPath = ConfigurationManager.AppSettings["LogPath"];

                if (!string.IsNullOrWhiteSpace(folderPath))
                {
                    if (!Directory.Exists(folderPath))
                    {
                        // CreateDirectory also creates any missing parent folders along the path.
                        Directory.CreateDirectory(folderPath);
                    }
                    // The steps from here through the stack-frame block repeat GetError line for
                    // line. A change to the layout must be made in both places to keep the two
                    // outputs the same.
                    string exError = string.Empty;
                    if (!string.IsNullOrEmpty(ex.Message))
                    {
                        exError = string.Format("{0}Message: {1}{2}", exError, ex.Message, Environment.NewLine);
                    }
                    if (!string.IsNullOrEmpty(ex.Source))
                    {
                        exError = string.Format("{0}Source: {1}{2}", exError, ex.Source, Environment.NewLine);
                    }
                    if (!string.IsNullOrEmpty(ex.StackTrace))
                    {
                        exError = string.Format("{0}StackTrace: {1}{2}", exError, ex.StackTrace, Environment.NewLine);
                    }
                    if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.StackTrace))
                    {
                        exError = string.Format("{0}InnerException StackTrace: {1}{2}", exError, ex.InnerException.StackTrace, Environment.NewLine);
                    }
                    if (!string.IsNullOrEmpty(ex.HelpLink))
                    {
                        exError = string.Format("{0}HelpLink: {1}{2}", exError, ex.HelpLink, Environment.NewLine);
                    }
                    int iLine = 0;
                    int iCol = 0;
                    StackTrace trace = new StackTrace(ex, true);
                    if (trace != null)
                    {
                        StackFrame frame = trace.GetFrame(0);
                        if (frame != null)
                        {
                            string fileName = frame.GetFileName();
                            string methodName = frame.GetMethod().Name;
                            iLine = frame.GetFileLineNumber();
                            iCol = frame.GetFileColumnNumber();
                            if (!string.IsNullOrEmpty(fileName))
                            {
                                exError = string.Format("{0}OtherDetails: {1}{2}", exError, "fileName " + fileName + " methodName " + methodName + " line " + iLine + " col " + iCol, Environment.NewLine);
                            }
                        }
                    }

                    // Adds a trailing backslash, and the file path below adds a '/', so both
                    // separators end up in the path; Windows accepts either.
                    string fullFolderPath = string.Format("{0}\\", folderPath);
                    if (!Directory.Exists(fullFolderPath))
                    {
                        Directory.CreateDirectory(fullFolderPath);
                    }
                    // The day format gives one file per calendar day, named for example
                    // Exception-Trace-05-Mar-2024.log. The month part depends on the current
                    // culture.
                    string fileNameLogName = string.Format("Exception-Trace-{0}.log", DateTime.Now.ToString("dd-MMM-yyyy"));
                    // The lock covers opening, writing and disposing the file. Two threads in this
                    // process therefore never interleave lines in one file, and all text is
                    // flushed before the next writer opens it.
                    lock (exceptionLogLock)
                    using (FileStream fs = new FileStream(string.Format("{0}/{1}", fullFolderPath, fileNameLogName), FileMode.OpenOrCreate, FileAccess.ReadWrite))
                    {
                        // Disposing this writer flushes its buffer and, by default, also closes
                        // fs. The outer using then disposes the stream a second time.
                        using (StreamWriter w = new StreamWriter(fs))
                        {
                            // OpenOrCreate starts at offset 0, so seeking to the end is what turns
                            // this into an append and keeps earlier entries.
                            fs.Seek(0, SeekOrigin.End);
                            w.WriteLine("------------------------------------");
                            // The timestamp is written in the current culture's default date and
                            // time format.
                            w.WriteLine(DateTime.Now);
                            w.WriteLine("------------------------------------");

                            // exError already ends with a newline and WriteLine adds another, so a
                            // blank line comes before the closing rule. An exception with no
                            // readable fields writes only the rules and the timestamp.
                            w.WriteLine(exError);
                            w.WriteLine("------------------------------------");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a free-text entry in the same framed layout as LogException, but to the daily
        /// Log-Trace file.
        /// </summary>
        public static void Log(string message)
        {
            // Unlike LogException, a null message is not rejected. Writing a null string produces
            // just an empty line inside the frame.
            string folderPath = ConfigurationManager.AppSettings["LogPath"];

            if (!string.IsNullOrWhiteSpace(folderPath))
            {
                string fullFolderPath = string.Format("{0}\\", folderPath);
                if (!Directory.Exists(fullFolderPath))
                {
                    Directory.CreateDirectory(fullFolderPath);
                }
                // Uses the same day format as the exception file, so messages and exceptions for
                // one day land in two separate files.
                string fileName = string.Format("Log-Trace-{0}.log", DateTime.Now.ToString("dd-MMM-yyyy"));
                lock (logLock)
                using (FileStream fs = new FileStream(string.Format("{0}/{1}", fullFolderPath, fileName), FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    using (StreamWriter w = new StreamWriter(fs))
                    {
                        // As in LogException, this seek makes each call append after the earlier
                        // entries instead of overwriting the start of the file.
                        fs.Seek(0, SeekOrigin.End);
                        w.WriteLine("------------------------------------");
                        w.WriteLine(DateTime.Now);
                        w.WriteLine("------------------------------------");

                        w.WriteLine(message);
                        w.WriteLine("------------------------------------");
                    }
                }
            }
        }
    }
}
