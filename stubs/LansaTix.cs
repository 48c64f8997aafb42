// Stand-in for the client (LansaTix.exe) in the download server's package: a small window that
// stays open until it is closed.
using System.Drawing;
using System.Windows.Forms;

class LansaTix
{
    static void Main()
    {
        Form form = new Form { Text = "LansaTix", ClientSize = new Size(320, 120) };
        form.Controls.Add(new Label { Text = "LansaTix 客户端替身", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        Application.Run(form);
    }
}
