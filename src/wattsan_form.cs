/*
 * Shows electricity demand against supply capacity as a small borderless meter window with a tray
 * icon. It periodically fetches a CSV for the selected provider or user path and parses it into
 * the current reading plus per-hour and per-slot arrays. timer1 checks once a second whether a
 * download is due; each download runs GetServerData (or a file read), then the parser chosen by
 * giEpcoType, then UpdateData, which refreshes labels, tray text and alert balloons and calls
 * DrawMeter. All parsers write the same shared state: PowerData, PowerData24, PowerData5m,
 * gdPowerRatio, gdPrevRatio, gdPeekRatio and giFluctuationState. They read gbUpdate and
 * giEpcoType_prev to decide whether a failed parse wipes the shown values or keeps the last good
 * ones. Settings are restored through Parameter.Default before the window is placed and saved
 * again when the form is closing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace wattsan
{
    public partial class wattsan_form : Form
    {
        //30分ごと、現在の東電データ(340kB程度)
        public const string  gsRequestUrl_Tohden = "http://www.tepco.co.jp/forecast/html/images/juyo-j.csv";
        /// <summary>
        /// Each constant is a fixed CSV source picked by giEpcoType in timer1_Tick; the text is
        /// decoded as Shift_JIS by GetServerData.
        /// </summary>
        public const string  gsRequestUrl_Kanden = "http://www.kepco.co.jp/yamasou/juyo1_kansai.csv";
        public const string gsRequestUrl_Tohoku = "http://setsuden.tohoku-epco.co.jp/common/demand/juyo_tohoku.csv";
        public const string gsRequestUrl_Chuden = "http://denki-yoho.chuden.jp/denki_yoho_content_data/juyo_cepco.csv";
        /// <summary>
        /// Unlike the others this is only a prefix: timer1_Tick appends a date-based file name made
        /// of a four-digit year, two-digit month, two-digit day and ".csv".
        /// </summary>
        public const string gsRequestUrl_Kyushu = "http://www.kyuden.co.jp/power_usages/csv/electric_power_usage";
        
        /// <summary>
        /// Selects both the download source and the parser in timer1_Tick, and the graph window in
        /// ToolStripMenuItem_Graph_Click; it is restored and saved through Parameter.Default, and
        /// ToolStripMenuItem_EpcoCheck mirrors it into the menu checks.
        /// </summary>
        public int giEpcoType = 1;//1:東京 2:関西 3:東北 4:中部 5:九州 6:ユーザー指定
        /// <summary>
        /// Used only when giEpcoType is 6: timer1_Tick first opens it as a local file and, if that
        /// throws, fetches it over HTTP.
        /// </summary>
        public string gsRequestUrl_User = "";
        /// <summary>
        /// Provider type of the last successful parse, -1 until one succeeds; comparing it with
        /// giEpcoType lets a failed parse right after a provider switch clear the numbers instead
        /// of keeping another provider's values.
        /// </summary>
        private int giEpcoType_prev = -1;
       
        /// <summary>
        /// Warning threshold in percent, compared against gdPowerRatio; it is persisted and
        /// editable through the warning-level dialog, and it also suppresses the new-version
        /// balloon when reached.
        /// </summary>
        public double ciAlertLevel1 = 97.0;
        /// <summary>
        /// Error threshold in percent; unlike ciAlertLevel1 it is neither saved nor editable in the
        /// code shown.
        /// </summary>
        public double ciAlertLevel2 = 100.0;
        /// <summary>
        /// Fetched at most once per successful check per day of the month; the text must be a
        /// dotted four-part version number for the comparison in timer1_Tick to succeed.
        /// </summary>
        public const string gsVersionUrl = "http://vendor.example/Wattsan/version.inf";
        
        //読み込みバッファ
        public string gsResultXml = "";

        #region 定義部
        /// <summary>
        /// One reading with its timestamp, capacity figure, forecast peak and previous-day figure;
        /// the same type holds the latest reading (PowerData) and every hourly or sub-hourly slot
        /// in the arrays.
        /// </summary>
        public class stPowerData
        {
            public string sArea;

            /// <summary>
            /// Stored in whatever unit sUnit names, as read from the CSV without conversion.
            /// </summary>
            public double dUsage;           //実績値
            public double dCapacity;						//ピーク時供給力
            /// <summary>
            /// Start and end hour of the capacity time range; both hold the same hour when the CSV
            /// gives a single time, and both become 0 when the time cannot be parsed.
            /// </summary>
            public int iCapHour1;
            public int iCapHour2;

            public int iYear;
            public int iMonth;
            public int iDay;
            public int iHour;	//5分間値のときのみ有効
            public int iMin;	//5分間値のときのみ有効
            /// <summary>
            /// True only for slots whose CSV value was present and positive; the parsers reset it
            /// at the start of each parse so slots missing from new data read as invalid.
            /// </summary>
            public bool bValid;

            /// <summary>
            /// Percentage of capacity with one decimal, as computed into gdPowerRatio by the
            /// parsers.
            /// </summary>
            public double dRatio;

            //前日実績
            public double dYesterday;

            //前日ピーク実績
            public int iPeekHour1;
            public int iPeekHour2;        //朝に前日のピーク時間を入れておけば、当日の15:00を過ぎたら勝手になおる
            public double dPeekUsage;

            /// <summary>
            /// Replaced by the parsers from unit text found in a header line; UpdateData falls back
            /// to plain kW when capacity is zero.
            /// </summary>
            public string sUnit;

            //コンストラクタ
            public stPowerData()
            {
                sArea = "";
                dUsage = 0.0;
                dCapacity = 0.0;
                iYear = 0;
                iMonth = 0;
                iDay = 0;
                iHour = 0;
                iMin = 0;
                dRatio = 0;
                bValid = false;

                dYesterday = 0.0;
                iPeekHour1 = 0;
                iPeekHour2 = 0;
                dPeekUsage = 0.0;
                sUnit = "kW";
            }
        }
        #endregion

        public bool gDebugFlag = false;

        /// <summary>
        /// Latest valid reading, overwritten row by row during a parse so that afterwards it holds
        /// the last valid row of the file.
        /// </summary>
        public stPowerData PowerData = new stPowerData();
        /// <summary>
        /// Indexed by hour 0 to 23 from the hourly rows; filled by every parser except the one for
        /// type 5.
        /// </summary>
        public stPowerData[] PowerData24 = new stPowerData[24];
        /// <summary>
        /// Sized for 20 slots per hour so the 3-minute parser fits (Hour*20 + Minute/3 reaches 479
        /// at 23:57); the 5-minute parsers use Hour*12 + Minute/5 and so fill only the first 288
        /// entries.
        /// </summary>
        public stPowerData[] PowerData5m = new stPowerData[24*20];
        /// <summary>
        /// Ratio of the previous valid row, used to choose the trend arrow; -1 means none yet,
        /// which sends the first comparison to state 0 (no arrow).
        /// </summary>
        public double gdPrevRatio = -1;

        /// <summary>
        /// Time of the last scheduled or requested download; timer1_Tick measures the update
        /// interval from here.
        /// </summary>
        public DateTime gDTprev;
        /// <summary>
        /// Set to ask for a download on the next one-second tick; menu actions and Load set it,
        /// timer1_Tick clears it before fetching.
        /// </summary>
        public bool gbDLreq = false;

        /// <summary>
        /// Latest usage/capacity percentage rounded to 0.1; drives the meter, the tray text and the
        /// alert thresholds.
        /// </summary>
        public double gdPowerRatio = 0.0;//ゲージでのパワー比

        /// <summary>
        /// Pointer position at left-button press, in the coordinates of the control that got the
        /// event; MouseMove moves the window by the offset from it.
        /// </summary>
        private Point mousePoint;
        /// <summary>
        /// True between a left press and the next mouse-up on the form or either label, so
        /// MouseMove only drags after a press on this window.
        /// </summary>
        private bool mouseDrug = false;
        

        /// <summary>
        /// Whether the shown numbers come from a successful parse; UpdateData shows a no-data
        /// message and an empty meter while it is false.
        /// </summary>
        public bool gbUpdate = false;
        /// <summary>
        /// gIcon1 is the normal tray icon, gIcon2 the alternate frame; timer2_Tick swaps between
        /// them using gbIconFlash to flash the icon during an alert.
        /// </summary>
        public Icon gIcon1;     //オリジナルの画面
        public Icon gIcon2;
        public bool gbIconFlash;
        /// <summary>
        /// Highest ratio reached in the latest parse, reset to 0 at the start of each parse;
        /// DrawMeter marks it with a red caret when positive.
        /// </summary>
        public double gdPeekRatio = 0;//今日のピーク
        public int iCurrentDay = 0;
        /// <summary>
        /// 1 steady, 2 falling, 3 rising, 0 unknown; UpdateData maps 2 to a green down arrow and 3
        /// to a red up arrow.
        /// </summary>
        public int giFluctuationState = 0;//上昇か下降か
        /// <summary>
        /// Day of the month of the last successful version fetch; starting at 0 makes the first
        /// download cycle check.
        /// </summary>
        public int iVersionCheckDate = 0;//更新確認の日
        /// <summary>
        /// Set when version text was fetched, cleared as soon as it is compared, so each fetch
        /// produces at most one balloon.
        /// </summary>
        private bool bGotVerInfo = false;
        /// <summary>
        /// Marks the visible balloon as the new-version one so a click on it opens the web page
        /// instead of just stopping the alert flash.
        /// </summary>
        private bool gbBaloonNewVer = false;

        /// <summary>
        /// True while a graph dialog is open; a left click on the tray icon does nothing during
        /// that time.
        /// </summary>
        bool gbInGraph = false;
        #region Windows Forms デザイナで生成されたコード
        private IContainer components;
        private Timer timer1;
        private Label lbl_Watts;
        private NotifyIcon notifyIcon1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem ToolStripMenuItem_Show;
        private ToolStripMenuItem ToolStripMenuItem_Exit;
        private ToolTip toolTip1;
        private ToolStripMenuItem ToolStripMenuItem_About;
        private ContextMenuStrip contextMenuStrip2;
        private Timer timer2;
        private ToolStripMenuItem ToolStripMenuItem_AlwaysOnTop;
        private ToolStripMenuItem ToolStripMenuItem_Transparent;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem ToolStripMenuItem_ManualLoad;
        private Label lbl_allow;
        private ToolStripMenuItem ToolStripMenuItem_Graph;
        private ToolStripMenuItem ToolStripMenuItem_PowerCompany;
        private ToolStripMenuItem ToolStripMenuItem_Tepco;
        private ToolStripMenuItem ToolStripMenuItem_Kanden;
        private ToolStripMenuItem ToolStripMenuItem_Tohoku;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem ToolStripMenuItem_kyushu;
        private ToolStripMenuItem ToolStripMenuItem_Chuden;
        private ToolStripMenuItem ToolStripMenuItem_WarmLevel;
        private ToolStripMenuItem ToolStripMenuItem_User;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wattsan_form));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lbl_Watts = new System.Windows.Forms.Label();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItem_Show = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_PowerCompany = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Tepco = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Kanden = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Tohoku = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Chuden = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_kyushu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_AlwaysOnTop = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Transparent = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_Graph = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_ManualLoad = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_WarmLevel = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_About = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.lbl_allow = new System.Windows.Forms.Label();
            this.ToolStripMenuItem_User = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // lbl_Watts
            // 
            this.lbl_Watts.BackColor = System.Drawing.Color.Transparent;
            this.lbl_Watts.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbl_Watts.ForeColor = System.Drawing.Color.Green;
            this.lbl_Watts.Location = new System.Drawing.Point(19, 26);
            this.lbl_Watts.Name = "lbl_Watts";
            this.lbl_Watts.Size = new System.Drawing.Size(173, 16);
            this.lbl_Watts.TabIndex = 4;
            this.lbl_Watts.Text = "lbl_Watts";
            this.lbl_Watts.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "Wattsan";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.BalloonTipClosed += new System.EventHandler(this.notifyIcon1_BalloonTipClosed);
            this.notifyIcon1.BalloonTipClicked += new System.EventHandler(this.notifyIcon1_BalloonTipClicked);
            this.notifyIcon1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseUp);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_Show,
            this.toolStripSeparator2,
            this.ToolStripMenuItem_PowerCompany,
            this.toolStripSeparator3,
            this.ToolStripMenuItem_AlwaysOnTop,
            this.ToolStripMenuItem_Transparent,
            this.toolStripSeparator1,
            this.ToolStripMenuItem_Graph,
            this.ToolStripMenuItem_ManualLoad,
            this.ToolStripMenuItem_WarmLevel,
            this.ToolStripMenuItem_About,
            this.ToolStripMenuItem_Exit});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(172, 242);
            // 
            // ToolStripMenuItem_Show
            // 
            this.ToolStripMenuItem_Show.Name = "ToolStripMenuItem_Show";
            this.ToolStripMenuItem_Show.Size = new System.Drawing.Size(171, 22);
            this.ToolStripMenuItem_Show.Text = "ウィンドウ表示する";
            this.ToolStripMenuItem_Show.Click += new System.EventHandler(this.ToolStripMenuItem_Show_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(168, 6);
            // 
            // ToolStripMenuItem_PowerCompany
            // 
            this.ToolStripMenuItem_PowerCompany.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_Tepco,
            this.ToolStripMenuItem_Kanden,
            this.ToolStripMenuItem_Tohoku,
            this.ToolStripMenuItem_Chuden,
            this.ToolStripMenuItem_kyushu,
            this.ToolStripMenuItem_User});
            this.ToolStripMenuItem_PowerCompany.Name = "ToolStripMenuItem_PowerCompany";
            this.ToolStripMenuItem_PowerCompany.Size = new System.Drawing.Size(171, 22);
            this.ToolStripMenuItem_PowerCompany.Text = "電力会社";
            // 
            // ToolStripMenuItem_Tepco
            // 
            this.ToolStripMenuItem_Tepco.Checked = true;
            this.ToolStripMenuItem_Tepco.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ToolStripMenuItem_Tepco.Name = "ToolStripMenuItem_Tepco";
            this.ToolStripMenuItem_Tepco.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_Tepco.Text = "東京電力";
            this.ToolStripMenuItem_Tepco.Click += new System.EventHandler(this.ToolStripMenuItem_Tepco_Click);
            // 
            // ToolStripMenuItem_Kanden
            // 
            this.ToolStripMenuItem_Kanden.Name = "ToolStripMenuItem_Kanden";
            this.ToolStripMenuItem_Kanden.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_Kanden.Text = "関西電力";
            this.ToolStripMenuItem_Kanden.Click += new System.EventHandler(this.ToolStripMenuItem_Kanden_Click);
            // 
            // ToolStripMenuItem_Tohoku
            // 
            this.ToolStripMenuItem_Tohoku.Name = "ToolStripMenuItem_Tohoku";
            this.ToolStripMenuItem_Tohoku.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_Tohoku.Text = "東北電力";
            this.ToolStripMenuItem_Tohoku.Click += new System.EventHandler(this.ToolStripMenuItem_Tohoku_Click);
            // 
            // ToolStripMenuItem_Chuden
            // 
            this.ToolStripMenuItem_Chuden.Name = "ToolStripMenuItem_Chuden";
            this.ToolStripMenuItem_Chuden.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_Chuden.Text = "中部電力";
            this.ToolStripMenuItem_Chuden.Click += new System.EventHandler(this.ToolStripMenuItem_Chuden_Click);
            // 
            // ToolStripMenuItem_kyushu
            // 
            this.ToolStripMenuItem_kyushu.Name = "ToolStripMenuItem_kyushu";
            this.ToolStripMenuItem_kyushu.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_kyushu.Text = "九州電力";
            this.ToolStripMenuItem_kyushu.Click += new System.EventHandler(this.ToolStripMenuItem_kyushu_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(168, 6);
            // 
            // ToolStripMenuItem_AlwaysOnTop
            // 
            this.ToolStripMenuItem_AlwaysOnTop.Name = "ToolStripMenuItem_AlwaysOnTop";
            this.ToolStripMenuItem_AlwaysOnTop.Size = new System.Drawing.Size(171, 22);
            this.ToolStripMenuItem_AlwaysOnTop.Text = "常に前面に表示(&F)";
            this.ToolStripMenuItem_AlwaysOnTop.CheckedChanged += new System.EventHandler(this.ToolStripMenuItem_AlwaysOnTop_CheckedChanged);
            this.ToolStripMenuItem_AlwaysOnTop.Click += new System.EventHandler(this.ToolStripMenuItem_AlwaysOnTop_Click);
            // 
            // ToolStripMenuItem_Transparent
            // 
            this.ToolStripMenuItem_Transparent.Name = "ToolStripMenuItem_Transparent";
            this.ToolStripMenuItem_Transparent.Size = new System.Drawing.Size(171, 22);
            this.ToolStripMenuItem_Transparent.Text = "背景を透明にする(&T)";
            this.ToolStripMenuItem_Transparent.Click += new System.EventHandler(this.ToolStripMenuItem_Transparent_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(168, 6);
            // 
            // ToolStripMenuItem_Graph
            // 
            this.ToolStripMenuItem_Graph.Name = "ToolStripMenuItem_Graph";
            this.ToolStripMenuItem_Graph.Size = new System.Drawing.Size(171, 22);
            this.ToolStripMenuItem_Graph.Text = "グラフ表示(&G)";
            this.ToolStripMenuItem_Graph.Click += new System.EventHandler(this.ToolStripMenuItem_Graph_Click);
            // 
            // ToolStripMenuItem_ManualLoad
            // 
            this.ToolStripMenuItem_ManualLoad.Name = "ToolStripMenuItem_ManualLoad";
            this.ToolStripMenuItem_ManualLoad.Size = new System.Drawing.Size(171, 22);
            this.ToolStripMenuItem_ManualLoad.Text = "最新データに更新(&N)";
            this.ToolStripMenuItem_ManualLoad.Click += new System.EventHandler(this.ToolStripMenuItem_ManualLoad_Click);
            // 
            // ToolStripMenuItem_WarmLevel
            // 
            this.ToolStripMenuItem_WarmLevel.Name = "ToolStripMenuItem_WarmLevel";
            this.ToolStripMenuItem_WarmLevel.Size = new System.Drawing.Size(171, 22);
            this.ToolStripMenuItem_WarmLevel.Text = "警告レベル設定";
            this.ToolStripMenuItem_WarmLevel.Click += new System.EventHandler(this.ToolStripMenuItem_WarmLevel_Click);
            // 
            // ToolStripMenuItem_About
            // 
            this.ToolStripMenuItem_About.Name = "ToolStripMenuItem_About";
            this.ToolStripMenuItem_About.Size = new System.Drawing.Size(171, 22);
            this.ToolStripMenuItem_About.Text = "Wattsanについて(&A)";
            this.ToolStripMenuItem_About.Click += new System.EventHandler(this.ToolStripMenuItem_About_Click);
            // 
            // ToolStripMenuItem_Exit
            // 
            this.ToolStripMenuItem_Exit.Name = "ToolStripMenuItem_Exit";
            this.ToolStripMenuItem_Exit.Size = new System.Drawing.Size(171, 22);
            this.ToolStripMenuItem_Exit.Text = "終了する(&X)";
            this.ToolStripMenuItem_Exit.Click += new System.EventHandler(this.ToolStripMenuItem_exit_Click);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(61, 4);
            // 
            // timer2
            // 
            this.timer2.Interval = 300;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // lbl_allow
            // 
            this.lbl_allow.BackColor = System.Drawing.Color.Transparent;
            this.lbl_allow.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbl_allow.ForeColor = System.Drawing.Color.Green;
            this.lbl_allow.Location = new System.Drawing.Point(0, 26);
            this.lbl_allow.Name = "lbl_allow";
            this.lbl_allow.Size = new System.Drawing.Size(20, 16);
            this.lbl_allow.TabIndex = 5;
            this.lbl_allow.Text = "→";
            this.lbl_allow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ToolStripMenuItem_User
            // 
            this.ToolStripMenuItem_User.Name = "ToolStripMenuItem_User";
            this.ToolStripMenuItem_User.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_User.Text = "ユーザー指定";
            this.ToolStripMenuItem_User.Click += new System.EventHandler(this.ToolStripMenuItem_User_Click);
            // 
            // wattsan_form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(191, 44);
            this.Controls.Add(this.lbl_allow);
            this.Controls.Add(this.lbl_Watts);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "wattsan_form";
            this.ShowInTaskbar = false;
            this.Text = "Wattsan";
            this.Load += new System.EventHandler(this.wattsan_form_Load);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.wattsan_form_MouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.wattsan_form_Paint);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.wattsan_form_FormClosed);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.wattsan_form_MouseDown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.wattsan_form_FormClosing);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.wattsan_form_MouseMove);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #endregion

        /// <summary>
        /// The arrays start as null references, and the parsers write fields of each element
        /// directly, so every slot is created here once and reused for the life of the form.
        /// </summary>
        public wattsan_form()
        {
            InitializeComponent();

            int i;
            for (i = 0; i < 24; i++)
                PowerData24[i] = new stPowerData();

            for (i = 0; i < 24*20; i++)
                PowerData5m[i] = new stPowerData();
        }

        /// <summary>
        /// Sets the same two-line help text, left button moves and right button opens the menu, on
        /// the form and the value label.
        /// </summary>
        private void SetupToolTip()
        {
            toolTip1.InitialDelay = 500;
            toolTip1.ReshowDelay = 500;
            toolTip1.AutoPopDelay = 2000;
            toolTip1.ShowAlways = true;
            toolTip1.SetToolTip(this, "マウス左ボタン＝移動\r\n右ボタン＝メニュー表示");
            toolTip1.SetToolTip(lbl_Watts, "マウス左ボタン＝移動\r\n右ボタン＝メニュー表示");

        }

        /// <summary>
        /// Restores settings before anything else so that position, menu checks, provider and
        /// thresholds are in place before the window is placed and the first download runs.
        /// </summary>
        private void wattsan_form_Load(object sender, EventArgs e)
        {
            int posx = 0;
            int posy = 0;
            
            //リストアする
            SettingLoad(ref posx, ref posy);
  
            //画面位置を調整
            int sx_max, sy_max, width, height;
            // The working area excludes the taskbar, so clamping against it keeps the meter off
            // the taskbar.
            sx_max = System.Windows.Forms.Screen.GetWorkingArea(this).Width;//ディスプレイ左上からみたタスクバー以外の領域
            sy_max = System.Windows.Forms.Screen.GetWorkingArea(this).Height;
            width = this.ClientRectangle.Width;
            height = this.ClientRectangle.Height;
            this.StartPosition = FormStartPosition.Manual;//プログラムで位置を指定する
            // A negative stored position means none was saved, so the meter goes to the
            // bottom-right corner; e.g. a 1920x1040 working area and a 191x44 client area give
            // Left 1729 and Top 1040-44-32 = 964.
            if (posx < 0 || posy < 0)
            {
                this.Top = sy_max-height - 32;//タスクトレイ分を抜かないとトレイのなかに入る
                this.Left = sx_max - width;
            }
            else
            {
                //はみ出る場合は補正
                if (posx > sx_max - width)
                    posx = sx_max - width;
                // Only the right and bottom edges are clamped, which matters when a position saved
                // on a larger screen is restored on a smaller one.
                if (posy > sy_max - height)
                    posy = sy_max - height;

                this.Top = posy;
                this.Left = posx;
            }


            //前画面に配置ON/OFF
            if (ToolStripMenuItem_AlwaysOnTop.Checked == true)
                TopMost = true;
            else
                TopMost = false;

            //さらに、全部の規定値をくずしちゃるのだ
            if (ToolStripMenuItem_Transparent.Checked == true)
                TransparencyKey = Color.White;
            else
                TransparencyKey = Color.AliceBlue;


            // The form owns these two resource icons and disposes them in FormClosed.
            gIcon1 = Properties.Resources.LIGHTON;
            gIcon2  = Properties.Resources.LIGHTON1;
            notifyIcon1.Icon = gIcon1;
            ToolStripMenuItem_Show.Text = "メーター非表示";
            

            // イベントハンドラを設定
            lbl_Watts.MouseDown += new MouseEventHandler(this.wattsan_form_MouseDown);
            // The labels cover most of the form, so their mouse events are routed to the form
            // handlers to keep dragging and the right-click menu working when the pointer is over
            // text.
            lbl_Watts.MouseMove += new MouseEventHandler(wattsan_form_MouseMove);
            lbl_allow.MouseDown += new MouseEventHandler(this.wattsan_form_MouseDown);
            lbl_allow.MouseMove += new MouseEventHandler(wattsan_form_MouseMove);
            lbl_Watts.MouseUp += new MouseEventHandler(this.wattsan_form_MouseUp);
            lbl_allow.MouseUp += new MouseEventHandler(this.wattsan_form_MouseUp);

            SetupToolTip();

            // Brings the provider menu checks in line with the restored giEpcoType.
            ToolStripMenuItem_EpcoCheck();

            lbl_Watts.Text ="";
            lbl_allow.Text = "";

            //初回
            gDTprev = DateTime.Now;
            // Requesting a download and starting the one-second timer makes the first fetch happen
            // on the first tick instead of after the full update interval.
            gbDLreq = true;
            timer1.Interval = 1000;
            timer1.Enabled = true;

        }

        /// <summary>
        /// Fetches url over HTTP and decodes the body as Shift_JIS into data; returns false with an
        /// empty string if the request or the body read throws, and true otherwise.
        /// </summary>
        private bool GetServerData(string url, ref string data)
        {
            bool res = true;

            Encoding enc = System.Text.Encoding.GetEncoding("Shift_JIS");
            System.Net.WebRequest req;
            System.Net.WebResponse res1;
            try
            {
                req = System.Net.WebRequest.Create(url);
                // The cast requires an HTTP URL: a file path or other scheme makes it throw, which
                // the catch turns into a false result.
                System.Net.HttpWebRequest wr = (System.Net.HttpWebRequest)req;
                // Turns keep-alive off so the connection is closed after each fetch instead of
                // being kept open between downloads.
                wr.KeepAlive = false;
                res1 = req.GetResponse();


            }
            catch
            {
                data = "";
                return false;
            }

            System.IO.Stream strm = res1.GetResponseStream();
            System.IO.StreamReader sr = new System.IO.StreamReader(strm, enc);

            try
            {
                data = sr.ReadToEnd();
            }
            catch
            {
                data = "";
                res = false;
            }
            // The reader, stream and response are closed even when reading failed, since the catch
            // above only sets the result.
            sr.Close();
            strm.Close();
            res1.Close();

            return res;
        }

        /// <summary>
        /// Runs every second; it decides whether a download is due, fetches and parses, refreshes
        /// the display, and once per day checks for a newer version.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            DateTime dtNow = DateTime.Now;
            TimeSpan ts = dtNow - gDTprev;

            //更新間隔
            int updateTimeDuration;
            // Type 4 waits 10 minutes between downloads and the others 5; its parser reads only
            // hourly rows.
            if(giEpcoType == 4)
                updateTimeDuration = 10;
            else
                updateTimeDuration = 5;

            // Strictly more than the interval: with the last download at 12:00:00 and a 5-minute
            // interval, the 12:05:00 tick waits and the next tick starts a download.
            if (ts.TotalMinutes > updateTimeDuration)
            {
                gbDLreq = true;
                gDTprev = dtNow;
            }

            if (gbDLreq)
            {
                // The flag is cleared before fetching so a failed or slow download does not repeat
                // on every tick; the next try waits for the interval or a menu action.
                gbDLreq = false;
                try
                {
                    String sResult = "";
                    switch (giEpcoType)
                    {
                        case 1:
                            GetServerData(gsRequestUrl_Tohden, ref sResult);
                            break;
                        case 2:
                            GetServerData(gsRequestUrl_Kanden, ref sResult);
                            break;
                        case 3:
                            GetServerData(gsRequestUrl_Tohoku, ref sResult);
                            break;
                        case 4:
                            GetServerData(gsRequestUrl_Chuden, ref sResult);
                            break;
                        case 5:
                            {
                                // Today's file is tried first; if that fails the name for 24 hours
                                // earlier is tried, and if both fail the shown data is marked
                                // invalid.
                                string sTmp = gsRequestUrl_Kyushu + String.Format("{0:0000}{1:00}{2:00}.csv",dtNow.Year,dtNow.Month,dtNow.Day);
                                if(GetServerData(sTmp, ref sResult) == false)
                                {
                                    //1日前を試す
                                    TimeSpan ts1 = new TimeSpan(24,0,0);
                                    DateTime dtNow2 = dtNow - ts1;
                                    sTmp = gsRequestUrl_Kyushu + String.Format("{0:0000}{1:00}{2:00}.csv",dtNow2.Year,dtNow2.Month,dtNow2.Day);
                                    if (GetServerData(sTmp, ref sResult) == false)
                                    {
                                        sResult = "";
                                        gbUpdate = false;
                                    }
                                }
                            }
                            break;
                        case 6:
                            try
                            {
                                // The user path is first read as a local file; any failure,
                                // including a URL that is not a file path, falls back to an HTTP
                                // fetch.
                                System.IO.StreamReader sr = new System.IO.StreamReader(gsRequestUrl_User, System.Text.Encoding.GetEncoding("Shift_JIS"));
                                sResult = sr.ReadToEnd();
                                sr.Close();
                            }
                            catch
                            {
                                GetServerData(gsRequestUrl_User, ref sResult);
                            }
                            break;
                    }

                    //取得できているかどうかを判定して、うまく行っていなければ、前のを使いまわす
                    if (sResult != "" && sResult != gsResultXml)
                    {
                        // Parsing is skipped for empty text and for text identical to the last
                        // parse, so an unchanged file leaves the display, gbUpdate and the trend
                        // state as they were.
                        gsResultXml = sResult;
                        bool bGetXmlRes = false;
                        switch (giEpcoType)
                        {
                            case 1:
                                bGetXmlRes = GetXMLNodeString(gsResultXml);
                                break;
                            case 2:
                                bGetXmlRes = GetXMLNodeString_kanden(gsResultXml);
                                break;
                            case 3:
                                bGetXmlRes = GetXMLNodeString_tohoku(gsResultXml);
                                break;
                            case 4:
                                bGetXmlRes = GetXMLNodeString_Chuden(gsResultXml);
                                break;
                            case 5:
                                bGetXmlRes = GetXMLNodeString_Kyushu(gsResultXml);
                                break;
                            case 6:
                                // Type 6 uses the type 1 parser, so a user file has to follow that
                                // layout.
                                bGetXmlRes = GetXMLNodeString(gsResultXml);
                                break;
                        }

                        if (bGetXmlRes == false)
                        {
                            //直前に成功していなければ無効としてマークする
                            if (gbUpdate == false || (giEpcoType_prev != giEpcoType))
                            {
                                // gbUpdate goes false when the previous cycle was also invalid or
                                // the provider changed since the last success; otherwise the last
                                // good values stay on screen.
                                gbUpdate = false;
                            }
                            //そうでもなければ直前の値が有効なので更新しない
                        }
                        else //正常に読み込めたら
                        {
                            gbUpdate = true;
                            // Recording which provider produced the good data lets the parsers and
                            // the code above tell a passing failure from a failure after a
                            // provider switch.
                            giEpcoType_prev = giEpcoType;

                        }
                    }
                }
                catch
                {
                    // Any exception from the parsers, such as a field that does not convert, lands
                    // here; clearing gsResultXml makes the same text parse again next cycle
                    // instead of being skipped as unchanged.
                    gsResultXml = "";
                    gbUpdate = false;
                }

                //描画
                UpdateData(gbUpdate);

                //バージョン情報
                string sVerInfo = "";
                // Checks at most once per day of the month; iVersionCheckDate is only advanced on
                // success, so a failed fetch is retried on every download cycle.
                if (dtNow.Day != iVersionCheckDate)
                {
                    System.Net.WebClient wcdl = new System.Net.WebClient();
                    try
                    {
                        sVerInfo = wcdl.DownloadString(gsVersionUrl);
                        iVersionCheckDate = dtNow.Day;
                        bGotVerInfo = true;
                    }
                    catch
                    {

                    }
                    wcdl.Dispose();
                }

                // The version balloon is held back while usage is at or above the warning level;
                // bGotVerInfo stays set until usage drops below it.
                if (bGotVerInfo == true && gdPowerRatio < ciAlertLevel1)//ただし、パワー不足しているときは邪魔なので出さない
                {
                    string sVer = System.Windows.Forms.Application.ProductVersion;
                    int iVer1 = 0, iVer2 = 0;
                    bGotVerInfo = false;
                    try
                    {
                        // Reads this program's own four-part version; any missing part or
                        // non-numeric text throws into the empty catch and no balloon appears.
                        string[] strIPARR = sVer.Split(new char[] { '.' });
                        string sRevInfo;
                        if (System.Convert.ToInt32(strIPARR[3]) >= 9)
                            sRevInfo = "修正があります。新バージョン Ver." + sVerInfo + "に更新してください";
                        else
                            sRevInfo = "新しいバージョンがあります Ver." + sVerInfo;

                        //数値にする
                        iVer1 = System.Convert.ToInt32(strIPARR[0]) * 1000000 + System.Convert.ToInt32(strIPARR[1]) * 10000 + System.Convert.ToInt32(strIPARR[2]) * 100 + System.Convert.ToInt32(strIPARR[3]);
                        sVerInfo = sVerInfo.Trim();
                        // The fetched text is trimmed first so a trailing newline does not break
                        // the conversion of the last part.
                        strIPARR = sVerInfo.Split(new char[] { '.' });
                        iVer2 = System.Convert.ToInt32(strIPARR[0]) * 1000000 + System.Convert.ToInt32(strIPARR[1]) * 10000 + System.Convert.ToInt32(strIPARR[2]) * 100 + System.Convert.ToInt32(strIPARR[3]);
                        if (iVer1 < iVer2)
                        {
                            // Marked before showing so that a click on this balloon is handled as
                            // the version notice.
                            gbBaloonNewVer = true;
                            //Tipを表示する
                            notifyIcon1.ShowBalloonTip(30000,
                                "Wattsan(ワットさん)",
                                sRevInfo,
                                ToolTipIcon.Info);
                        }
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the labels, the tray tooltip and the alert state from the shared fields, then
        /// redraws the meter; it runs after every download cycle and on every Paint.
        /// </summary>
        private void UpdateData(bool bUpdate)
        {
            // 表示メッセージを更新
            if (bUpdate == true)
            {
                switch (giFluctuationState)
                {
                    case 1://不変
                        lbl_allow.Text = "";
                        break;
                    case 2:
                        lbl_allow.Text = "↓";
                        lbl_allow.ForeColor = Color.Green;
                        break;
                    case 3:
                        lbl_allow.Text = "↑";
                        lbl_allow.ForeColor = Color.Red;
                        break;
                    default:
                        lbl_allow.Text = "";
                        break;
                }
                
                
                // Usage and capacity are rounded to whole numbers for display; e.g. 3456.4 and
                // 4500 show as "3,456/4,500" followed by the unit.
                int iPrint_Watts = System.Convert.ToInt32(PowerData.dUsage);//現在使用量
                int iPrint_Watts2 = System.Convert.ToInt32(PowerData.dCapacity);
                string sRatio = String.Format("{0:0.0}", gdPowerRatio) + "%";
                string sWatts;
                // When capacity is zero the parsed unit is not trusted and kW is shown instead.
                if(iPrint_Watts2 > 0)
                    sWatts = String.Format("{0:#,0}/{1:#,0}", iPrint_Watts, iPrint_Watts2) + PowerData.sUnit;
                else
                    sWatts = String.Format("{0:#,0}/{1:#,0}", iPrint_Watts, iPrint_Watts2) + "kW";
                // Every type except 4 shows day, hour and two-digit minute; type 4 reads hourly
                // rows, so only day and hour are shown.
                if(giEpcoType == 1 || giEpcoType == 2 || 
                    giEpcoType == 3 || giEpcoType == 5 || giEpcoType == 6)
                    sWatts = sWatts + "  " + String.Format("{0:0}日{1:0}:{2:00}",PowerData.iDay, PowerData.iHour,PowerData.iMin);
                else
                    sWatts = sWatts + "  " + String.Format("{0:0}日{1:0}時",PowerData.iDay, PowerData.iHour);
                lbl_Watts.Text = sWatts;
                // The tooltip text combines area name, percentage and the value line built above.
                notifyIcon1.Text = PowerData.sArea + " " + sRatio + " " + sWatts + " - Wattsan";

                //グレードアップ
                if (gdPowerRatio >= ciAlertLevel2)
                {
                    // The balloon and icon flashing start only when timer2 is off, so a reading
                    // that stays high does not raise a new balloon every refresh while the icon
                    // flashes. Clicking or closing the balloon turns timer2 off, so the next
                    // refresh or repaint at this level raises a new one.
                    if (timer2.Enabled == false)
                    {
                        gbBaloonNewVer = false;
                        //Tipを表示する
                        notifyIcon1.ShowBalloonTip(30000,
                           PowerData.sArea + " " + sRatio,
                            sWatts,
                            ToolTipIcon.Error);
                        timer2.Enabled = true;
                    }

                }
                else if (gdPowerRatio >= ciAlertLevel1)
                {
                    if (timer2.Enabled == false)
                    {
                        gbBaloonNewVer = false;
                        //Tipを表示する
                        notifyIcon1.ShowBalloonTip(30000,
                            PowerData.sArea + " " + sRatio,
                            sWatts,
                            ToolTipIcon.Warning);
                        timer2.Enabled = true;
                    }

                }
                else
                {
                    // Below the warning level any flashing stops and the normal icon is restored,
                    // even if an alert balloon is still open.
                    timer2.Enabled = false;
                    notifyIcon1.Icon = gIcon1;
                }

            }
            else
            {
                lbl_Watts.Text = "データ未取得";
                // Zeroing the ratio leaves the meter empty and keeps alert checks and the
                // version-balloon gate working on a neutral value while no data is valid.
                gdPowerRatio = 0;
                lbl_allow.Text = "";
            }

            // Drawing runs whether or not the data is valid, so the meter always matches the
            // current ratio.
            DrawMeter();


        }

        // メーター描画を行います
        private void DrawMeter()
        {
            // Height in pixels of the bar; the peak caret is drawn just below it, in the space
            // left by the 44-pixel client height.
            const int iHeight = 24;

            // Draws through CreateGraphics rather than the Paint event's Graphics, so the same
            // code works both from Paint and right after a download.
            System.Drawing.Graphics gw = this.CreateGraphics();

            // WIDTHはメータの幅=航路の幅
            int iWidth = this.ClientRectangle.Width - 1;

            // 引数より松竹梅ランクを決定します
            // 地雷を避けるためにここでレンジチェックも行っちゃいます
            double prog = gdPowerRatio;

            // Only the upper end is clamped so a ratio above 100 fills the bar without running
            // past it; the printed text still shows the real value.
            if (prog > 100)
            {
                prog = 100;
            }
          

            // Clearing to white first matters for the transparency option: with TransparencyKey
            // set to White, everything outside the bar becomes see-through.
            gw.FillRectangle(Brushes.White, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
            // メータ描画
            gw.FillRectangle(Brushes.LightGray, 0, 0, iWidth, iHeight);
            Pen pr2 = new Pen(Color.DarkGray, 2);
            gw.DrawLine(pr2, 0, iHeight, iWidth, iHeight);
            gw.DrawLine(pr2, iWidth - 1, 0, iWidth - 1, iHeight);
            // The width is reduced after the border lines so the fills and ticks stay inside them;
            // with a 191-pixel client area the bar is 190 wide and fills use 189.
            iWidth--;
            pr2.Dispose();

            Pen pr = new Pen(Color.DarkGray, 1);
            float x1;
            for (int i = 1; i < 10; i++)
            {
                // Nine dark ticks split the bar into tenths; with iWidth 189 they fall at 18.8,
                // 37.6, ... 169.2 pixels.
                x1 = Convert.ToSingle((iWidth - 1) * i / 10.0);
                gw.DrawLine(pr, x1, 0, x1, iHeight - 2);
            }
            pr.Dispose();

            // 0-80%
            SolidBrush br = new SolidBrush(Color.Green);
            // The green fill spans the whole used portion; orange and red are painted over it from
            // the 80% and 90% positions.
            float l1 = Convert.ToSingle(iWidth * (prog / 100.0));
            float h1 = Convert.ToSingle(iHeight - 1);
            gw.FillRectangle(br, 0, 0, l1, h1);
            br.Dispose();

            // Orange covers 80% up to the ratio, e.g. 85% on 189 pixels gives a 151.2 start and
            // 9.45 width; at exactly 80% the width would be 0, so one pixel is drawn to show the
            // band was reached.
            if (prog >= 80)
            {
                SolidBrush br2 = new SolidBrush(Color.Orange);
                float start;
                start = Convert.ToSingle(iWidth * (80.0 / 100.0));
                l1 = Convert.ToSingle(iWidth * (prog / 100.0)) - start;
                if (l1 == 0)
                    l1 = 1;
                h1 = Convert.ToSingle(iHeight - 1);
                gw.FillRectangle(br2, start, 0, l1, h1);
                br2.Dispose();
            }

            // 90-100%
            if (prog >= 90)
            {
                // Red repeats the same rule from the 90% position, covering whatever is above it.
                SolidBrush br3 = new SolidBrush(Color.Red);
                float start;
                start = Convert.ToSingle(iWidth * (90.0 / 100.0));
                l1 = Convert.ToSingle(iWidth * (prog / 100.0)) - start;
                if (l1 == 0)
                    l1 = 1;
                h1 = Convert.ToSingle(iHeight - 1);
                gw.FillRectangle(br3, start, 0, l1, h1);
                br3.Dispose();
            }

            Pen pr3 = new Pen(Color.LightGray, 1);
            // Redraws the ticks inside the filled part in light gray so they stay visible on the
            // colored fill; e.g. 55% gives (55-1)/10 = 5, covering ticks 1 to 5.
            int iMax = Convert.ToInt32(prog - 1)/10;

            for (int i = 1; i <= iMax; i++)
            {
                x1 = Convert.ToSingle((iWidth - 1) * i / 10.0);
                gw.DrawLine(pr3, x1, 0, x1, iHeight - 2);
            }
            pr3.Dispose();

            //値を文字に書き込む
            Font fo = new Font("MS UI Gothic",12,FontStyle.Bold);
            string strText;
            strText = String.Format("{0:0.0}%", gdPowerRatio);
            // Text starts a little left of centre: 189/2 in integer division is 94, so it starts
            // at 82.
            l1 = Convert.ToSingle(iWidth / 2 - 12);
            h1 = 3;

            // Four light copies offset by one pixel diagonally form an outline that keeps the text
            // readable over any fill color.
            gw.DrawString(strText, fo, Brushes.LightYellow, l1 - 1, h1 - 1);
            gw.DrawString(strText, fo, Brushes.LightYellow, l1 - 1, h1 + 1);
            gw.DrawString(strText, fo, Brushes.LightYellow, l1 + 1, h1 - 1);
            gw.DrawString(strText, fo, Brushes.LightYellow, l1 + 1, h1 + 1);

            // The text turns red above 90%, using the unclamped ratio.
            if (gdPowerRatio > 90.0)
                gw.DrawString(strText, fo, Brushes.Red, l1, h1);
            else
                gw.DrawString(strText, fo, Brushes.Black, l1, h1);
            fo.Dispose();

            //ピーク表示
            if (gdPeekRatio > 0)
            {
                // The peak caret is clamped to 100% like the fill and drawn as two red strokes
                // meeting at the bar's bottom edge.
                prog = gdPeekRatio;
                if (prog > 100)
                {
                    prog = 100;
                }
                Pen pr5 = new Pen(Color.Red, 2);
                x1 = Convert.ToSingle((iWidth - 1) * prog / 100.0);
                gw.DrawLine(pr5, x1 - 4, iHeight + 5, x1, iHeight - 2);
                gw.DrawLine(pr5, x1 + 4, iHeight + 5, x1, iHeight - 2);
                pr5.Dispose();
            }
            gw.Dispose();
        }


        //東京電力の場合
        private bool GetXMLNodeString(string sCSVtext)
        {
            bool bRes = false;

            string sTmp = sCSVtext;
            string[] strIPARR;
            string dataelem;
            //ReSearch付きの30分間隔と前日までの24時間分
            int inode = 0;//0...未定義 1...ピーク時供給力 2...ピーク時間, 3...時刻の再開始ライン 4...5分間値
            // The peak and hourly validity are reset so that only rows in this file count;
            // PowerData5m validity is not reset here.
            gdPeekRatio = 0;
            int j;
            for (j = 0; j < 24; j++)
                PowerData24[j].bValid = false;

            int item = 0;
            while (sTmp.Length > 0)
            {
                // After a line is cut, the remainder starts with its line break, so stripping
                // leading CR, LF and spaces both moves past it and skips blank lines.
                sTmp = DeleteHeadDelim(sTmp);
                if (sTmp.Length == 0)
                    break;

                //CRまたはLFの位置、なければCRLFの最後のCRの位置
                int iPos1 = sTmp.IndexOf('\r');
                if (iPos1 < 0)
                    iPos1 = sTmp.IndexOf('\n');


                if (iPos1 < 0)
                {
                    dataelem = sTmp;
                    sTmp = "";
                }
                else
                {
                    dataelem = sTmp.Substring(0, iPos1);
                    sTmp = sTmp.Substring(iPos1);
                }

                // A plain comma split: quoted fields containing commas are not supported.
                strIPARR = dataelem.Split(new char[] { ',' });


                if (inode == 0)//未定義
                {
                    // The next-day capacity header also contains the plain capacity keyword, so it
                    // is tested first and keeps the state at 0, skipping that figure.
                    if (dataelem.Contains("翌日のピーク時供給力"))
                        inode = 0;
                    else if (dataelem.Contains("ピーク時供給力"))
                        inode = 1;
                    else if (inode == 0 && dataelem.Contains("予想最大電力"))
                        inode = 2;
                    else if (dataelem.Contains("５分間隔値"))
                    {
                        inode = 4;
                        // The unit is taken from the 5-minute header; the 万 forms are tested first
                        // because they also contain the plain kW or KW text.
                        if (dataelem.Contains("万kW"))
                            PowerData.sUnit = "万kW";
                        else if (dataelem.Contains("万KW"))
                            PowerData.sUnit = "万KW"; 
                        else if (dataelem.Contains("kW"))
                            PowerData.sUnit = "kW";
                        else if (dataelem.Contains("KW"))
                            PowerData.sUnit = "KW";
                    }
                    else if (inode == 0 && strIPARR[0] == "DATE")
                        inode = 3;

                
                }
                else if (inode == 1)//ピーク時供給力
                {
                    // The capacity value is converted outside the try, so a non-numeric first
                    // field throws out of the parser to the catch in timer1_Tick.
                    PowerData.dCapacity = Convert.ToDouble(strIPARR[0]);
                    try
                    {
                        // The second field is either a range split at the full-width tilde, such
                        // as 13:00～14:00 giving hours 13 and 14, or a single time used for both;
                        // anything unparsable sets both hours to 0.
                        if (strIPARR[1].Contains("～"))
                        {
                            strIPARR = strIPARR[1].Split(new char[] { '～' });
                            DateTime dt = Convert.ToDateTime(strIPARR[0]);

                            DateTime dt2 = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iCapHour1 = dt.Hour;
                            PowerData.iCapHour2 = dt2.Hour;

                        }
                        else
                        {
                            DateTime dt = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iCapHour1 = dt.Hour;
                            PowerData.iCapHour2 = dt.Hour;
                        }
                    }
                    catch
                    {
                        PowerData.iCapHour1 = 0;
                        PowerData.iCapHour2 = 0;

                    }
                    // Each value header covers only the one line after it, so the state returns to
                    // scanning.
                    inode = 0;

                }
                else if (inode == 2)//ピーク時需要
                {
                    try
                    {
                        // If either the value or its time fails to convert, the peak value and
                        // both hours are set to 0 together.
                        PowerData.dPeekUsage = Convert.ToDouble(strIPARR[0]);
                        if (strIPARR[1].Contains("～"))
                        {
                            strIPARR = strIPARR[1].Split(new char[] { '～' });
                            DateTime dt = Convert.ToDateTime(strIPARR[0]);
                            DateTime dt2 = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iPeekHour1 = dt.Hour;
                            PowerData.iPeekHour2 = dt2.Hour;

                        }
                        else
                        {
                            DateTime dt = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iPeekHour1 = dt.Hour;
                            PowerData.iPeekHour2 = dt.Hour;

                        }
                    }
                    catch
                    {
                        PowerData.dPeekUsage = 0.0;
                        PowerData.iPeekHour1 = 0;
                        PowerData.iPeekHour2 = 0;
                    }
                    inode = 0;

                }
                else if (inode == 3)//時刻
                {
                    DateTime dt;
                    // Date and time come from the first two fields; the hour picks the PowerData24
                    // slot, so a row that does not convert throws out of the parser.
                    dt = Convert.ToDateTime(strIPARR[0] + " " + strIPARR[1]);
                    // Only a positive whole-number value counts as a reading; an empty or zero
                    // value marks the hour invalid, and a value with a decimal point throws.
                    if (strIPARR[2].Length != 0 && System.Convert.ToInt32(strIPARR[2]) > 0)
                    {
                        PowerData.dUsage = Convert.ToDouble(strIPARR[2]);
                        PowerData.iYear = dt.Year;
                        PowerData.iMonth = dt.Month;
                        PowerData.iDay = dt.Day;
                        PowerData.iHour = dt.Hour;
                        PowerData.iMin = dt.Minute;
                        PowerData24[dt.Hour].dUsage = PowerData.dUsage;
                        // This branch does not recompute the ratio, so the slot gets whatever
                        // gdPowerRatio holds at this point in the parse.
                        PowerData24[dt.Hour].dRatio = gdPowerRatio;
                        PowerData24[dt.Hour].bValid = true;
                    }
                    else
                    {
                        PowerData24[dt.Hour].dUsage = 0;
                        PowerData24[dt.Hour].dRatio = 0;
                        PowerData24[dt.Hour].bValid = false;
                    }

                    //ピーク/前日 先に24時間分だけを取得するため、毎回読んでしまっても大丈夫だ(Valueを必ず定義しているので
                    PowerData.dYesterday = Convert.ToDouble(strIPARR[3]);

                    // Capacity and forecast-peak figures read from the headers earlier in the file
                    // are copied into each hour so the graph can show them per slot.
                    PowerData24[dt.Hour].dCapacity = PowerData.dCapacity;
                    PowerData24[dt.Hour].iCapHour1 = PowerData.iCapHour1;
                    PowerData24[dt.Hour].iCapHour2 = PowerData.iCapHour2;

                    PowerData24[dt.Hour].dYesterday = PowerData.dYesterday;
                    PowerData24[dt.Hour].dPeekUsage = PowerData.dPeekUsage;
                    PowerData24[dt.Hour].iPeekHour1 = PowerData.iPeekHour1;
                    PowerData24[dt.Hour].iPeekHour2 = PowerData.iPeekHour2;


                    // Any hourly row, valid or not, counts as a successful parse.
                    bRes = true;

                    if (dt.Hour == 23)
                    {
                        inode = 0;//これ以降解釈する必要もない
                    }
                }
                else if (inode == 4)//5分間値
                {
                    //現在の時刻
                    DateTime dt;
                    dt = Convert.ToDateTime(strIPARR[0] + " " + strIPARR[1]);
                    // Twelve 5-minute slots per hour, e.g. 14:35 gives 14*12 + 35/5 = 175.
                    int dt_offset = dt.Hour * 12 + dt.Minute / 5;

                    if (strIPARR[2].Length != 0 && System.Convert.ToInt32(strIPARR[2]) > 0)
                    {
                        PowerData.dUsage = Convert.ToDouble(strIPARR[2]);

                        PowerData.iYear = dt.Year;
                        PowerData.iMonth = dt.Month;
                        PowerData.iDay = dt.Day;
                        PowerData.iHour = dt.Hour;
                        PowerData.iMin = dt.Minute;

                        try
                        {
                            // Rounds to 0.1%: 3456 of 4500 gives 0.768*1000 = 768, then 76.8; zero
                            // capacity makes the quotient infinite, the integer conversion throws,
                            // and the ratio becomes 0.
                            gdPowerRatio = Convert.ToDouble(Convert.ToInt32(PowerData.dUsage / PowerData.dCapacity * 1000));
                            gdPowerRatio = gdPowerRatio / 10.0;
                        }
                        catch
                        {
                            gdPowerRatio = 0;
                        }
                        // gdPeekRatio keeps the highest ratio among the valid rows of this parse.
                        gdPeekRatio = gdPowerRatio > gdPeekRatio ? gdPowerRatio : gdPeekRatio;
                        // The change is rounded to whole points: within about half a point is
                        // steady (1), otherwise a fall is 2 and a rise is 3 only if a previous
                        // ratio exists; e.g. 76.8 to 78.0 rounds to 1 and counts as rising.
                        int iDiff = Convert.ToInt32(gdPowerRatio - gdPrevRatio);
                        if (iDiff > -1 && iDiff < 1)
                            giFluctuationState = 1;
                        else
                        {
                            if (gdPrevRatio > gdPowerRatio)
                                giFluctuationState = 2;
                            else if (gdPrevRatio >= 0 && gdPrevRatio < gdPowerRatio)
                                giFluctuationState = 3;
                            else
                                giFluctuationState = 0;

                        }

                        // Updated row by row, so after the parse the arrow reflects the last two
                        // valid rows, and the first row of a new parse compares against the last
                        // row of the previous one.
                        gdPrevRatio = gdPowerRatio;



                        PowerData5m[dt_offset].dUsage = PowerData.dUsage;
                        gdPrevRatio = gdPowerRatio;
                        PowerData5m[dt_offset].dRatio = gdPowerRatio;//前値 > 現在ならDown
                        PowerData5m[dt_offset].bValid = true;
                    }
                    else
                    {
                        PowerData5m[dt_offset].dUsage = 0;
                        PowerData5m[dt_offset].dRatio = 0;
                        PowerData5m[dt_offset].bValid = false;
                    }


                    // The slot's timestamp and header figures are written even for invalid rows so
                    // the graph can label every slot.
                    PowerData5m[dt_offset].iYear = dt.Year;
                    PowerData5m[dt_offset].iMonth = dt.Month;
                    PowerData5m[dt_offset].iDay = dt.Day;
                    PowerData5m[dt_offset].iHour = dt.Hour;
                    PowerData5m[dt_offset].iMin = dt.Minute;
                    PowerData5m[dt_offset].dCapacity = PowerData.dCapacity;
                    PowerData5m[dt_offset].iCapHour1 = PowerData.iCapHour1;
                    PowerData5m[dt_offset].iCapHour2 = PowerData.iCapHour2;

                    PowerData5m[dt_offset].dYesterday = PowerData.dYesterday;
                    PowerData5m[dt_offset].dPeekUsage = PowerData.dPeekUsage;
                    PowerData5m[dt_offset].iPeekHour1 = PowerData.iPeekHour1;
                    PowerData5m[dt_offset].iPeekHour2 = PowerData.iPeekHour2;

                    bRes = true;

                    // 60 - 5*1 is 55, so the 23:55 row is the last one of the 5-minute section.
                    if (dt.Hour == 23 && dt.Minute >= (60 - 5 * 1))
                    {
                        inode = 0;//これ以降解釈する必要もない
                    }


                }
                item++;
            }

            // The area name is set whether or not any row was read.
            PowerData.sArea = "東京電力";
            
            //ここでクリアすると、元の値が必ず表示される。

            if (bRes == false && (gbUpdate == false || giEpcoType_prev != giEpcoType))
            {
                // Values are cleared only when nothing was read and there is no valid earlier data
                // for this same provider; otherwise the last good values stay.
                PowerData.dCapacity = 0.0;
                PowerData.dUsage = 0.0;
                PowerData.iYear = 0;
                PowerData.iMonth = 0;
                PowerData.iDay = 0;
                PowerData.iHour = 0;
                PowerData.iMin = 0;
                gdPowerRatio = 0;


            }

            return bRes;
        }

        /// <summary>
        /// Removes leading CR, LF and space characters only, so tabs and other whitespace stay; an
        /// empty or all-delimiter string comes back empty.
        /// </summary>
        private string DeleteHeadDelim(string s)
        {
            while (s.Length > 0)
            {
                string ch;
                ch = s.Substring(0, 1);
                if (ch == "\r" || ch == "\n" || ch == " ")
                    s = s.Substring(1);
                else
                    break;
            }
            return s;
        }

        //関西電力の場合 関西はXMLの利用を却下したので、パースに取り掛かろうかと
        private bool GetXMLNodeString_kanden(string sCSVtext)
        {
            bool bRes = false;

            string sTmp = sCSVtext;
            string[] strIPARR;
            string dataelem;
            //ReSearch付きの30分間隔と前日までの24時間分
            int inode = 0;//0...未定義 1...ピーク時供給力 2...ピーク時間, 3...時刻の再開始ライン 4...瞬間値
            // Hourly validity and peak are reset for this parse only; the slot array keeps flags
            // from earlier parses for slots the new file does not cover.
            gdPeekRatio = 0;
            int j;
            for (j = 0; j < 24; j++)
                PowerData24[j].bValid = false;

            int item = 0;
            while (sTmp.Length > 0)
            {
                sTmp = DeleteHeadDelim(sTmp);
                if (sTmp.Length == 0)
                    break;

                //CRまたはLFの位置、なければCRLFの最後のCRの位置
                int iPos1 = sTmp.IndexOf('\r');
                if (iPos1 < 0)
                    iPos1 = sTmp.IndexOf('\n');


                if (iPos1 < 0)
                {
                    dataelem = sTmp;
                    sTmp = "";
                }
                else
                {
                    dataelem = sTmp.Substring(0, iPos1);
                    sTmp = sTmp.Substring(iPos1);
                }

                strIPARR = dataelem.Split(new char[] { ',' });


                if (inode == 0)//未定義
                {
                    // The next-day capacity header is tested before the plain capacity header
                    // because it contains the same keyword.
                    if (dataelem.Contains("翌日のピーク時供給力"))
                        inode = 0;
                    else if (dataelem.Contains("ピーク時供給力"))
                        inode = 1;
                    else if (inode == 0 && dataelem.Contains("予想最大電力"))
                        inode = 2;
                    else if (dataelem.Contains("瞬間値"))
                    {
                        // The unit comes from the instantaneous-value header, testing the 万 forms
                        // before the plain kW and KW text.
                        inode = 4;
                        if (dataelem.Contains("万kW"))
                            PowerData.sUnit = "万kW";
                        else if (dataelem.Contains("万KW"))
                            PowerData.sUnit = "万KW"; 
                        else if (dataelem.Contains("kW"))
                            PowerData.sUnit = "kW";
                        else if (dataelem.Contains("KW"))
                            PowerData.sUnit = "KW";
                    }
                    else if (inode == 0 && strIPARR[0] == "DATE")
                        inode = 3;


                }
                else if (inode == 1)//ピーク時供給力
                {
                    // Converted outside the try, so a non-numeric capacity throws to timer1_Tick's
                    // catch.
                    PowerData.dCapacity = Convert.ToDouble(strIPARR[0]);
                    try
                    {
                        if (strIPARR[1].Contains("～"))
                        {
                            strIPARR = strIPARR[1].Split(new char[] { '～' });
                            DateTime dt = Convert.ToDateTime(strIPARR[0]);

                            DateTime dt2 = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iCapHour1 = dt.Hour;
                            PowerData.iCapHour2 = dt2.Hour;

                        }
                        else
                        {
                            DateTime dt = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iCapHour1 = dt.Hour;
                            PowerData.iCapHour2 = dt.Hour;
                        }
                    }
                    catch
                    {
                        PowerData.iCapHour1 = 0;
                        PowerData.iCapHour2 = 0;

                    }
                    inode = 0;

                }
                else if(inode == 2)//ピーク時需要
                {
                    try
                    {
                        // The peak value and its hours are zeroed together when any of them fails
                        // to convert.
                        PowerData.dPeekUsage = Convert.ToDouble(strIPARR[0]);
                        if (strIPARR[1].Contains("～"))
                        {
                            strIPARR = strIPARR[1].Split(new char[] { '～' });
                            DateTime dt = Convert.ToDateTime(strIPARR[0]);
                            DateTime dt2 = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iPeekHour1 = dt.Hour;
                            PowerData.iPeekHour2 = dt2.Hour;

                        }
                        else
                        {
                            DateTime dt = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iPeekHour1 = dt.Hour;
                            PowerData.iPeekHour2 = dt.Hour;

                        }
                    }
                    catch
                    {
                        PowerData.dPeekUsage = 0.0;
                        PowerData.iPeekHour1 = 0;
                        PowerData.iPeekHour2 = 0;
                    }
                    inode = 0;

                }
                else if (inode == 3)//時刻
                {
                    DateTime dt;
                    dt = Convert.ToDateTime(strIPARR[0] + " " + strIPARR[1]);
                    // Only positive whole-number readings update the current values; zero or empty
                    // marks the hour invalid.
                    if (strIPARR[2].Length != 0 && System.Convert.ToInt32(strIPARR[2]) > 0)
                    {
                        PowerData.dUsage = Convert.ToDouble(strIPARR[2]);
                        PowerData.iYear = dt.Year;
                        PowerData.iMonth = dt.Month;
                        PowerData.iDay = dt.Day;
                        PowerData.iHour = dt.Hour;
                        PowerData.iMin = dt.Minute;
                        PowerData24[dt.Hour].dUsage = PowerData.dUsage;
                        // The hourly slot takes the ratio from the most recent computation, since
                        // this branch does not compute one.
                        PowerData24[dt.Hour].dRatio = gdPowerRatio;
                        PowerData24[dt.Hour].bValid = true;
                    }
                    else
                    {
                        PowerData24[dt.Hour].dUsage = 0;
                        PowerData24[dt.Hour].dRatio = 0;
                        PowerData24[dt.Hour].bValid = false;
                    }

                    //ピーク/前日 先に24時間分だけを取得するため、毎回読んでしまっても大丈夫だ(Valueを必ず定義しているので
                    PowerData.dYesterday = Convert.ToDouble(strIPARR[3]);

                    PowerData24[dt.Hour].dCapacity = PowerData.dCapacity;
                    PowerData24[dt.Hour].iCapHour1 = PowerData.iCapHour1;
                    PowerData24[dt.Hour].iCapHour2 = PowerData.iCapHour2;

                    PowerData24[dt.Hour].dYesterday = PowerData.dYesterday;
                    PowerData24[dt.Hour].dPeekUsage = PowerData.dPeekUsage;
                    PowerData24[dt.Hour].iPeekHour1 = PowerData.iPeekHour1;
                    PowerData24[dt.Hour].iPeekHour2 = PowerData.iPeekHour2;


                    bRes = true;

                    if (dt.Hour == 23)
                    {
                        inode = 0;//これ以降解釈する必要もない
                    }
                }
                else if(inode ==4)//瞬間値
                {
                    //現在の時刻
                    DateTime dt;
                    dt = Convert.ToDateTime(strIPARR[0] + " " + strIPARR[1]);
                    // Twenty 3-minute slots per hour, e.g. 14:36 gives 14*20 + 36/3 = 292, and
                    // 23:57 gives 479, the last array entry.
                    int dt_offset = dt.Hour * 20 + dt.Minute / 3;

                    if (strIPARR[2].Length != 0 && System.Convert.ToInt32(strIPARR[2]) > 0)
                    {
                        PowerData.dUsage = Convert.ToDouble(strIPARR[2]);

                        PowerData.iYear = dt.Year;
                        PowerData.iMonth = dt.Month;
                        PowerData.iDay = dt.Day;
                        PowerData.iHour = dt.Hour;
                        PowerData.iMin = dt.Minute;

                        try
                        {
                            // Same 0.1% rounding as the other parsers, with zero capacity ending
                            // up as ratio 0 through the catch.
                            gdPowerRatio = Convert.ToDouble(Convert.ToInt32(PowerData.dUsage / PowerData.dCapacity * 1000));
                            gdPowerRatio = gdPowerRatio / 10.0;
                        }
                        catch
                        {
                            gdPowerRatio = 0;
                        }
                        gdPeekRatio = gdPowerRatio > gdPeekRatio ? gdPowerRatio : gdPeekRatio;
                        int iDiff = Convert.ToInt32(gdPowerRatio - gdPrevRatio);
                        // A change that rounds to 0 is steady; otherwise falling or, when a
                        // previous ratio exists, rising.
                        if (iDiff > -1 && iDiff < 1)
                            giFluctuationState = 1;
                        else
                        {
                            if (gdPrevRatio > gdPowerRatio)
                                giFluctuationState = 2;
                            else if (gdPrevRatio >= 0 && gdPrevRatio < gdPowerRatio)
                                giFluctuationState = 3;
                            else
                                giFluctuationState = 0;

                        }

                        gdPrevRatio = gdPowerRatio;



                        PowerData5m[dt_offset].dUsage = PowerData.dUsage;
                        gdPrevRatio = gdPowerRatio;
                        PowerData5m[dt_offset].dRatio = gdPowerRatio;//前値 > 現在ならDown
                        PowerData5m[dt_offset].bValid = true;
                    }
                    else
                    {
                        PowerData5m[dt_offset].dUsage = 0;
                        PowerData5m[dt_offset].dRatio = 0;
                        PowerData5m[dt_offset].bValid = false;
                    }


                    // Timestamp and header figures are filled even for invalid rows.
                    PowerData5m[dt_offset].iYear = dt.Year;
                    PowerData5m[dt_offset].iMonth = dt.Month;
                    PowerData5m[dt_offset].iDay = dt.Day;
                    PowerData5m[dt_offset].iHour = dt.Hour;
                    PowerData5m[dt_offset].iMin = dt.Minute;
                    PowerData5m[dt_offset].dCapacity = PowerData.dCapacity;
                    PowerData5m[dt_offset].iCapHour1 = PowerData.iCapHour1;
                    PowerData5m[dt_offset].iCapHour2 = PowerData.iCapHour2;

                    PowerData5m[dt_offset].dYesterday = PowerData.dYesterday;
                    PowerData5m[dt_offset].dPeekUsage = PowerData.dPeekUsage;
                    PowerData5m[dt_offset].iPeekHour1 = PowerData.iPeekHour1;
                    PowerData5m[dt_offset].iPeekHour2 = PowerData.iPeekHour2;

                    bRes = true;

                    // The first row at 23:55 or later ends the section; with 3-minute rows that is
                    // the 23:57 row.
                    if (dt.Hour == 23 && dt.Minute >= (60-5*1))
                    {
                        inode = 0;//これ以降解釈する必要もない
                    }


                }
                item++;
            }

            // The area name is set even when no row was read.
            PowerData.sArea = "関西電力";
            //ここでクリアすると、元の値が必ず表示される。

            if (bRes == false && (gbUpdate == false || giEpcoType_prev != giEpcoType))
            {
                // Cleared only if nothing was read and either the last cycle was invalid or the
                // provider changed since the last success.
                PowerData.dCapacity = 0.0;
                PowerData.dUsage = 0.0;
                PowerData.iYear = 0;
                PowerData.iMonth = 0;
                PowerData.iDay = 0;
                PowerData.iHour = 0;
                PowerData.iMin = 0;
                gdPowerRatio = 0;


            }

            return bRes;
        }
        //東北 東京と基本は同じ
        private bool GetXMLNodeString_tohoku(string sCSVtext)
        {
            bool bRes = false;

            string sTmp = sCSVtext;
            string[] strIPARR;
            string dataelem;
            //ReSearch付きの30分間隔と前日までの24時間分
            int inode = 0;//0...未定義 1...ピーク時供給力 2...ピーク時間, 3...時刻の再開始ライン 4...5分間値
            gdPeekRatio = 0;
            int j;
            for (j = 0; j < 24; j++)
                PowerData24[j].bValid = false;

            int item = 0;
            while (sTmp.Length > 0)
            {
                sTmp = DeleteHeadDelim(sTmp);
                if (sTmp.Length == 0)
                    break;

                //CRまたはLFの位置、なければCRLFの最後のCRの位置
                int iPos1 = sTmp.IndexOf('\r');
                if (iPos1 < 0)
                    iPos1 = sTmp.IndexOf('\n');


                if (iPos1 < 0)
                {
                    dataelem = sTmp;
                    sTmp = "";
                }
                else
                {
                    dataelem = sTmp.Substring(0, iPos1);
                    sTmp = sTmp.Substring(iPos1);
                }

                strIPARR = dataelem.Split(new char[] { ',' });


                if (inode == 0)//未定義
                {
                    // The next-day header is tested first because it also contains the capacity
                    // keyword.
                    if (dataelem.Contains("翌日のピーク時供給力"))
                        inode = 0;
                    else if (dataelem.Contains("ピーク時供給力"))
                        inode = 1;
                    else if (inode == 0 && dataelem.Contains("予想最大電力"))
                        inode = 2;
                    else if (dataelem.Contains("５分間隔値"))
                    {
                        inode = 4;
                        if (dataelem.Contains("万kW"))
                            PowerData.sUnit = "万kW";
                        else if (dataelem.Contains("万KW"))
                            PowerData.sUnit = "万KW";
                        else if (dataelem.Contains("kW"))
                            PowerData.sUnit = "kW";
                        else if (dataelem.Contains("KW"))
                            PowerData.sUnit = "KW";
                    }
                    else if (inode == 0 && strIPARR[0] == "DATE")
                        inode = 3;
                    

                }
                else if (inode == 1)//ピーク時供給力
                {
                    // Converted outside the try, so bad capacity text throws to the caller's
                    // catch.
                    PowerData.dCapacity = Convert.ToDouble(strIPARR[0]);
                    try
                    {
                        if (strIPARR[1].Contains("～"))
                        {
                            strIPARR = strIPARR[1].Split(new char[] { '～' });
                            DateTime dt = Convert.ToDateTime(strIPARR[0]);

                            DateTime dt2 = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iCapHour1 = dt.Hour;
                            PowerData.iCapHour2 = dt2.Hour;

                        }
                        else
                        {
                            DateTime dt = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iCapHour1 = dt.Hour;
                            PowerData.iCapHour2 = dt.Hour;
                        }
                    }
                    catch
                    {
                        PowerData.iCapHour1 = 0;
                        PowerData.iCapHour2 = 0;

                    }
                    inode = 0;

                }
                else if (inode == 2)//ピーク時需要
                {
                    try
                    {
                        PowerData.dPeekUsage = Convert.ToDouble(strIPARR[0]);
                        if (strIPARR[1].Contains("～"))
                        {
                            strIPARR = strIPARR[1].Split(new char[] { '～' });
                            DateTime dt = Convert.ToDateTime(strIPARR[0]);
                            DateTime dt2 = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iPeekHour1 = dt.Hour;
                            PowerData.iPeekHour2 = dt2.Hour;

                        }
                        else
                        {
                            DateTime dt = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iPeekHour1 = dt.Hour;
                            PowerData.iPeekHour2 = dt.Hour;

                        }
                    }
                    catch
                    {
                        PowerData.dPeekUsage = 0.0;
                        PowerData.iPeekHour1 = 0;
                        PowerData.iPeekHour2 = 0;
                    }
                    inode = 0;

                }
                else if (inode == 3)//時刻
                {
                    DateTime dt;
                    dt = Convert.ToDateTime(strIPARR[0] + " " + strIPARR[1]);
                    // Only positive whole-number values update the current reading.
                    if (strIPARR[2].Length != 0 && System.Convert.ToInt32(strIPARR[2]) > 0)
                    {
                        PowerData.dUsage = Convert.ToDouble(strIPARR[2]);
                        PowerData.iYear = dt.Year;
                        PowerData.iMonth = dt.Month;
                        PowerData.iDay = dt.Day;
                        PowerData.iHour = dt.Hour;
                        PowerData.iMin = dt.Minute;
                        PowerData24[dt.Hour].dUsage = PowerData.dUsage;
                        // Takes the current gdPowerRatio unchanged, as this branch computes no
                        // ratio.
                        PowerData24[dt.Hour].dRatio = gdPowerRatio;
                        PowerData24[dt.Hour].bValid = true;
                    }
                    else
                    {
                        PowerData24[dt.Hour].dUsage = 0;
                        PowerData24[dt.Hour].dRatio = 0;
                        PowerData24[dt.Hour].bValid = false;
                    }

                    //ピーク/前日 先に24時間分だけを取得するため、毎回読んでしまっても大丈夫だ(Valueを必ず定義しているので
                    PowerData.dYesterday = Convert.ToDouble(strIPARR[3]);

                    PowerData24[dt.Hour].dCapacity = PowerData.dCapacity;
                    PowerData24[dt.Hour].iCapHour1 = PowerData.iCapHour1;
                    PowerData24[dt.Hour].iCapHour2 = PowerData.iCapHour2;

                    PowerData24[dt.Hour].dYesterday = PowerData.dYesterday;
                    PowerData24[dt.Hour].dPeekUsage = PowerData.dPeekUsage;
                    PowerData24[dt.Hour].iPeekHour1 = PowerData.iPeekHour1;
                    PowerData24[dt.Hour].iPeekHour2 = PowerData.iPeekHour2;


                    bRes = true;

                    if (dt.Hour == 23)
                    {
                        inode = 0;//これ以降解釈する必要もない
                    }
                }
                else if (inode == 4)//5分間値
                {
                    //現在の時刻
                    DateTime dt;
                    dt = Convert.ToDateTime(strIPARR[0] + " " + strIPARR[1]);
                    int dt_offset = dt.Hour * 12 + dt.Minute / 5;//1時間12分割(5分)

                    if (strIPARR[2].Length != 0 && System.Convert.ToInt32(strIPARR[2]) > 0)
                    {
                        PowerData.dUsage = Convert.ToDouble(strIPARR[2]);

                        PowerData.iYear = dt.Year;
                        PowerData.iMonth = dt.Month;
                        PowerData.iDay = dt.Day;
                        PowerData.iHour = dt.Hour;
                        PowerData.iMin = dt.Minute;

                        try
                        {
                            // 0.1% rounding; zero capacity drops the ratio to 0 through the catch.
                            gdPowerRatio = Convert.ToDouble(Convert.ToInt32(PowerData.dUsage / PowerData.dCapacity * 1000));
                            gdPowerRatio = gdPowerRatio / 10.0;
                        }
                        catch
                        {
                            gdPowerRatio = 0;
                        }
                        gdPeekRatio = gdPowerRatio > gdPeekRatio ? gdPowerRatio : gdPeekRatio;
                        int iDiff = Convert.ToInt32(gdPowerRatio - gdPrevRatio);
                        // Rounded change of 0 is steady; otherwise falling or, with a known
                        // previous ratio, rising.
                        if (iDiff > -1 && iDiff < 1)
                            giFluctuationState = 1;
                        else
                        {
                            if (gdPrevRatio > gdPowerRatio)
                                giFluctuationState = 2;
                            else if (gdPrevRatio >= 0 && gdPrevRatio < gdPowerRatio)
                                giFluctuationState = 3;
                            else
                                giFluctuationState = 0;

                        }

                        gdPrevRatio = gdPowerRatio;



                        PowerData5m[dt_offset].dUsage = PowerData.dUsage;
                        gdPrevRatio = gdPowerRatio;
                        PowerData5m[dt_offset].dRatio = gdPowerRatio;//前値 > 現在ならDown
                        PowerData5m[dt_offset].bValid = true;
                    }
                    else
                    {
                        PowerData5m[dt_offset].dUsage = 0;
                        PowerData5m[dt_offset].dRatio = 0;
                        PowerData5m[dt_offset].bValid = false;
                    }


                    // Timestamp and header figures are written for valid and invalid rows alike.
                    PowerData5m[dt_offset].iYear = dt.Year;
                    PowerData5m[dt_offset].iMonth = dt.Month;
                    PowerData5m[dt_offset].iDay = dt.Day;
                    PowerData5m[dt_offset].iHour = dt.Hour;
                    PowerData5m[dt_offset].iMin = dt.Minute;
                    PowerData5m[dt_offset].dCapacity = PowerData.dCapacity;
                    PowerData5m[dt_offset].iCapHour1 = PowerData.iCapHour1;
                    PowerData5m[dt_offset].iCapHour2 = PowerData.iCapHour2;

                    PowerData5m[dt_offset].dYesterday = PowerData.dYesterday;
                    PowerData5m[dt_offset].dPeekUsage = PowerData.dPeekUsage;
                    PowerData5m[dt_offset].iPeekHour1 = PowerData.iPeekHour1;
                    PowerData5m[dt_offset].iPeekHour2 = PowerData.iPeekHour2;

                    bRes = true;

                    // The 23:55 row ends the 5-minute section.
                    if (dt.Hour == 23 && dt.Minute >= (60-5*1))
                    {
                        inode = 0;//これ以降解釈する必要もない
                    }


                }
                item++;
            }

            // Set regardless of the result.
            PowerData.sArea = "東北電力";
            //ここでクリアすると、元の値が必ず表示される。

            if (bRes == false && (gbUpdate == false || giEpcoType_prev != giEpcoType))
            {
                // Cleared only when nothing was read and no valid data from this provider is being
                // shown.
                PowerData.dCapacity = 0.0;
                PowerData.dUsage = 0.0;
                PowerData.iYear = 0;
                PowerData.iMonth = 0;
                PowerData.iDay = 0;
                PowerData.iHour = 0;
                PowerData.iMin = 0;
                gdPowerRatio = 0;


            }

            return bRes;
        }
        //中部
        private bool GetXMLNodeString_Chuden(string sCSVtext)
        {
            bool bRes = false;

            string sTmp = sCSVtext;
            string[] strIPARR;
            string dataelem;
            //ReSearch付きの30分間隔と前日までの24時間分
            int instate = 0;//0...未定義 1...ピーク時供給力 2...ピーク時間, 3...時刻の再開始ライン
            sTmp = sCSVtext;
            int i = 0;

            bRes = false;
            //とりあえず、データを取得できている行を探す
            while (sTmp.Length > 0)
            {
                sTmp = DeleteHeadDelim(sTmp);
                if (sTmp.Length == 0)
                    break;

                //CRまたはLFの位置、なければCRLFの最後のCRの位置
                int iPos1 = sTmp.IndexOf('\r');
                if (iPos1 < 0)
                    iPos1 = sTmp.IndexOf('\n');
                if (iPos1 < 0)
                {
                    dataelem = sTmp;
                    sTmp = "";
                }
                else
                {
                    dataelem = sTmp.Substring(0, iPos1);
                    sTmp = sTmp.Substring(iPos1);
                }

                strIPARR = dataelem.Split(new char[] { ',' });

                if (instate == 0)//未定義
                {
                    // Only an exact DATE first field starts the data rows; the unit is taken from
                    // this same header line.
                    if (instate == 0 && strIPARR[0] == "DATE")
                    {
                        instate = 3;
                        //単位取得
                        if (dataelem.Contains("万kW"))
                            PowerData.sUnit = "万kW";
                        else if (dataelem.Contains("万KW"))
                            PowerData.sUnit = "万KW"; 
                        else if (dataelem.Contains("kW"))
                            PowerData.sUnit = "kW";
                        else if (dataelem.Contains("KW"))
                            PowerData.sUnit = "KW";
                    }

                }
                else if (instate == 3)//時刻
                {
                    DateTime dt;
                    dt = Convert.ToDateTime(strIPARR[0] + " " + strIPARR[1]);
                    if (strIPARR[2].Length != 0)
                    {
                        // A non-numeric value throws out to timer1_Tick's catch; a value of 0 or
                        // less falls through to the early return.
                        if (System.Convert.ToInt32(strIPARR[2]) > 0)
                        {
                            if (Convert.ToDouble(strIPARR[2]) > 0)
                            {
                                bRes = true;
                            }
                        }
                    }
                    if (bRes == true)
                        break;
                    else
                    {
                        // An early false skips the clearing block at the end, so timer1_Tick alone
                        // decides whether to keep the old values.
                        return false;
                    }
                    
                    

                }
                i++;
            }



            instate = 0;//0...未定義 1...ピーク時供給力 2...ピーク時間, 3...時刻の再開始ライン
            sTmp = sCSVtext;
            int item = 0;
            bRes = false;

            // The second pass starts from the top of the same text with the peak and hourly
            // validity reset.
            gdPeekRatio = 0;

            for (i = 0; i < 24; i++)
                PowerData24[i].bValid = false;


            while (sTmp.Length > 0)
            {
                sTmp = DeleteHeadDelim(sTmp);
                if (sTmp.Length == 0)
                    break;

                //CRまたはLFの位置、なければCRLFの最後のCRの位置
                int iPos1 = sTmp.IndexOf('\r');
                if (iPos1 < 0)
                    iPos1 = sTmp.IndexOf('\n');


                if (iPos1 < 0)
                {
                    dataelem = sTmp;
                    sTmp = "";
                }
                else
                {
                    dataelem = sTmp.Substring(0, iPos1);
                    sTmp = sTmp.Substring(iPos1);
                }

                strIPARR = dataelem.Split(new char[] { ',' });


                if (instate == 0)//未定義
                {
                    // There is no next-day check here; any line with the capacity keyword makes
                    // the following line the capacity.
                    if (dataelem.Contains("ピーク時供給力"))
                        instate = 1;
                    else if (instate == 0 && dataelem.Contains("予想最大電力"))
                        instate = 2;
                    else if (instate == 0 && strIPARR[0] == "DATE")
                        instate = 3;


                }
                else if (instate == 1)//ピーク時供給力
                {
                    PowerData.dCapacity = Convert.ToDouble(strIPARR[0]);
                    try
                    {
                        if (strIPARR[1].Contains("～"))
                        {
                            strIPARR = strIPARR[1].Split(new char[] { '～' });
                            DateTime dt = Convert.ToDateTime(strIPARR[0]);

                            DateTime dt2 = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iCapHour1 = dt.Hour;
                            PowerData.iCapHour2 = dt2.Hour;

                        }
                        else
                        {
                            DateTime dt = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iCapHour1 = dt.Hour;
                            PowerData.iCapHour2 = dt.Hour;
                        }
                    }
                    catch
                    {
                        PowerData.iCapHour1 = 0;
                        PowerData.iCapHour2 = 0;

                    }
                    instate = 0;

                }
                else if (instate == 2)//ピーク時需要
                {
                    try
                    {
                        PowerData.dPeekUsage = Convert.ToDouble(strIPARR[0]);
                        if (strIPARR[1].Contains("～"))
                        {
                            strIPARR = strIPARR[1].Split(new char[] { '～' });
                            DateTime dt = Convert.ToDateTime(strIPARR[0]);
                            DateTime dt2 = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iPeekHour1 = dt.Hour;
                            PowerData.iPeekHour2 = dt2.Hour;

                        }
                        else
                        {
                            DateTime dt = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iPeekHour1 = dt.Hour;
                            PowerData.iPeekHour2 = dt.Hour;

                        }
                    }
                    catch
                    {
                        PowerData.dPeekUsage = 0.0;
                        PowerData.iPeekHour1 = 0;
                        PowerData.iPeekHour2 = 0;
                    }
                    instate = 0;

                }
                else if (instate == 3)//時刻
                {
                    DateTime dt;
                    dt = Convert.ToDateTime(strIPARR[0] + " " + strIPARR[1]);
                    if (strIPARR[2].Length != 0)
                    {
                        // Zero is accepted only for the hour-0 row and otherwise marks the hour
                        // invalid.
                        if (System.Convert.ToInt32(strIPARR[2]) > 0 || (System.Convert.ToInt32(strIPARR[2]) == 0 && dt.Hour == 0))//ゼロはダメ...だけど夜中のゼロはだめではない。
                        {
                            PowerData.dUsage = Convert.ToDouble(strIPARR[2]);
                            PowerData.iYear = dt.Year;
                            PowerData.iMonth = dt.Month;
                            PowerData.iDay = dt.Day;
                            PowerData.iHour = dt.Hour;
                            PowerData.iMin = dt.Minute;

                            try
                            {
                                // 0.1% rounding as elsewhere; a zero capacity gives ratio 0
                                // through the catch.
                                gdPowerRatio = Convert.ToDouble(Convert.ToInt32(PowerData.dUsage / PowerData.dCapacity * 1000));
                                gdPowerRatio = gdPowerRatio / 10.0;
                            }
                            catch
                            {
                                gdPowerRatio = 0;
                            }
                            gdPeekRatio = gdPowerRatio > gdPeekRatio ? gdPowerRatio : gdPeekRatio;
                            int iDiff = Convert.ToInt32(gdPowerRatio - gdPrevRatio);
                            // This parser has a wider steady band: a rounded change from -4 to 0
                            // is steady, e.g. 80 to 77 gives -3 and stays steady, while 80 to 74
                            // gives -6 and counts as falling; any rise of a point or more counts
                            // as rising.
                            if (iDiff > -5 && iDiff < 1)
                                giFluctuationState = 1;
                            else
                            {
                                if (gdPrevRatio > gdPowerRatio)
                                    giFluctuationState = 2;
                                else if (gdPrevRatio >= 0 && gdPrevRatio < gdPowerRatio)
                                    giFluctuationState = 3;
                                else
                                    giFluctuationState = 0;

                            }

                            PowerData24[dt.Hour].dUsage = PowerData.dUsage;

                            // With hourly rows the arrow ends up comparing the last two accepted
                            // hours of the file.
                            gdPrevRatio = gdPowerRatio;

                            PowerData24[dt.Hour].dRatio = gdPowerRatio;
                            PowerData24[dt.Hour].bValid = true;

                        }
                        else
                        {
                            PowerData24[dt.Hour].dUsage = 0;
                            PowerData24[dt.Hour].dRatio = 0;
                            PowerData24[dt.Hour].bValid = false;
                        }

                    }
                    else
                    {
                        PowerData24[dt.Hour].dUsage = 0;
                        PowerData24[dt.Hour].dRatio = 0;
                        PowerData24[dt.Hour].bValid = false;
                    }

                    //ピーク/前日 先に24時間分だけを取得するため、毎回読んでしまっても大丈夫だ(Valueを必ず定義しているので
                    PowerData.dYesterday = Convert.ToDouble(strIPARR[3]);

                    PowerData24[dt.Hour].dCapacity = PowerData.dCapacity;
                    PowerData24[dt.Hour].iCapHour1 = PowerData.iCapHour1;
                    PowerData24[dt.Hour].iCapHour2 = PowerData.iCapHour2;

                    PowerData24[dt.Hour].dYesterday = PowerData.dYesterday;
                    PowerData24[dt.Hour].dPeekUsage = PowerData.dPeekUsage;
                    PowerData24[dt.Hour].iPeekHour1 = PowerData.iPeekHour1;
                    PowerData24[dt.Hour].iPeekHour2 = PowerData.iPeekHour2;


                    // Once DATE is seen the state never leaves 3, so every following line is taken
                    // as an hourly row up to the end of the text.
                    bRes = true;
                }

                item++;
            }

            PowerData.sArea = "中部電力";

            //ここでクリアすると、元の値が必ず表示される。

            if (bRes == false && (gbUpdate == false || giEpcoType_prev != giEpcoType))
            {
                // Cleared only when nothing was read and no valid data from this provider was
                // shown before.
                PowerData.dCapacity = 0.0;
                PowerData.dUsage = 0.0;
                PowerData.iYear = 0;
                PowerData.iMonth = 0;
                PowerData.iDay = 0;
                PowerData.iHour = 0;
                PowerData.iMin = 0;
                gdPowerRatio = 0;


            }

            return bRes;
        }

        //九州
        private bool GetXMLNodeString_Kyushu(string sCSVtext)
        {
            bool bRes = false;

            string sTmp = sCSVtext;
            string[] strIPARR;
            string dataelem;
            int inode = 0;//0...未定義 1...ピーク時供給力 2...ピーク時間, 3...5分間値
            gdPeekRatio = 0;
            int j;
            // Only the 288 slots of a 5-minute day are reset, since this file covers one day.
            for (j = 0; j < 24*12; j++)//1日分しかない
                PowerData5m[j].bValid = false;

            int item = 0;
            while (sTmp.Length > 0)
            {
                sTmp = DeleteHeadDelim(sTmp);
                if (sTmp.Length == 0)
                    break;

                //CRまたはLFの位置、なければCRLFの最後のCRの位置
                int iPos1 = sTmp.IndexOf('\r');
                if (iPos1 < 0)
                    iPos1 = sTmp.IndexOf('\n');


                if (iPos1 < 0)
                {
                    dataelem = sTmp;
                    sTmp = "";
                }
                else
                {
                    dataelem = sTmp.Substring(0, iPos1);
                    sTmp = sTmp.Substring(iPos1);
                }

                strIPARR = dataelem.Split(new char[] { ',' });


                if (inode == 0)//未定義
                {
                    // No next-day check here; any line with the capacity keyword makes the
                    // following line the capacity.
                    if (dataelem.Contains("ピーク時供給力"))
                        inode = 1;
                    else if (inode == 0 && dataelem.Contains("予想最大電力"))
                        inode = 2;
                    else if (inode == 0 && strIPARR[0] == "DATE")
                    {
                        inode = 3;
                        //単位取得
                        if (dataelem.Contains("万kW"))
                            PowerData.sUnit = "万kW";
                        else if (dataelem.Contains("万KW"))
                            PowerData.sUnit = "万KW"; 
                        else if (dataelem.Contains("kW"))
                            PowerData.sUnit = "kW";
                        else if (dataelem.Contains("KW"))
                            PowerData.sUnit = "KW";
                    }


                }
                else if (inode == 1)//ピーク時供給力
                {
                    // Converted outside the try, so bad capacity text throws to timer1_Tick's
                    // catch.
                    PowerData.dCapacity = Convert.ToDouble(strIPARR[0]);
                    try
                    {
                        if (strIPARR[1].Contains("～"))
                        {
                            strIPARR = strIPARR[1].Split(new char[] { '～' });
                            DateTime dt = Convert.ToDateTime(strIPARR[0]);

                            DateTime dt2 = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iCapHour1 = dt.Hour;
                            PowerData.iCapHour2 = dt2.Hour;

                        }
                        else
                        {
                            DateTime dt = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iCapHour1 = dt.Hour;
                            PowerData.iCapHour2 = dt.Hour;
                        }
                    }
                    catch
                    {
                        PowerData.iCapHour1 = 0;
                        PowerData.iCapHour2 = 0;

                    }
                    inode = 0;

                }
                else if (inode == 2)//ピーク時需要
                {
                    try
                    {
                        // The peak value and both hours are zeroed together when any of them
                        // fails.
                        PowerData.dPeekUsage = Convert.ToDouble(strIPARR[0]);
                        if (strIPARR[1].Contains("～"))
                        {
                            strIPARR = strIPARR[1].Split(new char[] { '～' });
                            DateTime dt = Convert.ToDateTime(strIPARR[0]);
                            DateTime dt2 = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iPeekHour1 = dt.Hour;
                            PowerData.iPeekHour2 = dt2.Hour;

                        }
                        else
                        {
                            DateTime dt = Convert.ToDateTime(strIPARR[1]);
                            PowerData.iPeekHour1 = dt.Hour;
                            PowerData.iPeekHour2 = dt.Hour;

                        }
                    }
                    catch
                    {
                        PowerData.dPeekUsage = 0.0;
                        PowerData.iPeekHour1 = 0;
                        PowerData.iPeekHour2 = 0;
                    }
                    inode = 0;

                }
                else if (inode == 3)//時刻
                {
                    DateTime dt;
                    dt = Convert.ToDateTime(strIPARR[0] + " " + strIPARR[1]);
                    //現在の時刻
                    int dt_offset = dt.Hour * (60 / 5) + dt.Minute / 5;//1時間12分割(5分)

                    // Only positive whole-number values count; zero or empty marks the slot
                    // invalid.
                    if (strIPARR[2].Length != 0 && System.Convert.ToInt32(strIPARR[2]) > 0)
                    {
                        PowerData.dUsage = Convert.ToDouble(strIPARR[2]);

                        PowerData.iYear = dt.Year;
                        PowerData.iMonth = dt.Month;
                        PowerData.iDay = dt.Day;
                        PowerData.iHour = dt.Hour;
                        PowerData.iMin = dt.Minute;

                        try
                        {
                            // 0.1% rounding; zero capacity leads to ratio 0 through the catch.
                            gdPowerRatio = Convert.ToDouble(Convert.ToInt32(PowerData.dUsage / PowerData.dCapacity * 1000));
                            gdPowerRatio = gdPowerRatio / 10.0;
                        }
                        catch
                        {
                            gdPowerRatio = 0;
                        }

                        gdPeekRatio = gdPowerRatio > gdPeekRatio ? gdPowerRatio : gdPeekRatio;
                        int iDiff = Convert.ToInt32(gdPowerRatio - gdPrevRatio);
                        //内部で吸収されるので使わないけど
                        if (iDiff > -5 && iDiff < 1)
                            giFluctuationState = 1;
                        else
                        {
                            if (gdPrevRatio > gdPowerRatio)
                                giFluctuationState = 2;
                            else if (gdPrevRatio >= 0 && gdPrevRatio < gdPowerRatio)
                                giFluctuationState = 3;
                            else
                                giFluctuationState = 0;

                        }

                        PowerData5m[dt_offset].dUsage = PowerData.dUsage;
                        //前回のと比較
                        gdPrevRatio = gdPowerRatio;
                        PowerData5m[dt_offset].dRatio = gdPowerRatio;
                        PowerData5m[dt_offset].bValid = true;

                    }
                    else
                    {
                        PowerData5m[dt_offset].dUsage = 0;
                        PowerData5m[dt_offset].dRatio = 0;
                        PowerData5m[dt_offset].bValid = false;
                    }

                    //ピーク/前日 先に24時間分だけを取得するため、毎回読んでしまっても大丈夫だ(Valueを必ず定義しているので
                    PowerData.dYesterday = Convert.ToDouble(strIPARR[3]);

                    // Timestamp and header figures are stored for invalid slots too.
                    PowerData5m[dt_offset].iYear = dt.Year;
                    PowerData5m[dt_offset].iMonth = dt.Month;
                    PowerData5m[dt_offset].iDay = dt.Day;
                    PowerData5m[dt_offset].iHour = dt.Hour;
                    PowerData5m[dt_offset].iMin = dt.Minute;
                    PowerData5m[dt_offset].dCapacity = PowerData.dCapacity;
                    PowerData5m[dt_offset].iCapHour1 = PowerData.iCapHour1;
                    PowerData5m[dt_offset].iCapHour2 = PowerData.iCapHour2;

                    PowerData5m[dt_offset].dYesterday = PowerData.dYesterday;
                    PowerData5m[dt_offset].dPeekUsage = PowerData.dPeekUsage;
                    PowerData5m[dt_offset].iPeekHour1 = PowerData.iPeekHour1;
                    PowerData5m[dt_offset].iPeekHour2 = PowerData.iPeekHour2;

                    // There is no end condition, so all lines after DATE are read as 5-minute
                    // rows.
                    bRes = true;
                }

                item++;
            }

            // Set regardless of the result.
            PowerData.sArea = "九州電力";

            //ここでクリアすると、元の値が必ず表示される。

            if (bRes == false && (gbUpdate == false || giEpcoType_prev != giEpcoType))
            {
                // Cleared only when nothing was read and no valid data from this provider was
                // being shown.
                PowerData.dCapacity = 0.0;
                PowerData.dUsage = 0.0;
                PowerData.iYear = 0;
                PowerData.iMonth = 0;
                PowerData.iDay = 0;
                PowerData.iHour = 0;
                PowerData.iMin = 0;
                gdPowerRatio = 0;


            }

            return bRes;
        }
        /// <summary>
        /// Shared by the form and both labels; e.X is relative to the control that moves with the
        /// window, so adding the offset from the press point to Left and Top drags the window with
        /// the pointer.
        /// </summary>
        private void wattsan_form_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ((System.Windows.Forms.MouseButtons.Left & e.Button) == System.Windows.Forms.MouseButtons.Left)
            {
                if (mouseDrug)//ボタンが移動後に反応しないように...
                {
                    this.Left += e.X - mousePoint.X;
                    this.Top += e.Y - mousePoint.Y;
                }
            }
        }

        /// <summary>
        /// Stores the press point in the sender's own coordinates, which MouseMove from the same
        /// control compares against.
        /// </summary>
        private void wattsan_form_MouseDown(object sender, MouseEventArgs e)
        {
            gDebugFlag = true;

            if ((MouseButtons.Left & e.Button) == MouseButtons.Left)
            {
                mousePoint.X = e.X;
                mousePoint.Y = e.Y;
                mouseDrug = true;
            }

        }

        /// <summary>
        /// Toggles the meter between shown and hidden, keeping the menu text in step with the new
        /// state.
        /// </summary>
        private void ToolStripMenuItem_Show_Click(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized || !this.Visible)
            {
                WindowState = FormWindowState.Normal;
                this.ToolStripMenuItem_Show.Text = "メーター非表示";
                this.Visible = true;
            }
            else
            {
                this.Visible = false;
                WindowState = FormWindowState.Minimized;
                this.ToolStripMenuItem_Show.Text = "メーター表示";
            }
        }

        private void ToolStripMenuItem_exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// Every repaint reruns UpdateData and redraws the meter, so alert checks also run on
        /// repaint and not only after downloads.
        /// </summary>
        private void wattsan_form_Paint(object sender, PaintEventArgs e)
        {
            UpdateData(gbUpdate);
        }

        private void ToolStripMenuItem_About_Click(object sender, EventArgs e)
        {

            // Shown as a modal dialog owned by this form and disposed once it closes.
            Form about = new AboutBox();
            about.ShowDialog(this);
            about.Dispose();
        }

        /// <summary>
        /// Runs every 300 ms while enabled and swaps the tray icon between the two icons to flash
        /// it.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            if (gbIconFlash)
            {
                notifyIcon1.Icon = gIcon1;
             }
            else
            {
                notifyIcon1.Icon = gIcon2;

            }
            gbIconFlash = !gbIconFlash;
        }



 
        private void wattsan_form_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Mono's NotifyIcon is not disposed with the form's components; its finalizer then
            // fails at exit after a balloon was shown.
            notifyIcon1.Dispose();
            // The icons are checked for null because they are only assigned in Load.
            if(gIcon1 != null)
                gIcon1.Dispose();
            if (gIcon2 != null)
                gIcon2.Dispose();
        }

        /// <summary>
        /// A left click on the tray icon shows and brings forward the meter; right clicks are left
        /// to the icon's context menu.
        /// </summary>
        private void notifyIcon1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            //グラフ表示中は無視する...
            if (gbInGraph == false)
            {
                // Restores the normal state before making the window visible, matching the show
                // branch of the menu toggle.
                if (WindowState == FormWindowState.Minimized || !this.Visible)
                {
                    WindowState = FormWindowState.Normal;
                    this.ToolStripMenuItem_Show.Text = "メーター非表示";
                    this.Visible = true;

                }
                Activate();//前に持ってくる
            }

        }


        /// <summary>
        /// Ends any drag; a right button release opens the context menu at the pointer position
        /// passed to Show.
        /// </summary>
        private void wattsan_form_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDrug = false;

            if (e.Button == MouseButtons.Right)
            {
                contextMenuStrip1.Show(this,e.Location.X,e.Location.Y);
            }
        }

        /// <summary>
        /// A click on the version balloon opens the web page in the default handler and swallows
        /// any failure; a click on an alert balloon stops the flash and restores the normal icon.
        /// </summary>
        private void notifyIcon1_BalloonTipClicked(object sender, EventArgs e)
        {
            if (gbBaloonNewVer == true)
            {
                try
                {
                    Process.Start("http://vendor.example/");
                }
                catch
                {
                }
                gbBaloonNewVer = false;
            }
            else
            {
                timer2.Enabled = false;
                notifyIcon1.Icon = gIcon1;
            }
        }

        /// <summary>
        /// Any balloon closing, by timeout or by the user, stops the flash and clears the version
        /// marker.
        /// </summary>
        private void notifyIcon1_BalloonTipClosed(object sender, EventArgs e)
        {
            timer2.Enabled = false;
            notifyIcon1.Icon = gIcon1;
            gbBaloonNewVer = false;
        }

        /// <summary>
        /// Runs for every change of the check, including the one made by SettingLoad, so TopMost
        /// always follows the menu state.
        /// </summary>
        private void ToolStripMenuItem_AlwaysOnTop_CheckedChanged(object sender, EventArgs e)
        {
            if (ToolStripMenuItem_AlwaysOnTop.Checked == true)
                TopMost = true;
            else
                TopMost = false;

        }

        /// <summary>
        /// The item has no automatic check-on-click set up, so the click toggles the check by hand,
        /// which fires CheckedChanged.
        /// </summary>
        private void ToolStripMenuItem_AlwaysOnTop_Click(object sender, EventArgs e)
        {
            this.ToolStripMenuItem_AlwaysOnTop.Checked = this.ToolStripMenuItem_AlwaysOnTop.Checked ? false : true;
        }

        /// <summary>
        /// Toggles the check and applies it: White makes the form's white background see-through,
        /// while AliceBlue is a color DrawMeter never paints, so nothing becomes transparent.
        /// </summary>
        private void ToolStripMenuItem_Transparent_Click(object sender, EventArgs e)
        {
            this.ToolStripMenuItem_Transparent.Checked = ToolStripMenuItem_Transparent.Checked ? false : true;

            if (ToolStripMenuItem_Transparent.Checked == true)
                TransparencyKey = Color.White;
            else
                TransparencyKey = Color.AliceBlue;

        }

        /// <summary>
        /// Saves settings while the form still holds its final position and menu state.
        /// </summary>
        private void wattsan_form_FormClosing(object sender, FormClosingEventArgs e)
        {
            SettingSave();

        }
        /// <summary>
        /// Stores position, window options, provider, warning level and user path in
        /// Parameter.Default; the error level is not stored.
        /// </summary>
        private void SettingSave()
        {
            //現在のウィンドウ位置を設定しておく


            Parameter.Default.iPosx = this.Left;
            Parameter.Default.iPosy = this.Top;
            Parameter.Default.bAlwaysOnTop = this.ToolStripMenuItem_AlwaysOnTop.Checked;
            Parameter.Default.bTransparent = this.ToolStripMenuItem_Transparent.Checked;
            Parameter.Default.iEpcoType = giEpcoType;
            Parameter.Default.ciAlertLevel1 = ciAlertLevel1;
            Parameter.Default.sRequestUrl_User = gsRequestUrl_User;
            Parameter.Default.Save();

        }
        /// <summary>
        /// Returns the saved position through x and y for Load to place the window, and restores
        /// the remaining settings straight into the form.
        /// </summary>
        private void SettingLoad(ref int x, ref int y)
        {
            x = Parameter.Default.iPosx;
            y = Parameter.Default.iPosy;
            this.ToolStripMenuItem_AlwaysOnTop.Checked = Parameter.Default.bAlwaysOnTop;
            this.ToolStripMenuItem_Transparent.Checked = Parameter.Default.bTransparent;
            // Only giEpcoType is restored here; Load calls ToolStripMenuItem_EpcoCheck afterwards
            // to update the menu checks.
            this.giEpcoType = Parameter.Default.iEpcoType;
            this.ciAlertLevel1 = Parameter.Default.ciAlertLevel1;
            this.gsRequestUrl_User = Parameter.Default.sRequestUrl_User;
        }

        /// <summary>
        /// Restarts the interval from now and asks for a download, which the next one-second tick
        /// performs.
        /// </summary>
        private void ToolStripMenuItem_ManualLoad_Click(object sender, EventArgs e)
        {
            //同じだけど、過去のIFを丸めると、本当はifの必要がないだけなのだが。
            gDTprev = DateTime.Now;
            gbDLreq = true;
        }

        private void ToolStripMenuItem_Graph_Click(object sender, EventArgs e)
        {
 
            // Picks the graph by data shape: types 1, 2, 3 and 6 have hourly and sub-hourly
            // arrays, type 5 only slots, and the default case (type 4) only hourly data.
            switch(this.giEpcoType)
            {
                case 1:
                case 2:
                case 3:
                case 6:
                    {
                        
                        Graph1 gr = new Graph1(PowerData24, PowerData5m,giEpcoType);
                        // gbInGraph is true only while the modal dialog is open, which makes
                        // tray-icon clicks do nothing meanwhile.
                        gbInGraph = true;
                        gr.ShowDialog(this);
                        gbInGraph = false;
                        gr.Dispose();
                    }
                    break;
                case 5:
                    {
                        Graph2 gr = new Graph2(PowerData5m, giEpcoType);
                        gbInGraph = true;
                        gr.ShowDialog(this);
                        gbInGraph = false;
                        gr.Dispose();
                    }
                    break;
                default:
                    {
                        Graph gr = new Graph(PowerData24, giEpcoType);
                        gbInGraph = true;
                        gr.ShowDialog(this);
                        gbInGraph = false;
                        gr.Dispose();
                    }
                    break;
            }


        }

        /// <summary>
        /// Each provider item sets the type, updates the checks and requests an immediate download;
        /// giEpcoType_prev is left alone, so a failed first parse for the new provider clears the
        /// old provider's values.
        /// </summary>
        private void ToolStripMenuItem_Tepco_Click(object sender, EventArgs e)
        {
            giEpcoType = 1;
            ToolStripMenuItem_EpcoCheck();
            gDTprev = DateTime.Now;
            gbDLreq = true;
        }

        private void ToolStripMenuItem_Kanden_Click(object sender, EventArgs e)
        {
            giEpcoType = 2;
            ToolStripMenuItem_EpcoCheck();
            gDTprev = DateTime.Now;
            gbDLreq = true;



        }

        private void ToolStripMenuItem_Tohoku_Click(object sender, EventArgs e)
        {
            giEpcoType = 3;
            ToolStripMenuItem_EpcoCheck();
            gDTprev = DateTime.Now;
            gbDLreq = true;
        }

        private void ToolStripMenuItem_Chuden_Click(object sender, EventArgs e)
        {
            giEpcoType = 4;
            ToolStripMenuItem_EpcoCheck();
            gDTprev = DateTime.Now;
            gbDLreq = true;
        }

        private void ToolStripMenuItem_kyushu_Click(object sender, EventArgs e)
        {
            giEpcoType = 5;
            ToolStripMenuItem_EpcoCheck();
            gDTprev = DateTime.Now;
            gbDLreq = true;
        }

        /// <summary>
        /// Switches to type 6 only when the dialog returns OK with a non-empty path; otherwise the
        /// current provider and path stay.
        /// </summary>
        private void ToolStripMenuItem_User_Click(object sender, EventArgs e)
        {

            UserSpec us = new UserSpec(gsRequestUrl_User);
            DialogResult res = us.ShowDialog(this);
            if (res == DialogResult.OK)
            {
                string sPath = us.sPath;
                if (sPath != "")
                {
                    gsRequestUrl_User = sPath;
                    giEpcoType = 6;
                    ToolStripMenuItem_EpcoCheck();
                    gDTprev = DateTime.Now;
                    gbDLreq = true;
                }
            }
            us.Dispose();

        }

        /// <summary>
        /// Keeps exactly one provider item checked for types 1 to 6; any other value leaves all of
        /// them unchecked.
        /// </summary>
        private void ToolStripMenuItem_EpcoCheck()
        {
            ToolStripMenuItem_Tepco.Checked = (giEpcoType == 1);
            ToolStripMenuItem_Kanden.Checked = (giEpcoType == 2);
            ToolStripMenuItem_Tohoku.Checked = (giEpcoType == 3);
            ToolStripMenuItem_Chuden.Checked = (giEpcoType == 4);
            ToolStripMenuItem_kyushu.Checked = (giEpcoType == 5);
            ToolStripMenuItem_User.Checked = (giEpcoType == 6);

        }

        /// <summary>
        /// The dialog starts from the current warning level, and after it closes ciAlertLevel1 is
        /// set from its AlertLevel, with the dialog result not checked.
        /// </summary>
        private void ToolStripMenuItem_WarmLevel_Click(object sender, EventArgs e)
        {
            ParaSettings ps = new ParaSettings(ciAlertLevel1);
            ps.ShowDialog(this);
            ciAlertLevel1 = ps.AlertLevel;
            ps.Dispose();
        }
    }
}
