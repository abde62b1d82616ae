using System;
using PelteRix.Utils;
using Xunit;

namespace PelteRix.Tests
{
    public class VersionRulesTests
    {
        [Fact]
        public void AtRequiredVersion_ComparesByNumericParts()
        {
            Assert.True(VersionChecker.AtRequiredVersion("1.113.9270.15568", "1.113.9270.15568"));
            Assert.True(VersionChecker.AtRequiredVersion("1.113.0", "1.84.8699.18959"));
            Assert.False(VersionChecker.AtRequiredVersion("1.9", "1.10"));
            Assert.ThrowsAny<Exception>(() => VersionChecker.AtRequiredVersion(null, "1.0"));
        }
    }
}
