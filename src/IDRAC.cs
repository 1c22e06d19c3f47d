using System;
using utils;
using System.Web;

namespace DAO
{
    /// <summary>
    /// Implements the server level DAO
    /// </summary>
    public class IDRAC
    {
        //Variables to mark date information

        private Boolean m_isDiscovered = false;
        /// <summary>
        /// Cleared only through the IsProvisioned setter. Setting ProvisionedDate always sets it
        /// back to true.
        /// </summary>
        private Boolean m_isProvisioned = false;
        private Boolean m_isAuthorized = true;
        private int m_id;

        /// <summary>
        /// An all-zero MAC passed to the IDRACMAC setter is stored as DEFAULT_MAC instead.
        /// </summary>
        private static readonly string BAD_MAC = "00:00:00:00:00:00";

        private static readonly string DEFAULT_MAC = "00:00:00:00:00:01";

        /// <summary>
        /// It returns the id of the server.
        /// </summary>
        public int ID
        {
            get { return m_id; }
            set { m_id = value; }
        }


        //mac addreess of the idrac
        private string m_idracMac = DEFAULT_MAC;

        //mac address of the host machine
        private string m_hostmac = DEFAULT_MAC;

        //ip address of the idrac
        private string m_idracip;

        // Variable storage for the certificate
        private HttpClientCertificate m_certificate;        

        //Variables to store date information.
        private DateTime m_registered;
        /// <summary>
        /// Stays at DateTime.MinValue until DiscoveredDate is set. Read IsDiscovered rather than
        /// testing the date.
        /// </summary>
        private DateTime m_discovered;

        private DateTime m_provisioned;

        public DateTime RegisteredDate
        {
            get { return m_registered; }
            set { m_registered = value; }
        }

        public DateTime DiscoveredDate
        {
            get { return m_discovered; }
            set
            {
                // Any assignment counts as discovery, including DateTime.MinValue, and there is no
                // way to clear the flag.
                m_discovered = value;
                m_isDiscovered = true;
            }
        }

        public Boolean IsDiscovered
        {
            get { return m_isDiscovered; }
        }

        public DateTime ProvisionedDate
        {
            get { return m_provisioned; }
            set
            {
                m_provisioned = value;
                m_isProvisioned = true;
            }
        }

        public Boolean IsProvisioned
        {
            get { return m_isProvisioned; }
            set { m_isProvisioned = value; }
        }

        public Boolean IsAuthorized
        {
            get { return m_isAuthorized; }
            set { m_isAuthorized = value; }
        }
        

        /// <summary>
        /// By default the server has no id
        /// </summary>
        public IDRAC()
        {
            // -1 marks a record that has no id yet. The test constructor and the
            // tag-and-certificate constructors leave the id as given or at 0.
            m_id = -1;
        }

        public IDRAC(string identifier)
        {
            m_svctag = identifier;
            m_id = -1;
            // Only this constructor stamps the registration time. With the other constructors
            // RegisteredDate stays at DateTime.MinValue until it is set.
            m_registered = DateTime.Now;
        }

        //This constructor is used for tests
        public IDRAC(string identifier, int id)
        {
            m_svctag = identifier;
            m_id = id;
        }

        public IDRAC(string identifier, HttpClientCertificate certificate)
        {
            m_svctag = identifier;
            m_certificate = certificate;
        }

        /// <summary>
        /// this is a full constructor which accepts all the possible parameters
        /// </summary>
        /// <param name="svctag"></param>
        /// <param name="certificate"></param>
        /// <param name="idracip"></param>
        /// <param name="hostmac"></param>
        /// <param name="mac"></param>
        public IDRAC(string svctag, HttpClientCertificate certificate, string idracip, string hostmac, string mac)
        {
            m_svctag = svctag;
            m_certificate = certificate;
            m_idracip = idracip;
            m_hostmac = hostmac;
            m_idracMac = mac;
        }

        //Helper function to check if the certificate matches with the user certificate
        public Boolean CertificateMatches()   
        {
            // The registry switch is read on every call, so a change takes effect on the next
            // check without rebuilding this object.
            Boolean checkCertificate = RegistryRef.getRegistryRef().CheckCertificate;
            Logger.getLogger().Info("IDRAC.CertificateMatches(): Check Certificate set to " + checkCertificate.ToString());

            // Different code path if check certificate is turned off.
            if (!checkCertificate)
            {
                // Assume authenticated
                return true;
            }

            // Check if the certificate available
            if (m_certificate == null)
            {
                Logger.getLogger().Info("IDRAC.CertificateMatches(): Certificate not available.");
                // With checking turned on, a record built without a certificate can never match.
                return false;
            }

            //check if the certificate identifier is valid
            String id = getCertificateIdentifier();
            if (id == null || id.Length == 0)
            {
                Logger.getLogger().Info("IDRAC.CertificateMatches(): Certificate ServerSubject is null or empty string.");
                return false;
            }

            // Validity only counts once the name also matches. A valid certificate for another tag
            // still returns false.
            Boolean result = m_certificate.IsValid;
            Logger.getLogger().Info("IDRAC.CertificateMatches(): m_certificate.IsValid = " + result.ToString());
            Logger.getLogger().Info("IDRAC.CertificateMatches(): Certificate Subject is " + m_certificate.Subject);
            Logger.getLogger().Info("IDRAC.CertificateMatches(): Certificate Identifier is " + id);

            // Both sides are lowered, so "ABC1234" matches "abc1234". A record without a tag never
            // matches.
            Boolean matches = Name != null && id.ToLower().Equals(Name.ToLower());
            Logger.getLogger().Info("IDRAC.CertificateMatches(): Returning " + matches.ToString());
                
            if (matches)
            {
                return result;
            }

            return false;
        }

