/*
 * Progress form shown while updating, with an eight-frame spinner and a label whose trailing dots
 * cycle. Loading the form starts a 100 ms timer whose tick advances one counter that drives both
 * the frame and the number of dots. A caller can replace the label text through the string
 * constructor or SetContext, and reports the outcome with SetResult, which raises
 * ActUpdateFinished. Pressing on panel1 drags the form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Update.Properties;


namespace Update
{
    public partial class FrmChecking : FmUpdata
    {
        /// <summary>
        /// Limit for the tick counter: once it passes this value it restarts at zero instead of
        /// growing without bound.
        /// </summary>
        const int g_ticksUp = 10000;
        bool m_mouseDown;
        private Point m_point;
        private int m_tick;
        private bool m_bUpdateSuccessed;
        /// <summary>
        /// Base text that the timer decorates with dots. English uses the English word and any
        /// other language the Chinese one.
        /// </summary>
        private string m_txt =  LanguageManage.Instance().LanguageType == LanguageType.English ? "Updating" : "更新中";

        /// <summary>
        /// Raised by SetResult with the success flag; handlers run on the thread that calls
        /// SetResult.
        /// </summary>
        public event Action<bool> ActUpdateFinished;

        public FrmChecking()
        {
            this.InitializeComponent();
            this.StartPosition = FormStartPosition.CenterScreen;
            this.BackColor = Color.White;
            Opacity = 0.9;
            this.Load += new EventHandler(FrmChecking_Load);
            this.panel1.MouseDown += new MouseEventHandler( PMouseDown );
            this.panel1.MouseMove += new MouseEventHandler( PMouseMove );
            this.panel1.MouseUp += new MouseEventHandler( PMouseUp );
            this.m_lbContext.Text = LanguageManage.Instance().LanguageType == LanguageType.English ? "Updating..." : "正在更新...";
        }

        private void FrmChecking_Load(object sender, EventArgs e)
        {
            // At 100 ms per tick the spinner turns once every 8 ticks (0.8 s) and the dots change
            // every 4 ticks (0.4 s).
            this.m_timer.Interval = 100;
            this.m_timer.Start();
            // Subscribing after Start still catches the first tick, because ticks arrive through
            // the message loop only after Load returns.
            this.m_timer.Tick += new EventHandler(m_timer_Tick);
        }

        private System.Drawing.Bitmap GetResourceBitmap(string strImageName)
        {
            object obj = global::Update.Properties.Resources.ResourceManager.GetObject(strImageName, global::Update.Properties.Resources.Culture);
            return (System.Drawing.Bitmap)obj;
        }

        private System.Drawing.Image GetResourceImage(string strImageName)
        {
            object obj = global::Update.Properties.Resources.ResourceManager.GetObject(strImageName, global::Update.Properties.Resources.Culture);
            return (System.Drawing.Image)obj;
        }

        private void m_timer_Tick(object sender, EventArgs e)
        {
            if (m_tick > g_ticksUp)
            {
                m_tick = 0;
            }
            // The frame index is the counter modulo 8, so tick 13 shows the sixth frame (index 5).
            int iRes = m_tick % 8;
            // The image being replaced is kept so it can be disposed once the new frame is set.
            // This stops frames taken off the PictureBox from holding their resources until
            // collection.
            Image old = this.m_pic.Image;
            switch (iRes)
            {
                case 0:
                    this.m_pic.Image = this.GetResourceImage("更新1");
                    break;
                case 1:
                    this.m_pic.Image = this.GetResourceImage("更新2");
                    break;
                case 2:
                    this.m_pic.Image = this.GetResourceImage("更新3");
                    break;
                case 3:
                    this.m_pic.Image = this.GetResourceImage("更新4");
                    break;
                case 4:
                    this.m_pic.Image = this.GetResourceImage("更新5");
                    break;
                case 5:
                    this.m_pic.Image = this.GetResourceImage("更新6");
                    break;
                case 6:
                    this.m_pic.Image = this.GetResourceImage("更新7");
                    break;
                case 7:
                    this.m_pic.Image = this.GetResourceImage("更新8");
                    break;
                default:
                    this.m_pic.Image = this.GetResourceImage("更新1");
                    break;
            }
            if (old != null)
            {
                old.Dispose();
            }
            // Dots follow the counter modulo 16 in blocks of four: ticks 0–3 show no dot, 4–7 one,
            // 8–11 two and 12–15 three. For example, tick 21 (21 % 16 = 5) shows one dot.
            switch( m_tick % 16 )
            {
            case 0:         case 1:        case 2:         case 3:
                this.m_lbContext.Text = m_txt;
                break;
            case 4:         case 5:        case 6:         case 7:
                 this.m_lbContext.Text = m_txt + ".";
                break;
            case 8:         case 9:        case 10:        case 11:
                    this.m_lbContext.Text = m_txt + "..";
                break;
            case 12:        case 13:        case 14:        case 15:
                    this.m_lbContext.Text = m_txt + "...";
                break;
            default:
                    this.m_lbContext.Text = m_txt + "...";
                   break;
            }
            m_tick++;
        }

        /// <summary>
        /// Same setup as the default constructor, but the caller's text becomes both the label and
        /// the base text that the timer decorates.
        /// </summary>
        public FrmChecking( string txt )
        {
            this.InitializeComponent();
            this.StartPosition = FormStartPosition.CenterScreen;
            this.BackColor = Color.White;
            Opacity = 0.9;
            this.Load += new EventHandler(FrmChecking_Load);
            this.panel1.MouseDown += new MouseEventHandler( PMouseDown );
            this.panel1.MouseMove += new MouseEventHandler( PMouseMove );
            this.panel1.MouseUp += new MouseEventHandler( PMouseUp );
            this.m_lbContext.Text = txt;
            this.m_txt = txt;
        }

        /// <summary>
        /// Updates m_txt as well as the label, because otherwise the next tick would overwrite the
        /// label with the old text.
        /// </summary>
        public void SetContext( string txt )
        {
            this.m_lbContext.Text = txt;
            this.m_txt = txt;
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

        /// <summary>
        /// Stores the outcome and raises ActUpdateFinished once per call. With no subscribers, only
        /// the flag is set.
        /// </summary>
        public void SetResult( bool bRes )
        {
            this.m_bUpdateSuccessed = bRes;
            if (ActUpdateFinished != null)
            {
                ActUpdateFinished( bRes );
            }
        }
    }
}
