// Stand-in for the uninstaller (卸载.exe) in the download server's package: it says what it is and
// removes nothing.
using System.Windows.Forms;

class Uninstall
{
    static void Main()
    {
        MessageBox.Show("卸载程序替身", "卸载");
    }
}
