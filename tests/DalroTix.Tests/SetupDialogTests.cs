using ASCOM.DalroTix;
using ASCOM.DalroTix.Properties;
using ASCOM.DalroTix.UI;
using Xunit;

namespace DalroTix.Tests
{
    public class SetupDialogTests : HubTests
    {
        [Fact]
        public void EndpointDecidesConnectAndConnectingEnablesConfiguration()
        {
            Ui.Run(() => new SetupDialogController().ShowDialog(),
                Step.On<SetupDialogForm>(form =>
                {
                    form.Address.Text = "no such host!";
                    form.Port.Text = "x";
                    Assert.False(form.Connect.Enabled);
                    form.Address.Text = "127.0.0.1";
                    form.Port.Text = Hub.Port.ToString();
                    Assert.True(form.Connect.Enabled);
                    Assert.Equal("127.0.0.1:" + Hub.Port, Settings.Default.HubConnectionString);
                    form.Connect.PerformClick();
                }),
                Step.On<SetupDialogForm>(form =>
                {
                    Assert.True(SharedResources.IsConnected());
                    Assert.True(form.ConfigureButtonsGroup.Enabled);
                    Assert.False(form.Connect.Enabled);
                    form.LedBrightness.Value = 80;
                    Assert.Equal(80, Hub.LedBrightness);
                    form.Disconnect.PerformClick();
                    Assert.False(SharedResources.IsConnected());
                    Assert.True(form.Connect.Enabled);
                    Assert.False(form.ConfigureButtonsGroup.Enabled);
                    form.Close();
                }, form => form.Disconnect.Enabled));
        }
    }
}
