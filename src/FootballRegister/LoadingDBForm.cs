using System.Drawing;
using System.Windows.Forms;

namespace Football
    {
    /// <summary>
    /// Small window shown while databases open or notices are sent. Its title carries the message.
    /// </summary>
    public class LoadingDBForm : Form
        {
        public LoadingDBForm()
            {
            Text = "Loading Database, Please Wait....";
            ClientSize = new Size(320, 20);
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            }
        }
    }
