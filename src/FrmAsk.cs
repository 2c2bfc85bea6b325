/*
 * Update prompt on top of FmUpdata that sets OK from the update button and Cancel from the close
 * button, so a caller reads the choice from ShowDialog. The constructor picks English or Chinese
 * texts from LanguageManage. It wires dragging to panel1, which covers the client area and takes
 * the mouse events the base form listens for. SetText, SetBtText and ShowButton let a caller reuse
 * the dialog for other messages.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Update
{
    public partial class FrmAsk : FmUpdata
    {
        /// <summary>
        /// These hide the base class fields of the same names, so the panel drag keeps its own
        /// state.
        /// </summary>
        bool m_mouseDown;
        private Point m_point;
        public FrmAsk()
        {
            this.InitializeComponent();
            m_lbTitle.ForeColor = Color.FromArgb( 51, 51, 51 );
            m_lbContext.ForeColor = Color.FromArgb( 102, 102, 102 );
            this.ShowInTaskbar = false;
            this.panel1.MouseDown += new MouseEventHandler( PMouseDown );
            this.panel1.MouseMove += new MouseEventHandler( PMouseMove );
            this.panel1.MouseUp += new MouseEventHandler( PMouseUp );
            this.StartPosition = FormStartPosition.CenterScreen;
            this.m_btClose.FlatStyle = FlatStyle.Flat;
            this.m_btUpdata.FlatStyle = FlatStyle.Flat;
            this.m_btClose.FlatAppearance.BorderColor = Color.White;
            this.m_btUpdata.FlatAppearance.BorderColor = Color.White;
            this.m_btClose.FlatAppearance.BorderSize = 0;
            this.m_btUpdata.FlatAppearance.BorderSize = 0;
            this.TopMost = true;
            this.m_lbTitle.Text = LanguageManage.Instance().LanguageType == LanguageType.English ? "Prompt" : "提示";
            if( LanguageManage.Instance().LanguageType == LanguageType.English )
            {
                // For any language other than English, the designer's Chinese message stays.
                this.m_lbContext.Text = "Find new version.Exit to update now?";
            }
            this.m_btUpdata.Text = LanguageManage.Instance().LanguageType == LanguageType.English ? "Update" : "更新";
            this.m_btClose.Text = LanguageManage.Instance().LanguageType == LanguageType.English ? "Close" : "关闭";
        }

        public void PMouseUp( object sender, MouseEventArgs e )
        {
            m_mouseDown = false;
        }

        public void PMouseMove( object sender, MouseEventArgs e )
        {
            if (m_mouseDown)
            {
                this.Location = new Point( this.Location.X + System.Windows.Forms.Cursor.Position.X - m_point.X, this.Location.Y + System.Windows.Forms.Cursor.Position.Y - m_point.Y );
                m_point = System.Windows.Forms.Cursor.Position;
            }
        }

        public void PMouseDown( object sender, MouseEventArgs e )
        {
            m_mouseDown = true;
            m_point = Cursor.Position;
        }

        private void btUpdata_Click( object sender, EventArgs e )
        {
            // Setting DialogResult on a modally shown form closes it with that value.
            this.DialogResult = DialogResult.OK;
        }

        private void m_btClose_Click( object sender, EventArgs e )
        {
            this.DialogResult = DialogResult.Cancel;
        }

        public void SetText( string title, string context )
        {
            this.m_lbTitle.Text = title;
            this.m_lbContext.Text = context;
            Graphics gp = this.m_lbContext.CreateGraphics();
            SizeF size = gp.MeasureString( this.m_lbContext.Text, this.m_lbContext.Font );
            gp.Dispose();
            // Grows the form beyond its 440x200 design size when the message is large. Text
            // measuring 380 by 60 pixels gives a width of 440 + 240 = 680 and a height of 200 + 25
            // = 225. Smaller text never shrinks the form.
            int addheight =(int)size.Height - 35;
            this.Height = 200 + (addheight > 0 ? addheight : 0);
            int addwidth = (int)size.Width - 140;
            this.Width = 440 + (addwidth > 0 ? addwidth : 0);
        }

        public void SetBtText( string btSureText, string btCanceText )
        {
            this.m_btUpdata.Text = btSureText;
            this.m_btClose.Text = btCanceText;
        }

        public void ShowButton( bool bBtSure, bool bBtCance )
        {
            this.m_btUpdata.Visible = bBtSure;
            this.m_btClose.Visible = bBtCance;
        }
    }
}
