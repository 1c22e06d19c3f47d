using System;
using Microsoft.Win32;

namespace utils
{
    /// <summary>
    /// Reads the back end's settings from the registry, under HKEY_LOCAL_MACHINE\SOFTWARE\BackEnd.
    /// </summary>
    public class RegistryRef
    {
        private static readonly string KEY_PATH = @"SOFTWARE\BackEnd";

        private static readonly RegistryRef m_registryRef = new RegistryRef();

        /// <summary>
        /// Returns the one shared instance.
        /// </summary>
        public static RegistryRef getRegistryRef()
        {
            return m_registryRef;
        }

        /// <summary>
        /// Whether client certificates are checked. Read from the registry on every get: true
        /// when the key or the value is missing, false when the value is 0.
        /// </summary>
        public Boolean CheckCertificate
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(KEY_PATH))
                {
                    Object value = key == null ? null : key.GetValue("CheckCertificate");
                    return value == null || Convert.ToInt32(value) != 0;
                }
            }
        }
    }
}
