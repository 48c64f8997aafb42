/*
 * Provides the custom close and minimize buttons. Each finds its containing form with FindForm and
 * then closes or minimizes that form.
 */
using System;
using System.Windows.Forms;

namespace dalviZaService.UserControls
{
    public partial class ucSysBtn : UserControl
    {
        public ucSysBtn()
        {
            InitializeComponent();
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.FindForm().Close();
        }

        private void picMin_Click(object sender, EventArgs e)
        {
            this.FindForm().WindowState = FormWindowState.Minimized;
        }
    }
}
