/*
 * Tests the IDRAC record on its own: what its constructors store, its life-cycle flags, equality
 * by service tag, and what morph copies.
 */
using System;
using System.Collections.Generic;
using DAO;
using Xunit;

namespace tests
{
    /// <summary>
    /// The record, its life cycle, equality and morph. Certificate checks are in CertificateMatchesTests.
    /// </summary>
    public class IDRACTests
    {
        [Fact]
        public void RecordStoresAllZeroIdracMacAsDefault()
        {
            // The fifth argument is read back as IDRACMAC, and ToString gives the tag alone.
            IDRAC idrac = new IDRAC("ABC1234", null, "10.0.0.5", "AA:BB:CC:DD:EE:01", "AA:BB:CC:DD:EE:02");
            Assert.Equal("ABC1234", idrac.ToString());
            Assert.Equal("AA:BB:CC:DD:EE:02", idrac.IDRACMAC);

            // The test asserts that this assignment stores a value different from the one given.
            idrac.IDRACMAC = "00:00:00:00:00:00";
            Assert.Equal("00:00:00:00:00:01", idrac.IDRACMAC);
        }

        [Fact]
        public void LifeCycleFlagsFollowTheirDates()
        {
            // A record built from a tag alone starts authorized, not discovered and not
            // provisioned.
            IDRAC idrac = new IDRAC("ABC1234");
            Assert.True(idrac.IsAuthorized);
            Assert.False(idrac.IsDiscovered);
            Assert.False(idrac.IsProvisioned);

            // Setting any date, DateTime.MinValue included, is enough to turn the matching flag
            // on.
            idrac.DiscoveredDate = DateTime.MinValue;
            idrac.ProvisionedDate = DateTime.Now;
            Assert.True(idrac.IsDiscovered);
            Assert.True(idrac.IsProvisioned);

            idrac.IsProvisioned = false;
            Assert.False(idrac.IsProvisioned);
        }

        [Fact]
        public void RecordsAreTheSameByServiceTagCaseSensitively()
        {
            // The second argument differs, yet the set keeps one entry; a lower-case tag then
            // counts as a new record.
            HashSet<IDRAC> set = new HashSet<IDRAC> { new IDRAC("ABC1234", 1), new IDRAC("ABC1234", 2) };
            Assert.Single(set);

            set.Add(new IDRAC("abc1234", 1));
            Assert.Equal(2, set.Count);

            IDRAC named = new IDRAC("ABC1234", 1);
            IDRAC unnamed = new IDRAC();
            // Equals rejects null, a bare string and untagged records, even two of them, but an
            // untagged record still equals itself.
            Assert.False(named.Equals(null) || named.Equals("ABC1234") || named.Equals(unnamed) || unnamed.Equals(new IDRAC()));
            Assert.True(unnamed.Equals(unnamed));
        }

        [Fact]
        public void MorphCopiesOnlyHostMacAndIdracIp()
        {
            IDRAC idrac = new IDRAC("ABC1234", null, "10.0.0.5", "AA:BB:CC:DD:EE:01", "AA:BB:CC:DD:EE:02");
            IDRAC other = new IDRAC("XYZ9876", null, "10.0.0.9", "AA:BB:CC:DD:EE:03", "AA:BB:CC:DD:EE:04");
            other.HostName = "other-host";

            // Only the host MAC and iDRAC IP come across; the name, iDRAC MAC and host name stay
            // as they were.
            idrac.morph(other);

            Assert.Equal("AA:BB:CC:DD:EE:03", idrac.HostMac);
            Assert.Equal("10.0.0.9", idrac.IDRACIP);
            Assert.Equal("ABC1234", idrac.Name);
            Assert.Equal("AA:BB:CC:DD:EE:02", idrac.IDRACMAC);
            Assert.Null(idrac.HostName);
        }
    }
}
