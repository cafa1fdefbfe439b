using System.Linq;
using System.Windows.Forms;
using FootballRegister;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FootballRegister.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void StartShowsTheWindowWithItsControls()
        {
            using (var form = new Form1())
            {
                form.Show();
                Application.DoEvents();
                Assert.Equal("Team Registration v1.6", form.Text);
                Assert.NotNull(form.Icon);
                var names = form.Controls.Cast<Control>().Select(c => c.Text).ToList();
                Assert.Contains("Choose DB", names);
                Assert.Contains("Generate ScreenShot", names);
                Assert.Contains("Checking Teams In", names);
                Assert.NotNull(Form1.DLinkudp);
                Assert.InRange(((System.Net.IPEndPoint)Form1.DLinkudp.Client.LocalEndPoint).Port, 9000, 9009);
            }
        }
    }
}
