/*
 * Base popup form with no taskbar entry that the user drags by pressing on its client area. A
 * press records the screen cursor position, each move while pressed shifts the form by the
 * cursor's travel, and release stops the drag.
 */
using System;
using System.Windows.Forms;
using Y.Skin.YoForm.Shadow;
using System.Drawing;

namespace Update
{
    public partial class FmUpdata : ShadowForm
    {
        bool m_mouseDown;
        private Point  m_point;
        public FmUpdata()
        {
            InitializeComponent();
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(FmUpdata_Load);
            this.MouseDown += new MouseEventHandler(FmUpdata_MouseDown);
            this.MouseMove += new MouseEventHandler(FmUpdata_MouseMove);
            this.MouseUp += new MouseEventHandler(FmUpdata_MouseUp);
        }

        public void FmUpdata_MouseUp( object sender, MouseEventArgs e )
        {
            m_mouseDown = false;
        }

        public void FmUpdata_MouseMove( object sender, MouseEventArgs e )
        {
            if (m_mouseDown)
            {
                // Screen coordinates are used because the form moves under the cursor. With the
                // form at (100,100) and the cursor going from (500,300) to (510,295), the form
                // moves to (110,95).
                this.Location = new Point( this.Location.X + System.Windows.Forms.Cursor.Position.X - m_point.X, this.Location.Y + System.Windows.Forms.Cursor.Position.Y - m_point.Y );
                m_point = System.Windows.Forms.Cursor.Position;
            }
        }

        public void FmUpdata_MouseDown( object sender, MouseEventArgs e )
        {
            m_mouseDown = true;
            m_point = Cursor.Position;
        }

        private void FmUpdata_Load(object sender, EventArgs e)
        {
        }
    }
}
