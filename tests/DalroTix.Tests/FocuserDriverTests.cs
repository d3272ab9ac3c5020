/*
 * Drives the ASCOM focuser driver, which reaches the HubSimulator from HubTests only through
 * SharedResources. Each test gets a driver connected in the constructor and disconnected in
 * Dispose. The tests check that several driver instances share one hub connection and that a
 * disconnected instance rejects members. They also check that moves, homing, centering,
 * temperature compensation and the settings actions reach the device and read back through Action
 * strings. Those strings carry booleans as "True"/"False" and indexed values as a letter and a
 * value joined by '|'.
 */
using System;
using ASCOM;
using ASCOM.DalroTix;
using ASCOM.DalroTix.Properties;
using Xunit;
using FocuserDriver = ASCOM.DalroTix.Focuser;

namespace DalroTix.Tests
{
    /// <summary>The focuser driver as SharedResources joins it to the hub stand-in.</summary>
    public class FocuserDriverTests : HubTests, IDisposable
    {
        private readonly FocuserDriver focuser;

        public FocuserDriverTests()
        {
            focuser = new FocuserDriver();
            focuser.Connected = true;
        }

        public void Dispose()
        {
            focuser.Connected = false;
        }

        [Fact]
        public void ClientsShareTheHubUntilTheLastLeaves()
        {
            // A new instance stays disconnected even though the hub is already open. Link connects
            // it, and the hub then survives the first instance leaving because the second still
            // holds it. ForceHubDisconnect drops the hub for every client at once, which leaves
            // Dispose disconnecting an instance that is already off.
            var second = new FocuserDriver();
            Assert.False(second.Connected);
            second.Link = true;
            focuser.Connected = false;
            Assert.True(SharedResources.IsConnected());
            Assert.True(second.Connected);

            second.Action("ForceHubDisconnect", string.Empty);
            Assert.False(second.Link);
            Assert.False(SharedResources.IsConnected());
        }

        [Fact]
        public void NotConnectedInstanceRefusesMembersButNamesUnknownActionsFirst()
        {
            var other = new FocuserDriver();
            Assert.Throws<NotConnectedException>(() => other.Position);
            Assert.Throws<NotConnectedException>(() => other.Move(10));
            Assert.Throws<NotConnectedException>(() => other.Action("GetDeviceNickname", string.Empty));
            // An unknown action name gets ActionNotImplementedException even while disconnected,
            // so the name is checked before the connection, whereas a known action such as
            // GetDeviceNickname still needs it.
            Assert.Throws<ActionNotImplementedException>(() => other.Action("Focus", string.Empty));
        }

        [Fact]
        public void MovesHaltsHomesAndCenters()
        {
            focuser.Move(1200);
            Until(() => !focuser.IsMoving);
            Assert.Equal(1200, focuser.Position);
            Assert.Equal(112000, focuser.MaxStep);
            Assert.Equal(112000, focuser.MaxIncrement);
            Assert.Equal(1.25, focuser.StepSize);

            focuser.Move(100000);
            // Halt straight after starting a long move must leave IsMoving false at once, with no
            // waiting.
            focuser.Halt();
            Assert.False(focuser.IsMoving);

            focuser.Action("HomeDevice", string.Empty);
            Assert.True(focuser.IsMoving);
            Assert.Equal("True", focuser.Action("GetIsHoming", string.Empty));
            Until(() => !focuser.IsMoving);
            Assert.Equal("True", focuser.Action("GetIsHomed", string.Empty));
            Assert.Equal(0, focuser.Position);

            focuser.Action("CenterDevice", string.Empty);
            Until(() => !focuser.IsMoving);
            // Centering lands at half of the 112000 MaxStep: 56000.
            Assert.Equal(56000, focuser.Position);
        }

