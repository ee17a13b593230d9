/*
 * Draws a borderless chart of one day's power data in 288 slots, twelve to each of 24 hour
 * columns, as green usage bars, a blue line for the previous day, and horizontal marks for
 * capacity and for the peak period. The constructor copies the caller's array into a fixed
 * snapshot. Each paint rebuilds the working array from that snapshot, gets the value range from
 * FindMaxMin, picks a gridline step, and offsets the working values so the axis bottom becomes
 * zero before drawing. A mouse press closes the form, and the tooltip set up on Load says so.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace wattsan
{
    public class Graph2 : System.Windows.Forms.Form
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip1;

        //wattsan_formのinner class
        private wattsan_form.stPowerData[] PowerData5m;

        /// <summary>
        /// Snapshot taken in the constructor and never changed. PowerData5m is rebuilt from it on
        /// every paint and then shifted in place.
        /// </summary>
        private wattsan_form.stPowerData[] PowerData5morg;

        int giEpcoType;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the ToolTip created in InitializeComponent, so disposing the
            // container also releases the tooltip.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Graph));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            //
            // Graph
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new Size(668, 429);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Graph";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Graph";
            this.Load += new System.EventHandler(this.Graph_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Graph_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Graph_MouseDown);
            this.ResumeLayout(false);
        }

        #endregion

        #region START
        /// <summary>
        /// pPowerData5m must hold at least 288 elements, or the copy loop throws
        /// IndexOutOfRangeException.
        /// </summary>
        public Graph2(wattsan_form.stPowerData[] pPowerData5m, int iEpcoType)
        {
            // Must run first so toolTip1 exists and the Load, Paint and MouseDown handlers are
            // attached.
            InitializeComponent();

            giEpcoType = iEpcoType;

            // Both arrays are fixed at 288 slots whatever the input length, and input elements
            // beyond index 287 are ignored.
            PowerData5m = new wattsan_form.stPowerData[288];
            PowerData5morg = new wattsan_form.stPowerData[288];

            for (int i = 0; i < 288; i++)
            {
                // New elements plus a field-by-field copy leave the snapshot with its own values,
                // independent of the caller's array afterwards.
                PowerData5m[i] = new wattsan_form.stPowerData();
                PowerData5morg[i] = new wattsan_form.stPowerData();

                PowerData5morg[i].bValid = pPowerData5m[i].bValid;
                PowerData5morg[i].dCapacity = pPowerData5m[i].dCapacity;
                PowerData5morg[i].iCapHour1 = pPowerData5m[i].iCapHour1;
                PowerData5morg[i].iCapHour2 = pPowerData5m[i].iCapHour2;
                PowerData5morg[i].dRatio = pPowerData5m[i].dRatio;
                PowerData5morg[i].dUsage = pPowerData5m[i].dUsage;
                PowerData5morg[i].dYesterday = pPowerData5m[i].dYesterday;
                PowerData5morg[i].iDay = pPowerData5m[i].iDay;
                PowerData5morg[i].iHour = pPowerData5m[i].iHour;
                PowerData5morg[i].iMin = pPowerData5m[i].iMin;
                PowerData5morg[i].iMonth = pPowerData5m[i].iMonth;
                PowerData5morg[i].iYear = pPowerData5m[i].iYear;
                PowerData5morg[i].sArea = pPowerData5m[i].sArea;
                PowerData5morg[i].iPeekHour1 = pPowerData5m[i].iPeekHour1;
                PowerData5morg[i].iPeekHour2 = pPowerData5m[i].iPeekHour2;
                PowerData5morg[i].dPeekUsage = pPowerData5m[i].dPeekUsage;
            }
        }

        #endregion

        /// <summary>
        /// The form has no border or caption buttons, so a press of any mouse button anywhere on it
        /// closes it.
        /// </summary>
        private void Graph_MouseDown(object sender, MouseEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The tooltip is configured at Load, after InitializeComponent has created it.
        /// </summary>
        private void Graph_Load(object sender, EventArgs e)
        {
            SetupToolTip();
        }

        /// <summary>
        /// Scans today's usage, then every slot of the previous day, then raises the maximum to
        /// slot 0's capacity. Example: usage 2800, 3100, 0…, previous day 2900 to 3300, capacity
        /// 4000 gives dMax 4000 and dMin 2800.
        /// </summary>
        private void FindMaxMin(ref double dMax, ref double dMin)
        {
            double dMaxUsage = 0;
            double dMinUsage = 99999;

            for (int i = 0; i < 288; i++)
            {
                // Stops at the first non-positive usage, so later slots are not examined even if
                // they hold positive values.
                if (PowerData5morg[i].dUsage <= 0) break;
                if (PowerData5morg[i].dUsage > dMaxUsage) dMaxUsage = PowerData5morg[i].dUsage;
                if (PowerData5morg[i].dUsage < dMinUsage) dMinUsage = PowerData5morg[i].dUsage;
            }
            for (int i = 0; i < 288; i++)
            {
                if (PowerData5morg[i].dYesterday > dMaxUsage) dMaxUsage = PowerData5morg[i].dYesterday;
                // Only positive previous-day values can lower the minimum; zeros mark empty slots.
                if (PowerData5morg[i].dYesterday > 0 && PowerData5morg[i].dYesterday < dMinUsage) dMinUsage = PowerData5morg[i].dYesterday;
            }
            // Only slot 0's capacity is consulted.
            if (PowerData5morg[0].dCapacity > dMaxUsage) dMaxUsage = PowerData5morg[0].dCapacity;

            dMin = dMinUsage;
            dMax = dMaxUsage;

            // The minimum still at its 99999 starting value means no positive value was seen, so
            // the axis falls back to start at 0.
            if (dMinUsage == 99999)
            {
                dMin = 0;
            }
        }

        private void Graph_Paint(object sender, PaintEventArgs e)
        {
            double fDiv = 0;
            double dMaxUsage = 0;
            double dMinUsage = 0;

            Graphics g = e.Graphics;

            float fWidth = ClientRectangle.Width;
            float fHeight = ClientRectangle.Height;

            //データの更新
            for (int i = 0; i < 288; i++)
            {
                // Rebuilding from the snapshot is required because the offset loop below rewrites
                // PowerData5m; without it every repaint would subtract fYBottom again.
                PowerData5m[i].bValid = PowerData5morg[i].bValid;
                PowerData5m[i].dCapacity = PowerData5morg[i].dCapacity;
                PowerData5m[i].iCapHour1 = PowerData5morg[i].iCapHour1;
                PowerData5m[i].iCapHour2 = PowerData5morg[i].iCapHour2;
                PowerData5m[i].dRatio = PowerData5morg[i].dRatio;
                PowerData5m[i].dUsage = PowerData5morg[i].dUsage;
                PowerData5m[i].dYesterday = PowerData5morg[i].dYesterday;
                PowerData5m[i].iDay = PowerData5morg[i].iDay;
                PowerData5m[i].iHour = PowerData5morg[i].iHour;
                PowerData5m[i].iMin = PowerData5morg[i].iMin;
                PowerData5m[i].iMonth = PowerData5morg[i].iMonth;
                PowerData5m[i].iYear = PowerData5morg[i].iYear;
                PowerData5m[i].sArea = PowerData5morg[i].sArea;
                PowerData5m[i].iPeekHour1 = PowerData5morg[i].iPeekHour1;
                PowerData5m[i].iPeekHour2 = PowerData5morg[i].iPeekHour2;
                PowerData5m[i].dPeekUsage = PowerData5morg[i].dPeekUsage;
            }

            //データの範囲を調べる
            FindMaxMin(ref dMaxUsage, ref dMinUsage);

            //破線の間隔を決定する
            double dDif = dMaxUsage - dMinUsage;
            // The gridline step grows with the value spread. Example: 4000 − 2800 = 1200 selects
            // 500.
            if (dDif < 500)
                fDiv = 100;
            else if (dDif < 1000)
                fDiv = 200;
            else if (dDif < 2000)
                fDiv = 500;
            else
                fDiv = 1000;

            // The top is one full step above the step containing the maximum, even when the
            // maximum is an exact multiple. Example: floor(4000/500)+1 = 9, giving 4500. The
            // bottom is rounded down: floor(2800/500)·500 = 2500.
            float fYTop = Convert.ToSingle((Math.Floor(dMaxUsage / fDiv) + 1) * fDiv);
            float fYBottom = Convert.ToSingle(Math.Floor(dMinUsage / fDiv) * fDiv);

            //Minを基準に0を定義する
            for (int i = 0; i < 288; i++)
            {
                // Positive values become heights above fYBottom (3100 → 600), and non-positive
                // ones become 0 so they draw with no height.
                PowerData5m[i].dUsage = (PowerData5m[i].dUsage > 0) ? PowerData5m[i].dUsage - fYBottom : 0;

                PowerData5m[i].dYesterday = (PowerData5m[i].dYesterday > 0) ? PowerData5m[i].dYesterday - fYBottom : 0;
            }
            // Capacity and peak are taken from slot 0 only, so they are offset separately.
            double dCapacity1 = PowerData5m[0].dCapacity - fYBottom;
            double dPeekUsage = PowerData5m[0].dPeekUsage - fYBottom;

            // fYTop2 is the plotted span, for example 4500 − 2500 = 2000. It gives iMax = 4 bands.
            // iMax is at least 1 whenever the minimum does not exceed the maximum, which keeps the
            // division for fHeightDiv nonzero.
            float fYTop2 = fYTop - fYBottom;
            int iMax = Convert.ToInt32((fYTop - fYBottom) / fDiv);

            //幅と高さを決定する
            float fMarigGyou = 50;
            // The plot is inset 50 px on the left for value labels and 24 px on the right.
            float fMarginRetu = 24;
            // fWidDiv is one hour column and fDivDiv one slot. With the designer width of 668:
            // (668 − 74)/24 = 24.75 and /288 ≈ 2.06.
            float fWidDiv = (fWidth - fMarigGyou - fMarginRetu) / 24;
            float fDivDiv = (fWidth - fMarigGyou - fMarginRetu) / 288;
            // There are 24 px above the plot for the legend and 36 px below it for hour labels.
            // With height 429 and iMax 4, each band is (429 − 60)/4 = 92.25 px.
            float fHeight2 = 24;
            float fHeight1 = 36;
            float fHeightDiv = (fHeight - fHeight2 - fHeight1) / iMax;

            Brush brushBackGround = Brushes.White;
            // Pens and fonts are created on each paint and disposed at the end of this method. The
            // Brushes values are shared system brushes and are not disposed.
            Pen dash10 = new Pen(Color.DarkGray, 1);
            dash10.DashStyle = DashStyle.Solid;
            Pen pen12 = new Pen(Color.DarkGray, 2);
            Pen dash15 = new Pen(Color.White, 1);
            dash15.DashStyle = DashStyle.DashDot;
            Pen dash20 = new Pen(System.Drawing.Color.Magenta, 4);//供給力
            dash20.DashStyle = DashStyle.Solid;
            Pen dash21 = new Pen(System.Drawing.Color.Violet, 1);//供給力（軽負荷のときの実線）
            Pen dash30 = new Pen(System.Drawing.Color.Blue, 1);//前日実績
            Pen dash40 = new Pen(System.Drawing.Color.Orange, 4);//最大電力集計
            dash40.DashStyle = DashStyle.Solid;

            Font font1 = new Font(System.Drawing.FontFamily.GenericSansSerif, 7, FontStyle.Regular);
            Font font2 = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);

            //背景を白く塗りつぶす
            g.FillRectangle(brushBackGround, 0, 0, fWidth, fHeight);

            // These are the interior horizontal gridlines at each step between bottom and top.
            for (int i = 1; i < iMax; i++)
            {
                g.DrawLine(dash10, fMarigGyou, fHeight2 + fHeightDiv * (iMax - i), fMarigGyou + (fWidDiv * 24), fHeight2 + fHeightDiv * (iMax - i));
            }
            // The thick left and bottom axes are followed by the thin right and top borders. (iMax
            // − iMax) puts the top border at fHeight2.
            g.DrawLine(pen12, fMarigGyou, fHeight2 + fHeightDiv * iMax, fMarigGyou, fHeight2);
            g.DrawLine(pen12, fMarigGyou, fHeight2 + fHeightDiv * iMax, fMarigGyou + (fWidDiv * 24), fHeight2 + fHeightDiv * iMax);
            dash10.DashStyle = DashStyle.Solid;
            g.DrawLine(dash10, fMarigGyou + (fWidDiv * 24), fHeight2 + fHeightDiv * iMax, fMarigGyou + (fWidDiv * 24), fHeight2);
            g.DrawLine(dash10, fMarigGyou, fHeight2 + fHeightDiv * (iMax - iMax), fMarigGyou + (fWidDiv * 24), fHeight2 + fHeightDiv * (iMax - iMax));

            //使用量
            for (int i = 0; i < 288; i++)
            {
                // Invalid slots get no bar, but the previous-day line below is still drawn for
                // them.
                if (PowerData5m[i].bValid == false) continue;

                float x = fMarigGyou + fDivDiv * i;
                // A value v maps to baseline − 1 − plotHeight·v/fYTop2. Example: v = 600 with
                // plotHeight 369 gives 24 + 369 − 1 − 110.7 ≈ 281.3.
                float y = fHeight2 + fHeightDiv * iMax - 1 - Convert.ToSingle(fHeightDiv * iMax * PowerData5m[i].dUsage / fYTop2);

                g.FillRectangle(Brushes.LightGreen, x, y, fDivDiv, Convert.ToSingle(fHeightDiv * iMax * PowerData5m[i].dUsage / fYTop2));
            }

            //軸の表示
            for (int i = 1; i < 24; i++)
            {
                // White dash-dot lines are drawn after the bars so the hour and value grid shows
                // through them. The −2 keeps them off the bottom axis.
                g.DrawLine(dash15, fMarigGyou + (fWidDiv * i), fHeight2 + fHeightDiv * iMax - 2, fMarigGyou + (fWidDiv * i), fHeight2);
            }
            for (int i = 1; i < iMax; i++)
            {
                g.DrawLine(dash15, fMarigGyou, fHeight2 + fHeightDiv * (iMax - i), fMarigGyou + (fWidDiv * 24), fHeight2 + fHeightDiv * (iMax - i));
            }

            //供給力
            if (PowerData5m[0].dCapacity > 0)
            {
                // The segment runs from 2 px inside column iCapHour1 to 6 px before the right edge
                // of column iCapHour2.
                float x1 = fMarigGyou + fWidDiv * PowerData5m[0].iCapHour1 + 2;
                float x2 = fMarigGyou + fWidDiv * PowerData5m[0].iCapHour2 + 2 + (fWidDiv - 2 - 6);
                float y = Convert.ToSingle(fHeightDiv * iMax * dCapacity1 / fYTop2);
                y = fHeight2 + fHeightDiv * iMax - 1 - y;
                // A thin dotted line marks the capacity level across the full width, under the
                // thick segment for the hour range.
                dash21.DashStyle = DashStyle.Dot;
                g.DrawLine(dash21, fMarigGyou, y, fMarigGyou + (fWidDiv * 24), y);
                g.DrawLine(dash20, x1, y, x2, y);
            }

            //昨日実績
            float xOld = 0, yOld = 0;
            for (int i = 0; i < 288; i++)
            {
                float x = fMarigGyou + fDivDiv * i;
                float y = Convert.ToSingle(fHeightDiv * iMax * PowerData5m[i].dYesterday / fYTop2);
                y = fHeight2 + fHeightDiv * iMax - 1 - y;

                // The first slot starts the line at its own point.
                if (i == 0)
                {
                    xOld = x;
                    yOld = y;
                }

                // Tests the snapshot rather than the working copy, since the working value was
                // offset or zeroed above.
                if (PowerData5morg[i].dYesterday > 0)
                {
                    // After an empty slot the line restarts at the current point, so no segment is
                    // drawn up from the baseline across a gap.
                    if (i > 0 && PowerData5morg[i - 1].dYesterday <= 0)
                    {
                        xOld = x;
                        yOld = y;
                    }
                    dash30.Width = 1;
                    g.DrawLine(dash30, xOld, yOld, x, y);
                }

                // The previous point advances on every slot, drawn or not.
                xOld = x;
                yOld = y;
            }

            //最高使用集計時間帯予想
            if (PowerData5m[0].dPeekUsage > 0)
            {
                // Uses the same column span rule as the capacity segment, for iPeekHour1 through
                // iPeekHour2.
                float x1 = fMarigGyou + fWidDiv * PowerData5m[0].iPeekHour1 + 2;
                float x2 = fMarigGyou + fWidDiv * PowerData5m[0].iPeekHour2 + 2 + (fWidDiv - 2 - 6);
                float y = Convert.ToSingle(fHeightDiv * iMax * dPeekUsage / fYTop2);
                y = fHeight2 + fHeightDiv * iMax - 1 - y;
                g.DrawLine(dash40, x1, y, x2, y);
            }

            //縦軸（MAX値）
            for (int i = 0; i <= iMax; i++)
            {
                float x;
                if (i == 0)
                {
                    // When the bottom label is 0 it is short, so it sits 14 px left of the axis
                    // instead of 34.
                    x = (fYBottom > 0) ? fMarigGyou - 34 : fMarigGyou - 14;
                }
                else
                {
                    x = fMarigGyou - 34;
                }
                // Labels run fYBottom, fYBottom + fDiv, …, up to fYTop (2500 … 4500 in the
                // example). Each is raised 8 px to sit level with its gridline.
                float y = fHeight2 + fHeightDiv * (iMax - i) - 8;
                g.DrawString((fYBottom + i * fDiv).ToString(), font2, Brushes.Black, x, y);//縦軸
            }
            //横軸
            for (int i = 0; i < 24; i++)
            {
                // Hour numbers 0 to 23 sit at each column's left edge, 5 px below the axis.
                float x = fMarigGyou + fWidDiv * i;
                float y = fHeight2 + fHeightDiv * iMax + 5;
                g.DrawString(i.ToString(), font2, Brushes.Black, x, y);
            }
            //凡例
            {
                // The legend sits in the top margin. Entries are laid out left to right by fixed
                // pixel offsets, and swatch lengths follow fWidDiv so they match the plot's marks.
                float x = fMarigGyou;
                float y = fHeight2 - 12;
                g.DrawString("使用量", font1, Brushes.Green, x, y - 6);
                x += 40;

                float xw = fWidDiv - 6;
                float yh = 6;
                g.FillRectangle(Brushes.LightGreen, x, y - 3, xw, yh);

                x += xw + 40;

                g.DrawString("供給力", font1, Brushes.Magenta, x, y - 6);
                x += 40;
                xw = x + (fWidDiv - 2 - 6);
                g.DrawLine(dash20, x, y, xw, y);

                string s = "前日";
                x = xw + 40;
                g.DrawString(s, font1, Brushes.Blue, x, y - 6);
                x += 32;
                xw = x + fWidDiv * 1.50f;
                dash30.Width = 1;
                g.DrawLine(dash30, x, y, xw, y);
                x += fWidDiv * 0.75f;
                x += 48;
                g.DrawString("予想最大電力", font1, Brushes.Orange, x, y - 6);
                x += 72;
                xw = x + (fWidDiv - 2 - 6);
                g.DrawLine(dash40, x, y, xw, y);
            }
            dash10.Dispose(); pen12.Dispose(); dash15.Dispose(); dash20.Dispose(); dash21.Dispose(); dash30.Dispose(); dash40.Dispose();
            font1.Dispose(); font2.Dispose();
        }

        /// <summary>
        /// The tooltip appears after 500 ms and hides after 2 s. ShowAlways lets it show even when
        /// the form is not active.
        /// </summary>
        private void SetupToolTip()
        {
            // ToolTip のプロパティを設定する
            toolTip1.InitialDelay = 500;
            toolTip1.ReshowDelay = 500;
            toolTip1.AutoPopDelay = 2000;
            toolTip1.ShowAlways = true;

            // フォームに ToolTip を設定する
            toolTip1.SetToolTip(this, "クリックで閉じる");
        }        
    }
}
