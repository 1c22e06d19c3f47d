/*
 * Tests CertificateMatches against the CheckCertificate registry value and against fake client
 * certificates built from server variables. The constructor saves and then deletes the value, so
 * each test starts from the missing-value case that RegistryRef reads as checking on. Dispose
 * writes back what was saved, or deletes the value again. Certificates come from an HttpContext
 * over a worker request that answers only CERT_FLAGS and CERT_SUBJECT itself.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using DAO;
using Microsoft.Win32;
using Xunit;

namespace tests
{
    /// <summary>
    /// Every test that calls CertificateMatches, in one class, since the registry setting is shared.
    /// Each test starts with checking on and puts the setting back as it found it.
    /// </summary>
    public class CertificateMatchesTests : IDisposable
    {
        private static readonly String KEY_PATH = @"SOFTWARE\BackEnd";
        /// <summary>
        /// The value as found before the test, or null when it was absent; Dispose restores from
        /// it.
        /// </summary>
        private readonly Object m_saved;

        public CertificateMatchesTests()
        {
            // CreateSubKey opens the key, making it when absent.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KEY_PATH))
            {
                m_saved = key.GetValue("CheckCertificate");
                // Passing false lets the delete pass quietly when the value is already absent.
                key.DeleteValue("CheckCertificate", false);
            }
        }

        public void Dispose()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KEY_PATH))
            {
                if (m_saved == null)
                    key.DeleteValue("CheckCertificate", false);
                else
                    key.SetValue("CheckCertificate", m_saved);
            }
        }

        /// <summary>
        /// A request whose server variables give the certificate's flags and subject, as the example's.
        /// </summary>
        private class CertificateWorkerRequest : SimpleWorkerRequest
        {
            private readonly String m_flags;
            private readonly String m_subject;

            public CertificateWorkerRequest(String flags, String subject) : base("/", "/", "", "", TextWriter.Null)
            {
                m_flags = flags;
                m_subject = subject;
            }

            public override String GetServerVariable(String name)
            {
                if (name == "CERT_FLAGS")
                    return m_flags;
                if (name == "CERT_SUBJECT")
                    return m_subject;
                return base.GetServerVariable(name);
            }
        }

        [Fact]
        public void CheckingOffAcceptsARecordWithoutCertificate()
        {
            // The same record is checked twice; RegistryRef reads the registry on every get, so
            // the second call sees the deleted value, which means checking is back on.
            IDRAC idrac = new IDRAC("ABC1234");
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KEY_PATH))
                key.SetValue("CheckCertificate", 0);
            Assert.True(idrac.CertificateMatches());

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KEY_PATH))
                key.DeleteValue("CheckCertificate");
            Assert.False(idrac.CertificateMatches());
        }

        /// <summary>
        /// A CN equal to the tag but in lower case matches. No CN, another tag, a null tag or flags
        /// "3" each fail.
        /// </summary>
        [Theory]
        [InlineData("ABC1234", "1", "CN=abc1234, O=Example", true)]
        [InlineData("ABC1234", "1", "O=Example", false)]
        [InlineData("ABC1234", "1", "CN=XYZ9876, O=Example", false)]
        [InlineData(null, "1", "CN=abc1234, O=Example", false)]
        [InlineData("ABC1234", "3", "CN=abc1234, O=Example", false)]
        public void CertificateMatchesServiceTag(String tag, String flags, String subject, Boolean expected)
        {
            HttpClientCertificate certificate = new HttpContext(new CertificateWorkerRequest(flags, subject)).Request.ClientCertificate;
            Assert.Equal(expected, new IDRAC(tag, certificate).CertificateMatches());
        }
    }
}
