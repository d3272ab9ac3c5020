/*
 * Runs the local server's Main with /register and /unregister and checks the ASCOM Profile: after
 * registering, both the focuser and rotator progIds are registered under their device types with
 * their descriptions, and after unregistering neither is.
 */
using ASCOM.Utilities;
using Xunit;

namespace DalroTix.Tests
{
    public class LocalServerTests
    {
        private static bool IsRegistered(string deviceType, string progId, out string description)
        {
            using (var profile = new Profile { DeviceType = deviceType })
            {
                // The description is read as the default value stored under the progId's profile
                // key.
                description = profile.GetValue(progId, string.Empty, string.Empty);
                return profile.IsRegistered(progId);
            }
        }

        [Fact]
        public void RegisterRecordsEveryServedClassAndUnregisterRemovesThem()
        {
            ASCOM.DalroTix.DalroTix.Main(new[] { "/register" });
            Assert.True(IsRegistered("Focuser", "ASCOM.DalroTix.Focuser", out var focuser));
            Assert.Equal("Brightfield Gemini Focuser", focuser);
            Assert.True(IsRegistered("Rotator", "ASCOM.DalroTix.Rotator", out var rotator));
            Assert.Equal("Brightfield Gemini Rotator", rotator);

            ASCOM.DalroTix.DalroTix.Main(new[] { "/unregister" });
            Assert.False(IsRegistered("Focuser", "ASCOM.DalroTix.Focuser", out _));
            Assert.False(IsRegistered("Rotator", "ASCOM.DalroTix.Rotator", out _));
        }
    }
}
