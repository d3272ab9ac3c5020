/*
 * Drives the ASCOM rotator driver through SharedResources against the HubSimulator from HubTests,
 * connecting a driver in the constructor and disconnecting it in Dispose; MoveAndWait starts a
 * move and waits for IsMoving to clear. Position is the sky angle and MechanicalPosition the
 * device angle. The two differ by a sky PA offset, set by Sync or the SkyPAOffset window, that
 * every instance shares and that outlives them. The tests cover moves, wrap-around at 360, the
 * offset arithmetic, the dialog, device actions and the disconnected checks.
 */
using System;
using System.Windows.Forms;
using ASCOM;
using ASCOM.DalroTix;
using Xunit;
using RotatorDriver = ASCOM.DalroTix.Rotator;

namespace DalroTix.Tests
{
    /// <summary>The rotator driver, one class from both parts, as SharedResources joins it to the hub stand-in.</summary>
    public class RotatorDriverTests : HubTests, IDisposable
    {
        private readonly RotatorDriver rotator;

        public RotatorDriverTests()
        {
            rotator = new RotatorDriver();
            rotator.Connected = true;
            // The offset outlives instances (a new, unconnected driver reads it in
            // SyncOffsetShowsInTheOtherAndTheNextInstance), so without this reset a leftover
            // offset would shift every Position the tests expect.
            rotator.Action("ResetSkyPAOffset", string.Empty);
        }

        public void Dispose()
        {
            rotator.Connected = false;
        }

        private void MoveAndWait(Action move)
        {
            move();
            Until(() => !rotator.IsMoving);
        }

        [Fact]
        public void MovesRelativeAbsoluteAndMechanical()
        {
            Assert.True(rotator.CanReverse);
            MoveAndWait(() => rotator.MoveMechanical(90));
            Assert.Equal(90f, rotator.MechanicalPosition);
            Assert.Equal(90f, rotator.TargetPosition);
            // Move is relative (90 + 30 = 120), while MoveAbsolute takes the sky angle directly.
            MoveAndWait(() => rotator.Move(30));
            Assert.Equal(120f, rotator.Position);
            MoveAndWait(() => rotator.MoveAbsolute(45));
            Assert.Equal(45f, rotator.Position);

            rotator.MoveMechanical(300);
            rotator.Halt();
            Assert.False(rotator.IsMoving);
            rotator.Reverse = true;
            Assert.True(rotator.Reverse);
            rotator.Reverse = false;
        }

        [Fact]
        public void AnglesWrapAroundAFullTurn()
        {
            MoveAndWait(() => rotator.MoveMechanical(90));
            // 90 − 100.3 = −10.3 wraps to 349.7, and below 725 − 2 × 360 = 5.
            MoveAndWait(() => rotator.Move(-100.3f));
            Assert.Equal(349.7f, rotator.MechanicalPosition);
            MoveAndWait(() => rotator.MoveMechanical(725));
            Assert.Equal(5f, rotator.MechanicalPosition);

            // A sky angle below the offset wraps to a mechanical angle near 360, and the target
            // reads as the sky angle.
            rotator.Sync(35.3f);
            // After Sync(35.3) at mechanical 5 the offset is 30.3, so sky angle 10 means
            // mechanical −20.3, wrapped to 339.7.
            rotator.MoveAbsolute(10);
            Assert.Equal(10, rotator.TargetPosition, 3);
        }

        [Fact]
        public void NewOffsetIsTheShortestWayToTheDesiredAngle()
        {
            // Each result is the signed shortest turn from the first angle to the second: 350 to
            // 10 is +20 rather than −340, 10 to 350 is −20, and 410 is 50, which lies 30 past 20.
            Assert.Equal(20, rotator.calculateNewOffset(350, 10), 3);
            Assert.Equal(-20, rotator.calculateNewOffset(10, 350), 3);
            Assert.Equal(30, rotator.calculateNewOffset(20, 410), 3);
        }

