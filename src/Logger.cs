using System;

namespace utils
{
    /// <summary>
    /// Writes the back end's log lines to standard output.
    /// </summary>
    public class Logger
    {
        private static readonly Logger m_logger = new Logger();

        /// <summary>
        /// Returns the one shared instance.
        /// </summary>
        public static Logger getLogger()
        {
            return m_logger;
        }

        /// <summary>
        /// Writes an informational message on one line, with a time stamp and the level.
        /// </summary>
        /// <param name="message">The message to write.</param>
        public void Info(String message)
        {
            Console.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " INFO " + message);
        }
    }
}
