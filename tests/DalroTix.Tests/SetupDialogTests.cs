/*
 * Drives the setup dialog and its child windows through scripted steps against the simulated hub
 * from HubTests, then checks what reached the hub and the saved settings. Each test passes Ui.Run
 * a dialog to show and a list of steps. Each step waits until a window of its type is on top and
 * its optional ready condition holds, then acts on it. Tests that need a live hub hold a client
 * open through WithHubOpen. Several tests change a value on the device while a window is open, to
 * prove that OK sends only the fields the user edited.
 */
using System;
using System.Windows.Forms;
using ASCOM.DalroTix;
using ASCOM.DalroTix.Properties;
using ASCOM.DalroTix.UI;
using ASCOM.DalroTix.UI.TemperatureCompensation;
using Xunit;

namespace DalroTix.Tests
{
    public class SetupDialogTests : HubTests
    {
        /// <summary>Runs the setup dialog while a client keeps the hub open, so it starts connected.</summary>
        private static void WithHubOpen(params Step[] steps)
        {
            // A fresh identifier, so this client is told apart from any other connected client.
            var client = Guid.NewGuid();
            SharedResources.ConnectClient(client);
            try
            {
                Ui.Run(() => new SetupDialogController().ShowDialog(), steps);
            }
            finally
            {
                // Runs even when the script throws, so a failed test does not leave the hub held
                // open for the next one.
                SharedResources.DisconnectClient(client);
            }
        }

        private static Step CloseSetupDialog()
        {
            // Waits for the configure buttons to be enabled, which means the setup dialog is back
            // on top and still connected, before closing it.
            return Step.On<SetupDialogForm>(form => form.Close(), form => form.ConfigureButtonsGroup.Enabled);
        }
        /// <summary>Types into a box one key at a time, as the user does.</summary>
        private static void Type(Control box, string text)
        {
            box.Focus();
            // Clears the box first so the text replaces what was there rather than being appended
            // to it.
            box.Text = string.Empty;
            foreach (var key in text)
            {
                // Each assignment raises TextChanged, so the form's validation sees every prefix,
                // such as "1", "12" and so on, just as it would from keystrokes.
                box.Text += key;
            }
        }

        [Fact]
        public void EndpointDecidesConnectAndAReopenedDialogDisconnects()
        {
            // A known saved value, so the test can check that invalid input does not overwrite it.
            Settings.Default.HubConnectionString = "localhost:1";
            Ui.Run(() => new SetupDialogController().ShowDialog(),
                Step.On<SetupDialogForm>(form =>
                {
                    Type(form.Address, "no such host!");
                    Type(form.Port, "x");
                    Assert.False(form.Connect.Enabled);
                    // An invalid endpoint is neither allowed to connect nor saved.
                    Assert.Equal("localhost:1", Settings.Default.HubConnectionString);
                    Type(form.Address, "127.0.0.1");
                    Type(form.Port, Hub.Port.ToString());
                    Assert.True(form.Connect.Enabled);
                    // The next step waits until Disconnect is enabled, which means the connection
                    // has completed.
                    form.Connect.PerformClick();
                }),
                Step.On<SetupDialogForm>(form =>
                {
                    Assert.True(SharedResources.IsConnected());
                    Assert.Equal("127.0.0.1:" + Hub.Port, Settings.Default.HubConnectionString);
                    Assert.True(form.ConfigureButtonsGroup.Enabled);
                    Assert.False(form.Connect.Enabled);
                    // Changing the slider sends the brightness to the hub at once; no OK is
                    // involved.
                    form.LedBrightness.Value = 80;
                    Assert.Equal(80, Hub.LedBrightness);
                    form.Close();
                }, form => form.Disconnect.Enabled));

            // Closed while connected: the next dialog leaves the hub.
            Ui.Run(() => new SetupDialogController().ShowDialog(),
                Step.On<SetupDialogForm>(form =>
                {
                    // The dialog opens with Disconnect enabled because closing the first dialog
                    // did not disconnect the hub.
                    form.Disconnect.PerformClick();
                    Assert.False(SharedResources.IsConnected());
                    Assert.True(form.Connect.Enabled);
                    Assert.False(form.ConfigureButtonsGroup.Enabled);
                    form.Close();
                }, form => form.Disconnect.Enabled));
        }

        [Fact]
        public void EndpointTypedThenClosedIsSavedWhole()
        {
            // An empty start, so the assertion below can only pass if the typed address and port
            // were saved.
            Settings.Default.HubConnectionString = string.Empty;
            Ui.Run(() => new SetupDialogController().ShowDialog(),
                Step.On<SetupDialogForm>(form =>
                {
                    Type(form.Address, "127.0.0.1");
                    Type(form.Port, Hub.Port.ToString());
                    form.CloseButton.PerformClick();
                }));

            // Address and port are saved as one "address:port" string when the dialog is closed.
            Assert.Equal("127.0.0.1:" + Hub.Port, Settings.Default.HubConnectionString);
        }