        [Fact]
        public void SyncOffsetShowsInTheOtherAndTheNextInstance()
        {
            var other = new RotatorDriver { Connected = true };
            MoveAndWait(() => rotator.MoveMechanical(40));
            // Syncing to 65 at mechanical 40 makes the offset 25, which the second connected
            // instance shows at once and a fresh unconnected driver still reads.
            rotator.Sync(65);
            Assert.Equal(65f, rotator.Position);
            Assert.Equal(65f, other.Position);
            Assert.Equal("25", new RotatorDriver().Action("GetSkyPAOffset", string.Empty));

            // Resetting from the other instance brings this one back to its mechanical 40.
            other.Action("ResetSkyPAOffset", string.Empty);
            Assert.Equal(40f, rotator.Position);
            other.Connected = false;
        }

        [Fact]
        public void SkyPAOffsetWindowSetsResetsOrKeepsTheOffset()
        {
            MoveAndWait(() => rotator.MoveMechanical(40));
            Ui.Run(() => rotator.Action("SetSkyPAOffset", string.Empty),
                Step.On<SkyPAOffset>(form =>
                {
                    // Refused on leaving the box, as OK could not read it.
                    form.Find<TextBox>("Degrees").Focus();
                    form.Find<TextBox>("Degrees").Text = "10.0";
                    form.Find<TextBox>("Minutes").Focus();
                }),
                Step.CloseMessageBox(),
                Step.On<SkyPAOffset>(form =>
                {
                    // 10° 30′ 36″ is 10 + 30/60 + 36/3600 = 10.51, which becomes the sky Position
                    // while the mechanical angle stays at 40.
                    form.Find<TextBox>("Degrees").Text = "10";
                    form.Find<TextBox>("Minutes").Text = "30";
                    form.Find<TextBox>("Seconds").Text = "36";
                    form.ClickButton("OK_Btn");
                }));
            Assert.Equal(10.51, rotator.Position, 3);

            // Cancel leaves the offset as it was, and ResetSkyPA below sets it to 0.
            Ui.Run(() => rotator.Action("SetSkyPAOffset", string.Empty), Step.On<SkyPAOffset>(form => form.ClickButton("Cancel_Btn")));
            Assert.Equal(10.51, rotator.Position, 3);

            Ui.Run(() => rotator.Action("SetSkyPAOffset", string.Empty), Step.On<SkyPAOffset>(form => form.ClickButton("ResetSkyPA")));
            Assert.Equal("0", rotator.Action("GetSkyPAOffset", string.Empty));
        }

        [Fact]
        public void DeviceActions()
        {
            // GetIsHoming reads "True" right after HomeDevice returns; once GetIsHomed turns true,
            // the mechanical angle is 0.
            rotator.Action("HomeDevice", string.Empty);
            Assert.Equal("True", rotator.Action("GetIsHoming", string.Empty));
            Until(() => rotator.Action("GetIsHomed", string.Empty) == "True");
            Assert.Equal(0f, rotator.MechanicalPosition);

            rotator.Action("SetDeviceNickname", "Camera angle");
            Assert.Equal("Camera angle", rotator.Action("GetDeviceNickname", string.Empty));
            rotator.Action("SetBacklashCompSteps", "12");
            Assert.Equal("12", rotator.Action("GetBacklashCompSteps", string.Empty));
            rotator.Action("SetBacklashCompEnabled", "true");
            Assert.Equal("True", rotator.Action("GetBacklashCompEnabled", string.Empty));

            // ForceHubDisconnect leaves this instance disconnected, so Dispose then disconnects
            // one that is already off.
            rotator.Action("ForceHubDisconnect", string.Empty);
            Assert.False(rotator.Connected);
        }

        [Fact]
        public void NotConnectedInstanceRefusesMembersButNamesUnknownActionsFirst()
        {
            var other = new RotatorDriver();
            Assert.Throws<NotConnectedException>(() => other.Halt());
            Assert.Throws<NotConnectedException>(() => other.Move(10));
            Assert.Throws<NotConnectedException>(() => other.Reverse);
            // As with the focuser, an unknown action name is rejected before the connection is
            // checked.
            Assert.Throws<ActionNotImplementedException>(() => other.Action("Rotate", string.Empty));
        }
    }
}
