// Example: checks a client certificate subject against a service tag.
// CertificateWorkerRequest stands in for the web server that hands the client certificate in.
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using DAO;

namespace example
{
    /// <summary>
    /// A request whose server variables say that a client certificate with the given subject is present.
    /// </summary>
    class CertificateWorkerRequest : SimpleWorkerRequest
    {
        private String m_subject;

        public CertificateWorkerRequest(String subject) : base("/", "/", "", "", TextWriter.Null)
        {
            m_subject = subject;
        }

        public override String GetServerVariable(String name)
        {
            if (name == "CERT_FLAGS")
                return "1";
            if (name == "CERT_SUBJECT")
                return m_subject;
            return base.GetServerVariable(name);
        }
    }

    class Program
    {
        static int Main(String[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: example TAG \"CERTIFICATE SUBJECT\"");
                return 2;
            }
            HttpClientCertificate certificate = new HttpContext(new CertificateWorkerRequest(args[1])).Request.ClientCertificate;
            IDRAC idrac = new IDRAC(args[0], certificate);
            Console.WriteLine("Record: " + idrac);
            Console.WriteLine("Certificate matches: " + idrac.CertificateMatches());
            return 0;
        }
    }
}