        [Fact]
        public void FocuserConfigurationRefusesBadNicknamesAndSendsOnlyChanges()
        {
            // Holds the opposite of the device's current value, so the final check shows that the
            // direct change survived OK.
            var homeAtStart = !Hub.Focuser.HomeAtStart;
            // Puts the offset box at 0 when it opens, which the typed "3" below replaces.
            Settings.Default.TemperatureOffset = 0;
            WithHubOpen(
                Step.On<SetupDialogForm>(form => form.ConfigureFocuser.PerformClick()),
                Step.On<FocuserConfigurationForm>(form =>
                {
                    form.Nickname.Text = string.Empty;
                    Assert.False(form.ValidateChildren());
                    Assert.Contains("empty", form.ErrorProvider.GetError(form.Nickname));
                    // 33 characters, one over the 32-character limit that the error message names.
                    form.Nickname.Text = new string('n', 33);
                    Assert.False(form.ValidateChildren());
                    Assert.Contains("32", form.ErrorProvider.GetError(form.Nickname));
                    form.Nickname.Text = "Guide scope";
                    Assert.True(form.ValidateChildren());

                    form.BaclashCompensationEnabled.Checked = true;
                    form.BaclashCompensationSteps.Text = "100";
                    // Typed over the 0 the box opened with.
                    form.TemperatureOffset.Text = "3";
                    // Changed on the device while the window is open: the unchanged box must not undo it.
                    SharedResources.FocuserController.SetHomeAtStart(homeAtStart);
                    form.OK.PerformClick();
                }),
                CloseSetupDialog());

            Assert.Equal("Guide scope", Hub.Focuser.Nickname);
            Assert.Equal(100, Hub.Focuser.BacklashSteps);
            Assert.True(Hub.Focuser.BacklashOn);
            Assert.Equal(homeAtStart, Hub.Focuser.HomeAtStart);
            Assert.Equal(3, Settings.Default.TemperatureOffset);
        }

        [Fact]
        public void TemperatureCompensationWindowSendsCoefficientsModeAndSwitch()
        {
            // Picks whichever of 'B' and 'E' is not the current mode, so selecting it is always a
            // change.
            var mode = Hub.Focuser.TempCompMode == 'B' ? 'E' : 'B';
            WithHubOpen(
                Step.On<SetupDialogForm>(form => form.ConfigureFocuser.PerformClick()),
                Step.On<FocuserConfigurationForm>(form => form.TemperatureCompensation.PerformClick()),
                Step.On<TemperatureCompensationForm>(form =>
                {
                    // The window opens showing the coefficients read from the hub.
                    Assert.Equal(Hub.Focuser.Coefficients[2], form.Coefficients[2].Value);
                    form.Coefficients[2].Value = -7;
                    form.ModeNames[3].Text = "Narrowband";
                    form.Mode.SelectedItem = mode.ToString();
                    form.CompensationEnabled.Checked = true;
                    // Set on the device while the window is open; the first coefficient is not
                    // edited in the window, so OK must leave this 99 in place.
                    SharedResources.FocuserController.SetTemperatureCompensationCoefficient('A', 99);
                    form.OK.PerformClick();
                }),
                Step.On<FocuserConfigurationForm>(form => form.Cancel.PerformClick()),
                CloseSetupDialog());

            // The temperature compensation window's OK has already sent its values, so cancelling
            // the focuser window afterwards does not undo them.
            Assert.Equal(-7, Hub.Focuser.Coefficients[2]);
            Assert.Equal(99, Hub.Focuser.Coefficients[0]);
            // The fourth mode name is stored in the driver's settings rather than sent to the hub.
            Assert.Equal("Narrowband", Settings.Default.NameD);
            Assert.Equal(mode, Hub.Focuser.TempCompMode);
            Assert.True(Hub.Focuser.TempComp);
        }

        [Fact]
        public void RotatorConfigurationSendsNicknameAndReverse()
        {
            var reversed = Hub.Rotator.Reverse;
            WithHubOpen(
                Step.On<SetupDialogForm>(form => form.ConfigureRotator.PerformClick()),
                Step.On<RotatorConfigurationForm>(form =>
                {
                    form.Nickname.Text = "Camera angle";
                    form.Reverse.Checked = !form.Reverse.Checked;
                    // Set on the device while the window is open; OK must not overwrite it,
                    // because the form's backlash was never edited.
                    SharedResources.RotatorController.SetBacklashCompensationSteps(77);
                    form.OK.PerformClick();
                }),
                CloseSetupDialog());

            Assert.Equal("Camera angle", Hub.Rotator.Nickname);
            Assert.Equal(!reversed, Hub.Rotator.Reverse);
            Assert.Equal(77, Hub.Rotator.BacklashSteps);
        }

