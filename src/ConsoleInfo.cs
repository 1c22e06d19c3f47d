using System;
using System.Security;

namespace DAO
{
    /// <summary>
    /// Console information used by servies to perform work.
    /// </summary>
    public abstract class ConsoleInfo
    {
        /// <summary>
        /// Host name in which the script is to be run.
        /// </summary>
        public string HostName { get; set; }
        /// <summary>
        /// User name to use for credential.
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// password for the stated user name.
        /// </summary>
        public SecureString Pwd { get; set; }
        /// <summary>
        /// User domain
        /// </summary>
        public string UserDomain { get; set; }
        /// <summary>
        /// Is VRTX shell applicaton installed remotely?
        /// </summary>
        public bool IsPSInstalledRemotely { get; set; }

        /// <summary>
        /// Protected so that instances come only from derived types, which supply
        /// GetCurrentConsole.
        /// </summary>
        protected ConsoleInfo()
        {
        }

        /// <summary>
        /// Gets the current console.
        /// </summary>
        /// <returns>The "current" console.</returns>
        public abstract string GetCurrentConsole();
    }
}
