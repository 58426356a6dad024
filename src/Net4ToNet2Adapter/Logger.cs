/*
 * Appends a timestamped entry to a fixed text file when tracing is enabled, opening and closing
 * the file on each call so that every entry is written out at once.
 */
using System;
using System.IO;

namespace Net4ToNet2Adapter
{
    public class Logger
    {
        private bool bwritetraces;

        public Logger(bool writetrace)
        {
            bwritetraces = writetrace;
        }

        public void Log(string logMessage)
        {
            // Whitespace-only messages are dropped, and a null message throws from Trim.
            if (bwritetraces && !String.IsNullOrWhiteSpace(logMessage.Trim()))
            {
                using (StreamWriter w = File.AppendText(@"C:\Vega5\__Net4ToNet2Adapterlog.txt"))
                {
                    w.Write("\r\nLog Entry : ");
                    w.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(),
                        DateTime.Now.ToLongDateString());
                    w.WriteLine("  :");
                    w.WriteLine("  :{0}", logMessage);
                    w.WriteLine("-------------------------------");
                }
            }
        }
    }
}
