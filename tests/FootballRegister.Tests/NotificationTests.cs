/*
 * Checks the UDP notices sent after a saved change: a loopback listener's port is typed into
 * PortTextBox, and the tests watch what arrives and when, pumping the window's events meanwhile.
 * They also check that later changes replace pending ones, that an unticked box or an unreadable
 * port behaves as described, and that the receive loop survives malformed packets.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Football;
using FootballNetwork.Header;
using Xunit;

namespace FootballRegister.Tests
{
    public class NotificationTests
    {
        /// <summary>The next packet on the listener, pumping the window's timer meanwhile; null after the timeout.</summary>
        static byte[] Receive(MainWindow window, UdpClient listener, int milliseconds)
        {
            // Pumping keeps the window's timer firing, and the delayed send depends on that timer.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (listener.Available == 0 && DateTime.Now < end) window.Pump(20);
            if (listener.Available == 0) return null;
            var from = new IPEndPoint(IPAddress.Any, 0);
            return listener.Receive(ref from);
        }

        /// <summary>
        /// Splits the packet into 32-bit integers in the machine's byte order; 36 bytes give nine.
        /// </summary>
        static int[] Ints(byte[] packet) => Enumerable.Range(0, packet.Length / 4).Select(i => BitConverter.ToInt32(packet, i * 4)).ToArray();

        static UdpClient Listen(MainWindow window, bool notify)
        {
            // Port 0 lets the system choose a free port.
            var listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            window.Get<TextBox>("PortTextBox").Text = ((IPEndPoint)listener.Client.LocalEndPoint).Port.ToString();
            window.Get<CheckBox>("SendNoteCheckBox").Checked = notify;
            return listener;
        }

        [Fact]
        public void ASavedChangeSendsOnePacketAfterTheDelayWithTheWaitForm()
        {
            using (var window = new MainWindow())
            using (var listener = Listen(window, true))
            {
                int db = window.Open("club.s3db", Template.Path3Ages);
                DateTime saved = DateTime.Now;
                window.Click(db, 2, 0, Step.Titled("Add or Edit Team", f => Step.Button(f, "Update").PerformClick()), Step.Press("Team due Email", "No"));

                // Nothing may arrive within the first second, while the wait form shows.
                Assert.Null(Receive(window, listener, 1000));
                LoadingDBForm wait = Application.OpenForms.OfType<LoadingDBForm>().Single();
                Assert.Equal("Updating DB, Please Wait....", wait.Text);
                Assert.True(wait.Visible);

                byte[] packet = Receive(window, listener, 3000);
                // The packet comes no sooner than two seconds after the save.
                Assert.True(DateTime.Now - saved >= TimeSpan.FromMilliseconds(2000));
                Assert.Equal(36, packet.Length);
                Assert.Equal(new[] { 2, 1, 1, 1, 0, 2, 0, 0, 0 }, Ints(packet));

                while (Form1.SlaveReply != Form1.SLAVE_REPLY.NOT_WAITING) window.Pump(50);
                // Once the reply state returns to NOT_WAITING, the wait form is hidden and no
                // second packet has followed.
                Assert.False(wait.Visible);
                Assert.Equal(0, listener.Available);
            }
        }

        [Fact]
        public void LaterChangesInsideTheDelayReplaceTheEarlierAndAnUntickedBoxSendsNothing()
        {
            using (var window = new MainWindow())
            using (var listener = Listen(window, true))
            {
                // A second call made a second after the first replaces it: one packet arrives,
                // carrying 2 and 3 in its fourth and fifth integers, and no other follows.
                Form1.SendResultNotificationSlaves(0, 1, RESULT_TYPE.LEAGUE, 0, 0, 0);
                window.Pump(1000);
                Form1.SendResultNotificationSlaves(2, 3, RESULT_TYPE.LEAGUE, 0, 0, 0);
                byte[] packet = Receive(window, listener, 3000);
                Assert.Equal(new[] { 2, 3 }, Ints(packet).Skip(3).Take(2));
                Assert.Null(Receive(window, listener, 1500));

                // The state is reset by hand, since the earlier send may leave it waiting; with
                // the box unticked it stays NOT_WAITING and nothing is sent.
                Form1.SlaveReply = Form1.SLAVE_REPLY.NOT_WAITING;
                window.Get<CheckBox>("SendNoteCheckBox").Checked = false;
                Form1.SendResultNotificationSlaves(4, 0, RESULT_TYPE.LEAGUE, 0, 0, 0);
                Assert.Equal(Form1.SLAVE_REPLY.NOT_WAITING, Form1.SlaveReply);
                Assert.Null(Receive(window, listener, 2500));
            }
        }

        [Fact]
        public void APortThatDoesNotParseKeepsTheLastPort()
        {
            using (var window = new MainWindow())
            using (var listener = Listen(window, true))
            {
                // "80a0" does not parse, so the packet still goes to the listener's port set
                // before.
                window.Get<TextBox>("PortTextBox").Text = "80a0";
                Form1.SendResultNotificationSlaves(1, 1, RESULT_TYPE.LEAGUE, 0, 0, 0);
                Assert.NotNull(Receive(window, listener, 3000));
            }
        }

        [Fact]
        public void TheListenLoopIgnoresBadPacketsAndKeepsReceiving()
        {
            using (var window = new MainWindow())
            using (var sender = new UdpClient())
            {
                // A four-byte packet passed straight to the handler must not throw.
                window.Call("ProcessDLinkRxPacket", new byte[4], 4, "127.0.0.1", 1);
                var listen = new IPEndPoint(IPAddress.Loopback, ((IPEndPoint)Form1.DLinkudp.Client.LocalEndPoint).Port);
                var good = new byte[12];
                // A well-formed packet holds the marker header, the result-update type and one
                // more integer.
                BitConverter.GetBytes((int)CONSTANTS.FOOTBALL_MARKER_HEADER).CopyTo(good, 0);
                BitConverter.GetBytes((int)CONSTANTS.NOTIFY_RESULT_UPDATE).CopyTo(good, 4);
                BitConverter.GetBytes(1).CopyTo(good, 8);
                // A too-short packet, an all-zero one and two good ones are sent in turn; an empty
                // queue afterwards shows the loop read them all.
                foreach (byte[] packet in new[] { new byte[3], new byte[36], good, good })
                {
                    sender.Send(packet, packet.Length, listen);
                    window.Pump(300);
                }
                Assert.Equal(0, Form1.DLinkudp.Available);
            }
        }
    }
}