        [Fact]
        public void TemperatureOffsetAndCompensationActions()
        {
            Assert.True(focuser.TempCompAvailable);
            // With an offset of 2 the reported Temperature is 14.5; the offset goes back to 0
            // before the compensation steps.
            focuser.Action("SetTempOffset", "2");
            Assert.Equal("2", focuser.Action("GetTempOffset", string.Empty));
            Assert.Equal(14.5, focuser.Temperature);
            focuser.Action("SetTempOffset", "0");

            // Indexed setters take the coefficient letter and the value joined by '|', while the
            // getters take only the letter; the name for C is also written to
            // Settings.Default.NameC.
            focuser.Action("SetTempCoeffValue", "B|-12");
            Assert.Equal("-12", focuser.Action("GetTempCoeffValue", "B"));
            focuser.Action("SetTempCoeffName", "C|Wide field");
            Assert.Equal("Wide field", focuser.Action("GetTempCoeffName", "C"));
            Assert.Equal("Wide field", Settings.Default.NameC);
            focuser.Action("SetTempCompMode", "D");
            Assert.Equal("D", focuser.Action("GetSelectedTempCompMode", string.Empty));
            focuser.Action("SetTempComp", "true");
            Assert.Equal("True", focuser.Action("GetTempComp", string.Empty));
            // The TempComp property and the SetTempComp action act on the same state: turning it
            // off through the property reads false after the action turned it on.
            focuser.TempComp = false;
            Assert.False(focuser.TempComp);
            focuser.Action("SetTempCompAtStart", "true");
            Assert.Equal("True", focuser.Action("GetTempCompAtStart", string.Empty));
        }

        [Fact]
        public void WithoutProbeTemperatureAndCompensationAreRefused()
        {
            // The probe is removed on the simulator and put back in finally, so a failing
            // assertion still leaves it attached.
            Hub.Focuser.ProbeAttached = false;
            try
            {
                Assert.False(focuser.TempCompAvailable);
                Assert.Throws<DriverException>(() => focuser.TempComp = true);
                Assert.Throws<DriverException>(() => focuser.Temperature);
            }
            finally
            {
                Hub.Focuser.ProbeAttached = true;
            }
        }

        [Fact]
        public void TempCoeffValueIndexIsBoundedByTheCoefficients()
        {
            // There are five coefficients, 'A' through 'E': E is accepted, while F, '@' (just
            // below 'A') and an empty index are each rejected with DriverException.
            focuser.Action("GetTempCoeffValue", "E");
            Assert.Contains("'A' through 'E'", Assert.Throws<DriverException>(() => focuser.Action("GetTempCoeffValue", "F")).Message);
            Assert.Throws<DriverException>(() => focuser.Action("GetTempCoeffValue", "@"));
            Assert.Throws<DriverException>(() => focuser.Action("GetTempCoeffValue", string.Empty));
        }

        [Fact]
        public void SettingsActions()
        {
            focuser.Action("SetDeviceNickname", "Main scope");
            Assert.Equal("Main scope", focuser.Action("GetDeviceNickname", string.Empty));
            focuser.Action("SetDeviceType", "B");
            Assert.Equal("B", focuser.Action("GetDeviceType", string.Empty));
            focuser.Action("SetBacklashCompSteps", "64");
            Assert.Equal("64", focuser.Action("GetBacklashCompSteps", string.Empty));
            focuser.Action("SetBacklashCompEnabled", "true");
            Assert.Equal("True", focuser.Action("GetBacklashCompEnabled", string.Empty));
            Assert.Equal("2.1.0", focuser.Action("GetFirmwareVersion", string.Empty));
            Assert.Equal("Network", focuser.Action("GetConnectionType", string.Empty));
            Assert.Equal("False", focuser.Action("GetInOutKeypad", string.Empty));

            // After ResetToDefaults the nickname reads "Focuser" and backlash compensation is off;
            // after Reboot the focuser reports itself not homed.
            focuser.Action("ResetToDefaults", string.Empty);
            Assert.Equal("Focuser", focuser.Action("GetDeviceNickname", string.Empty));
            Assert.Equal("False", focuser.Action("GetBacklashCompEnabled", string.Empty));
            focuser.Action("Reboot", string.Empty);
            Assert.Equal("False", focuser.Action("GetIsHomed", string.Empty));
            Assert.Contains("GetTempCoeffName", focuser.SupportedActions.ToArray());
        }
    }
}
