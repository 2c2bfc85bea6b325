namespace Update
{
    partial class FrmChecking
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_lbContext;

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox m_pic;
        private System.Windows.Forms.Timer m_timer;

        protected override void Dispose( bool disposing )
        {
            if (disposing && ( components != null ))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_lbContext = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_pic = new System.Windows.Forms.PictureBox();
            this.m_timer = new System.Windows.Forms.Timer( this.components );
            this.panel1.SuspendLayout();
            ( ( System.ComponentModel.ISupportInitialize )( this.m_pic ) ).BeginInit();
            this.SuspendLayout();
            // 
            // m_lbContext
            // 
            this.m_lbContext.AutoSize = true;
            this.m_lbContext.Font = new System.Drawing.Font( "宋体", 16F );
            this.m_lbContext.Location = new System.Drawing.Point( 159, 134 );
            this.m_lbContext.Name = "m_lbContext";
            this.m_lbContext.Size = new System.Drawing.Size( 131, 22 );
            this.m_lbContext.TabIndex = 0;
            this.m_lbContext.Text = "正在更新...";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add( this.m_pic );
            this.panel1.Controls.Add( this.m_lbContext );
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point( 0, 0 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size( 440, 200 );
            this.panel1.TabIndex = 1;
            // 
            // m_pic
            // 
            this.m_pic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.m_pic.Location = new System.Drawing.Point( 199, 69 );
            this.m_pic.Name = "m_pic";
            this.m_pic.Size = new System.Drawing.Size( 30, 30 );
            this.m_pic.TabIndex = 1;
            this.m_pic.TabStop = false;
            // 
            // FrmChecking
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size( 440, 200 );
            this.Controls.Add( this.panel1 );
            this.Name = "FrmChecking";
            this.Text = "FrmChecking";
            this.panel1.ResumeLayout( false );
            this.panel1.PerformLayout();
            ( ( System.ComponentModel.ISupportInitialize )( this.m_pic ) ).EndInit();
            this.ResumeLayout( false );

        }
    }
}
