namespace Update
{
    partial class FrmAsk
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button m_btClose;
        private System.Windows.Forms.Button m_btUpdata;
        private System.Windows.Forms.Label m_lbContext;
        private System.Windows.Forms.Label m_lbTitle;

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
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_lbContext = new System.Windows.Forms.Label();
            this.m_btClose = new System.Windows.Forms.Button();
            this.m_btUpdata = new System.Windows.Forms.Button();
            this.m_lbTitle = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
            | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.panel1.AutoSize = true;
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add( this.m_lbContext );
            this.panel1.Controls.Add( this.m_btClose );
            this.panel1.Controls.Add( this.m_btUpdata );
            this.panel1.Controls.Add( this.m_lbTitle );
            this.panel1.Location = new System.Drawing.Point( 0, 0 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size( 440, 200 );
            this.panel1.TabIndex = 1;
            // 
            // m_lbContext
            // 
            this.m_lbContext.AutoSize = true;
            this.m_lbContext.BackColor = System.Drawing.Color.White;
            this.m_lbContext.Font = new System.Drawing.Font( "微软雅黑", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 134 ) ) );
            this.m_lbContext.ForeColor = System.Drawing.Color.Black;
            this.m_lbContext.Location = new System.Drawing.Point( 40, 80 );
            this.m_lbContext.Margin = new System.Windows.Forms.Padding( 0 );
            this.m_lbContext.Name = "m_lbContext";
            this.m_lbContext.Size = new System.Drawing.Size( 309, 20 );
            this.m_lbContext.TabIndex = 2;
            this.m_lbContext.Text = "检查到新版本，是否立即关闭程序进行更新？";
            // 
            // m_btClose
            // 
            this.m_btClose.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.m_btClose.BackColor = System.Drawing.Color.Silver;
            this.m_btClose.FlatAppearance.BorderSize = 0;
            this.m_btClose.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ActiveBorder;
            this.m_btClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 224 ) ) ) ), ( ( int )( ( ( byte )( 224 ) ) ) ), ( ( int )( ( ( byte )( 224 ) ) ) ) );
            this.m_btClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btClose.Font = new System.Drawing.Font( "微软雅黑", 12F );
            this.m_btClose.Location = new System.Drawing.Point( 296, 136 );
            this.m_btClose.Name = "m_btClose";
            this.m_btClose.Size = new System.Drawing.Size( 120, 40 );
            this.m_btClose.TabIndex = 4;
            this.m_btClose.Text = "关闭";
            this.m_btClose.UseVisualStyleBackColor = false;
            this.m_btClose.Click += new System.EventHandler( this.m_btClose_Click );
            // 
            // m_btUpdata
            // 
            this.m_btUpdata.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.m_btUpdata.BackColor = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 28 ) ) ) ), ( ( int )( ( ( byte )( 127 ) ) ) ), ( ( int )( ( ( byte )( 255 ) ) ) ) );
            this.m_btUpdata.FlatAppearance.BorderSize = 0;
            this.m_btUpdata.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 24 ) ) ) ), ( ( int )( ( ( byte )( 111 ) ) ) ), ( ( int )( ( ( byte )( 224 ) ) ) ) );
            this.m_btUpdata.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 26 ) ) ) ), ( ( int )( ( ( byte )( 119 ) ) ) ), ( ( int )( ( ( byte )( 240 ) ) ) ) );
            this.m_btUpdata.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btUpdata.Font = new System.Drawing.Font( "微软雅黑", 12F );
            this.m_btUpdata.ForeColor = System.Drawing.Color.Black;
            this.m_btUpdata.Location = new System.Drawing.Point( 168, 136 );
            this.m_btUpdata.Name = "m_btUpdata";
            this.m_btUpdata.Size = new System.Drawing.Size( 120, 40 );
            this.m_btUpdata.TabIndex = 3;
            this.m_btUpdata.Text = "更新";
            this.m_btUpdata.UseVisualStyleBackColor = false;
            this.m_btUpdata.Click += new System.EventHandler( this.btUpdata_Click );
            // 
            // m_lbTitle
            // 
            this.m_lbTitle.Font = new System.Drawing.Font( "微软雅黑", 13F, System.Drawing.FontStyle.Bold );
            this.m_lbTitle.Location = new System.Drawing.Point( 40, 48 );
            this.m_lbTitle.Margin = new System.Windows.Forms.Padding( 40, 48, 3, 0 );
            this.m_lbTitle.Name = "m_lbTitle";
            this.m_lbTitle.Size = new System.Drawing.Size( 150, 25 );
            this.m_lbTitle.TabIndex = 1;
            this.m_lbTitle.Text = "提示";
            // 
            // FrmAsk
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size( 440, 200 );
            this.ControlBox = false;
            this.Controls.Add( this.panel1 );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAsk";
            this.Text = "FrmAsk";
            this.panel1.ResumeLayout( false );
            this.panel1.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();

        }


    }
}