        //-----------Private functions ----------------//

        //Retrieves the certificate identifier
        private string getCertificateIdentifier()
        {
            /*  Deterime the Subject Common Name of the Certifcate; See
                RFC 3280 for information about the various data in the
                X.500 Common Name structure, and the use of "=" and ","
                gives us the Subject Common Name we are looking for, which is
                the Service Tag of the host machine */

            // Check if subject available
            if (m_certificate.Subject == null || m_certificate.Subject.Trim().Length == 0)
                return null;

            string subject = m_certificate.Subject;

            string token;
         
            // Splitting on every comma means a value holding an escaped comma is cut short. For
            // example, "CN=ABC1234, O=Org" gives the tokens "cn=abc1234" and "o=org".
            string[] tokens = subject.Split(',');
            foreach (string s in tokens)
            {
                token = s.Trim().ToLower();
                // The first token starting with "cn" wins, whatever follows it. A "cn" token with
                // no "=" gives IndexOf -1, so the whole token is returned.
                if (token.StartsWith("cn"))
                {                   
                    int i = token.IndexOf("=");
                    // The value comes back lower-cased and may keep spaces around "=". For "cn =
                    // abc" it returns " abc", which will not match the tag.
                    return token.Substring(i + 1);
                }
            }

            // Also returned when no token begins with "cn". The caller treats this the same as an
            // empty subject.
            return null;
        }        

        /// <summary>
        /// Returns the IDRAC IP of the iDRAC
        /// </summary>
        public string IDRACIP
        {
            get { return m_idracip; }
            set { m_idracip = value; }
        }

        /// <summary>
        /// Returns the hostname of the iDRAC
        /// </summary>
        public string HostName
        {
            get { return m_hostName; }
            set { m_hostName = value; }
        }
        

        private string m_hostName;

        /// <summary>
        /// Returns the host mac of the iDRAC
        /// </summary>
        public string HostMac
        {
            get { return m_hostmac; }
            set { m_hostmac = value; }
        }

        /// <summary>
        /// Returns the IDRAC mac of the iDRAC
        /// </summary>
        public string IDRACMAC
        {
            get { return m_idracMac; }
            set
            {
                // This means the embedded MAC unit test passed in a block of test data
                // and Base.Server.SetAttribute tried attempting SetPropertyValue on the
                // attribute of its MAC property.
                if (value.Equals(BAD_MAC))
                {
                    // Substituting the default keeps an all-zero address from ever being stored as
                    // the iDRAC MAC.
                    m_idracMac = DEFAULT_MAC;
                }
                else
                {
                    m_idracMac = value;
                }
            }
        }

        // Variable storage for the Service Tag code
        private string m_svctag;

        /// <summary>
        /// Returns the service tag of the iDRAC
        /// </summary>
        public string Name
        {
            get { return m_svctag; }
            set { m_svctag = value; }
        }

        /// <summary>
        /// Compares two IDRAC's to see if they are the same.  Based on the name.
        /// </summary>
        /// <param name="idrac">Idrac to compare to.</param>
        /// <returns>True if they are the same.</returns>
        public override bool Equals(Object idrac)
        {
            // Equality is by service tag, case-sensitive, unlike the certificate check. Null or a
            // non-IDRAC is never equal, and a record without a tag equals only itself.
            IDRAC rac = idrac as IDRAC;
            return rac != null && (Object.ReferenceEquals(rac, this) || (rac.Name != null && rac.Name.Equals(Name)));
        }

        /// <summary>
        /// Returns a hash code based on the name property.
        /// </summary>
        /// <returns>Object hash code.  Integer.</returns>
        public override int GetHashCode()
        {
            // A null Name falls back to reference hashing. Two unnamed records are then equal only
            // if they are the same object.
            if (Name != null)
                return Name.GetHashCode();
            return base.GetHashCode();
        }

        /// <summary>
        /// Change the IDRAC.  Used in test scenarios.
        /// </summary>
        /// <param name="idrac">idrac info</param>
        public void morph(IDRAC idrac)
        {
            // Only the host MAC and IP are copied. The tag, certificate, dates and flags stay as
            // they were.
            m_hostmac = idrac.HostMac;
            m_idracip = idrac.IDRACIP;
        }

        /// <summary>
        /// Get a string that represents the iDRAC.
        /// </summary>
        public override string ToString()
        {
            // Service Tag is a unique identifier and is good enough for this
            return Name;
        }
    }
}
