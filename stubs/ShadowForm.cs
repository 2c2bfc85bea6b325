// Stand-in for the third-party skin library Y.Skin (YoForm.Shadow.ShadowForm), which no package
// registry serves: a plain borderless Form, all that FmUpdata and the forms under it use of it.
using System.Windows.Forms;

namespace Y.Skin.YoForm.Shadow
{
    public class ShadowForm : Form
    {
        public ShadowForm()
        {
            this.FormBorderStyle = FormBorderStyle.None;
        }
    }
}
