using System.Windows.Forms;

namespace AlmeNia
{
    /// <summary>
    /// ParentForm keeps a field of this type; nothing opens it.
    /// </summary>
    public class frmHelp : Form
    {
        public frmHelp()
        {
            this.Name = "frmHelp";
            this.Text = "Help";
        }
    }
}