        [Fact]
        public void NetworkWindowScansAppliesSetsIPAndRestores()
        {
            // Points the driver at the simulator, so the endpoint saved by earlier tests does not
            // matter.
            Settings.Default.HubConnectionString = "127.0.0.1:" + Hub.Port;
            WithHubOpen(
                Step.On<SetupDialogForm>(form =>
                {
                    // A hub without a WiFi module reports no WiFi address.
                    Hub.WiFiInstalled = false;
                    // Drops the WiFi state the driver has cached, so the network window reads the
                    // module status again.
                    SharedResources.Gemini.HubController.ResetWiFiControllerToDefaults();
                    form.Network.PerformClick();
                }),
                Step.On<NetworkConfigForm>(form =>
                {
                    // Installs the module again before closing, so the next opening of the window
                    // finds it.
                    Assert.Equal("WiFi Module Not Attached", form.Find<Label>("WiFiModStatus").Text);
                    Hub.WiFiInstalled = true;
                    form.ClickButton("CloseBTN");
                }),
                Step.On<SetupDialogForm>(form =>
                {
                    SharedResources.Gemini.HubController.ResetWiFiControllerToDefaults();
                    form.Network.PerformClick();
                }),
                Step.On<NetworkConfigForm>(form =>
                {
                    Assert.Equal("Broadcasting", form.Find<Label>("labelNetworkStatus").Text);
                    form.ClickButton("buttonScan");
                }),
                Step.On<WiFiScannerForm>(form =>
                {
                    // The simulator offers five networks; the third one is chosen.
                    Assert.Equal(5, form.Networks.Items.Count);
                    form.Networks.SelectedIndex = 2;
                    form.OK.PerformClick();
                }),
                Step.On<NetworkConfigForm>(form =>
                {
                    // Choosing a scanned network fills in its name and security type; the step
                    // above waits for the name to appear before it acts.
                    Assert.Equal("WEP-40", form.Find<ComboBox>("TypeBox").SelectedItem);
                    form.Find<TextBox>("KeyBox").Text = "abcde";
                    form.Find<DomainUpDown>("IndexBox").SelectedIndex = 1;
                    form.ClickButton("ApplyButton");
                }, form => form.Find<TextBox>("NameBox").Text == "Backyard"),
                Step.CloseMessageBox(),
                Step.On<SetupDialogForm>(form =>
                {
                    // The hub reports the applied network and a security mode of 'D'.
                    Assert.Equal("Backyard", Hub.WiFiNetwork);
                    Assert.Equal('D', Hub.WiFiSecurityMode);
                    // Applying the settings leaves the driver disconnected, so it reconnects here;
                    // this step starts only once Connect is enabled again.
                    Assert.False(SharedResources.IsConnected());
                    form.Connect.PerformClick();
                }, form => form.Connect.Enabled),
                Step.On<SetupDialogForm>(form => form.Network.PerformClick(), form => form.ConfigureButtonsGroup.Enabled),
                Step.On<NetworkConfigForm>(form => form.ClickButton("buttonIPConfig")),
                Step.On<WiFiIPSetup>(form =>
                {
                    form.Dhcp.Checked = false;
                    form.IPAddress.Text = "10.0.0.20";
                    form.SubnetMask.Text = "255.255.255.0";
                    form.Gateway.Text = "10.0.0.1";
                    form.OK.PerformClick();
                }),
                Step.On<SetupDialogForm>(form =>
                {
                    Assert.False(Hub.Dhcp);
                    Assert.Equal("10.0.0.20", Hub.StaticAddress);
                    // The step waits until the configure buttons are enabled, meaning the
                    // reconnection made above has finished.
                    form.Network.PerformClick();
                }, form => form.ConfigureButtonsGroup.Enabled),
                Step.On<NetworkConfigForm>(form => form.ClickButton("RestoreButton")),
                Step.CloseMessageBox(),
                Step.On<SetupDialogForm>(form =>
                {
                    // Restoring puts the hub back on its default network and again leaves Connect
                    // enabled, which this step waits for.
                    Assert.Equal("JalrobexConfig", Hub.WiFiNetwork);
                    form.Disconnect.PerformClick();
                    form.Close();
                }, form => form.Connect.Enabled));
        }
    }
}
