/*
 * Draws a 24-hour chart of power figures on a borderless form and closes when clicked. The
 * constructor copies the caller's 24 records into a private snapshot. Each paint copies that
 * snapshot into a working array, shifts the values down by a rounded baseline, and draws them. The
 * chart shows green usage bars, a magenta capacity segment, a blue polyline for the comparison
 * series, and an orange peak segment. A legend sits above the plot, and the hour and value scales
 * run along the axes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace wattsan {
	public class Graph : System.Windows.Forms.Form {
		/// <summary>
		/// Working copy, refilled from PowerData24org on every paint and then shifted by the
		/// baseline; only Graph_Paint reads it.
		/// </summary>
		private wattsan_form.stPowerData[]	PowerData24;
		/// <summary>
		/// Unshifted snapshot taken in the constructor; FindMaxMin and the positivity tests in the
		/// polyline loop read it.
		/// </summary>
		private wattsan_form.stPowerData[]	PowerData24org;
		/// <summary>
		/// Only chooses the legend text for the blue series: 1 selects the first label, any other
		/// value the second.
		/// </summary>
		private int		giEpcoType;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip1;

		/// <summary>
		/// Reads indexes 0 to 23 of pPowerData24, so the array must hold at least 24 non-null
		/// records.
		/// </summary>
		public Graph(wattsan_form.stPowerData[] pPowerData24, int iEpcoType) {
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			giEpcoType = iEpcoType;

			PowerData24			= new wattsan_form.stPowerData[24];
			PowerData24org		= new wattsan_form.stPowerData[24];
			for (int i = 0; i < 24; i++) {
				PowerData24[i]			= new wattsan_form.stPowerData();
				PowerData24org[i]		= new wattsan_form.stPowerData();
				PowerData24org[i].bValid		= pPowerData24[i].bValid;
				PowerData24org[i].dCapacity		= pPowerData24[i].dCapacity;
				PowerData24org[i].iCapHour1		= pPowerData24[i].iCapHour1;
				PowerData24org[i].iCapHour2		= pPowerData24[i].iCapHour2;
				PowerData24org[i].dRatio		= pPowerData24[i].dRatio;
				PowerData24org[i].dUsage		= pPowerData24[i].dUsage;
				PowerData24org[i].dYesterday	= pPowerData24[i].dYesterday;
				PowerData24org[i].iDay			= pPowerData24[i].iDay;
				PowerData24org[i].iHour			= pPowerData24[i].iHour;
				PowerData24org[i].iMin			= pPowerData24[i].iMin;
				PowerData24org[i].iMonth		= pPowerData24[i].iMonth;
				PowerData24org[i].iYear			= pPowerData24[i].iYear;
				PowerData24org[i].sArea			= pPowerData24[i].sArea;
				PowerData24org[i].iPeekHour1	= pPowerData24[i].iPeekHour1;
				PowerData24org[i].iPeekHour2	= pPowerData24[i].iPeekHour2;
				PowerData24org[i].dPeekUsage	= pPowerData24[i].dPeekUsage;
			}

		}

		/// <summary>
		/// Any mouse button pressed anywhere on the form closes it, which the tooltip set in
		/// SetupToolTip announces.
		/// </summary>
		private void Graph_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			this.Close();
		}

		private void Graph_Load(object sender, System.EventArgs e) {
			this.SetupToolTip();
		}

		/// <summary>
		/// Finds the value range the vertical axis must cover, from usage, the comparison series
		/// and capacity.
		/// </summary>
		private void FindMaxMin(ref double dMax, ref double dMin) {
			double dmax = 0;
			double dmin = 99999;

			for (int i = 0; i < 24 ; i++) {
				// Stops at the first hour with non-positive usage, so usage in later hours is not
				// counted.
				if (PowerData24org[i].dUsage <= 0) break;
				if (PowerData24org[i].dUsage > dmax) dmax = PowerData24org[i].dUsage;
				if (PowerData24org[i].dUsage < dmin) dmin = PowerData24org[i].dUsage;
			}
			// This loop does not stop early: every positive comparison value can lower the
			// minimum, and zeros are skipped so they do not drag it to zero.
			for (int i = 0; i < 24 ; i++) {
				if (PowerData24org[i].dYesterday > dmax) dmax = PowerData24org[i].dYesterday;
				if (PowerData24org[i].dYesterday > 0 && PowerData24org[i].dYesterday < dmin) dmin = PowerData24org[i].dYesterday;
			}
			// Capacity is taken from record 0 only and can raise the maximum but not the minimum;
			// peak usage is not considered here.
			if (PowerData24org[0].dCapacity > dmax) dmax = PowerData24org[0].dCapacity;
			dMin = dmin;
			dMax = dmax;
			// If no positive value was found, the minimum stays at its sentinel, so the baseline
			// falls back to 0.
			if (dmin == 99999) dMin = 0;
		}

		private void Graph_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			double			dMax = 0, dMin = 0;
			double			dScale100 = 0;

			Graphics	g;
			float		fwidth, fheight;
			float		startX, startY;
			float		width, height;
			float		rx, dy;
			int			divCount;
			float		stepX, stepY;
			Pen			pen, pen2;
			Font		font;
			float		x, y, h;
			float		cy;
			Pen			pen3;
			Pen			pen4;
			Pen			pen5;
			float		prev_x, prev_y;
			Pen			pen6;
			Font		font2;
			int			k1, k2;
			string		dispstr;

			
			g = e.Graphics;
			fwidth	= this.ClientRectangle.Width;
			fheight	= this.ClientRectangle.Height;
			// Refills the working array from the snapshot, so the baseline subtraction below does
			// not pile up over repeated paints.
			for (int i = 0; i < 24 ; i++) {
				PowerData24[i].bValid		= PowerData24org[i].bValid;
				PowerData24[i].dCapacity	= PowerData24org[i].dCapacity;
				PowerData24[i].iCapHour1	= PowerData24org[i].iCapHour1;
				PowerData24[i].iCapHour2	= PowerData24org[i].iCapHour2;
				PowerData24[i].dRatio		= PowerData24org[i].dRatio;
				PowerData24[i].dUsage		= PowerData24org[i].dUsage;
				PowerData24[i].dYesterday	= PowerData24org[i].dYesterday;
				PowerData24[i].iDay			= PowerData24org[i].iDay;
				PowerData24[i].iHour		= PowerData24org[i].iHour;
				PowerData24[i].iMin			= PowerData24org[i].iMin;
				PowerData24[i].iMonth		= PowerData24org[i].iMonth;
				PowerData24[i].iYear		= PowerData24org[i].iYear;
				PowerData24[i].sArea		= PowerData24org[i].sArea;
				PowerData24[i].iPeekHour1	= PowerData24org[i].iPeekHour1;
				PowerData24[i].iPeekHour2	= PowerData24org[i].iPeekHour2;
				PowerData24[i].dPeekUsage	= PowerData24org[i].dPeekUsage;
			}

			//// グラフの最大値を決定する過程で必要な計算項目
			FindMaxMin(ref dMax, ref dMin);						// 最大・最小値の整理

			// The gap picks the grid step. For example, max 4350 and min 3100 give a gap of 1250,
			// so the step is 500.
			double	newGap = (dMax - dMin);						// 最大値と最小値の間
			if (newGap < 500)
				dScale100 = 100;
			else if (newGap < 1000)
				dScale100 = 200;
			else if (newGap < 2000)
				dScale100 = 500;
			else
				dScale100 = 1000;

			// グラフの最大値と最小値を設定する
			float	yMaxPos = Convert.ToSingle((Math.Floor(dMax / dScale100) + 1) * dScale100);
			// Continuing the example: the top is (floor(8.7)+1)*500 = 4500 and the baseline is
			// floor(6.2)*500 = 3000. The top always lies strictly above dMax, so the span is at
			// least one step.
			float	yMinPos = Convert.ToSingle(Math.Floor(dMin / dScale100) * dScale100);

			// Positive values become heights above the baseline; non-positive ones become 0 so
			// they draw nothing.
			for (int i = 0; i < 24 ; i++) {	// グラフの表示に要する計算
				PowerData24[i].dUsage		= (PowerData24[i].dUsage	> 0) ? PowerData24[i].dUsage	- yMinPos : 0;
				PowerData24[i].dYesterday	= (PowerData24[i].dYesterday> 0) ? PowerData24[i].dYesterday- yMinPos : 0;
			}
			double	dcapa	= PowerData24[0].dCapacity	- yMinPos;	// 表示する値を最小値で補正する
			double	dpeek	= PowerData24[0].dPeekUsage	- yMinPos;
			float	ymax	= yMaxPos - yMinPos;					// 表示幅の最高値＝最大値ー最小値
			// Number of grid bands, 3 in the example. Because the span is at least one step, this
			// is at least 1, and stepY below never divides by zero.
			int		ystep	= Convert.ToInt32((yMaxPos - yMinPos) / dScale100);	// 表示幅を目盛りの大きさで区切ったときの、おおよその目盛りの数（最大-最小を目盛り一つで割る)

			// 補助線の表示
			startX	= 50;
			startY	= 24;
			width	= fwidth - startX - 24;
			height	= fheight - startY - 36;

			rx		= startX;
			dy		= startY;
			divCount = 24;				// 縦線の表示数（一日24時間であるから）
			stepX	= width / divCount;	// 縦線と縦線の間 = 棒表示のためだからバーグラフを描く幅
			// stepY * ystep equals the plot height, so the expression stepY * ystep * value / ymax
			// used below maps a shifted value to pixels.
			stepY	= height / ystep;	// 横線と横線の間 = 棒表示のためだからバーグラフを描く高さ

			g.FillRectangle(Brushes.White, 0, 0, fwidth, fheight);											// 背景の描画 = 空白

			pen = new Pen(Color.DarkGray, 1);
			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
			// Draws the interior gridlines only; the baseline and top edge are drawn separately
			// below.
			for (int i = 1; i < ystep ; i++)
				g.DrawLine(pen, rx, dy + stepY * (ystep - i), rx + stepX * 24, dy + stepY * (ystep - i));	// 補助線（横）

			pen2 = new Pen(Color.DarkGray, 2);
			g.DrawLine(pen2, rx, dy + stepY * ystep, rx, dy);												// 軸線（Y左）
			g.DrawLine(pen2, rx, dy + stepY * ystep, rx + stepX * 24, dy + stepY * ystep);					// 軸線（X位置）

			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			g.DrawLine(pen, rx + stepX * 24, dy + stepY * ystep, rx + stepX * 24, dy);						// 軸線（Y右）
			g.DrawLine(pen, rx, dy + stepY * (ystep - ystep), rx + stepX * 24, dy + stepY * (ystep - ystep));// 枠線（上端）

			font = new Font(FontFamily.GenericSansSerif, 7, FontStyle.Regular);
			for (int i = 0; i <= 23 ; i++) {
				if (PowerData24[i].bValid) {
					// 所内使用量の描画
					x = rx + (stepX * i) + 2;
					width = stepX - 6;
					// The bar height is proportional to the shifted usage, and each bar is inset 2
					// px from its hour column. The bar is drawn upward from 1 px above the x axis.
					h = (float)((stepY * ystep * PowerData24[i].dUsage / ymax));
					y = dy + stepY * ystep - 1 - h;
					g.FillRectangle(Brushes.LightGreen, x, y, width, h);
				}
			}
			// 供給力の描画
			pen3 = new Pen(Color.Magenta, 4);
			pen3.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

			pen4 = new Pen(Color.Violet, 1);
			// width is reused here as the right-hand x coordinate, not as a width.
			if (PowerData24[0].dCapacity > 0) {
				x = rx + stepX * PowerData24[0].iCapHour1 + 2;
				// The capacity segment runs from the left edge of hour iCapHour1's bar to near the
				// right edge of hour iCapHour2's bar. The dotted violet line repeats that level
				// across the whole plot.
				width = rx + stepX * PowerData24[0].iCapHour2 + 2 + (stepX - 2 - 6);
				cy = (float)((stepY * ystep * dcapa / ymax));
				cy = dy + stepY * ystep - 1 - cy;
				pen4.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
				g.DrawLine(pen4, rx, cy, rx + stepX * 24, cy);
				g.DrawLine(pen3, x, cy, width, cy);
			}

			// 参考データ（前日）の描画

			pen5 = new Pen(Color.Blue, 1);
			prev_x = 0;
			prev_y = 0;
			for (int i = 0; i < 24 ; i++) {
				// Each point sits at the horizontal centre of its hour's bar.
				x = rx + stepX * i + 2 + (stepX - 2 - 6)/2;
				cy = (float)((stepY * ystep * (PowerData24[i].dYesterday) / ymax));
				cy = dy + stepY * ystep - 1 - cy;
				if (i == 0) {
					prev_x = x;
					prev_y = cy;
				}

				// Tests the unshifted value, because a shifted value of 0 could come from a real
				// reading equal to the baseline. When the previous hour had no value, the start
				// point is reset to the current point, so gaps break the line instead of bridging
				// them.
				if (PowerData24org[i].dYesterday > 0) {
					if (i > 0) {
						if (PowerData24org[i-1].dYesterday <= 0) {
							prev_x = x;
							prev_y = cy;
						}
					}
					pen5.Width = 1;
					g.DrawLine(pen5, prev_x, prev_y, x, cy);
					pen5.Width = 3;
					g.DrawArc(pen5, x - 2, cy - 2, 4, 4, 0, 360);
				}
				// The previous point is updated even for skipped hours, which is why the reset
				// above is needed.
				prev_x = x;
				prev_y = cy;
			}
			// 供給力（最大）の描画
			pen6 = new Pen(Color.Orange, 4);
			pen6.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			// Drawn like the capacity segment, with hours iPeekHour1 to iPeekHour2.
			if (PowerData24[0].dPeekUsage > 0) {
				x = rx + stepX * PowerData24[0].iPeekHour1 + 2;
				width = rx + stepX * PowerData24[0].iPeekHour2 + 2 + (stepX - 2 - 6);
				cy = (float)((stepY * ystep * (dpeek) / ymax));
				cy = dy + stepY * ystep - 1 - cy;
				g.DrawLine(pen6, x, cy, width, cy);
			}

			// 目盛文字の表示
			font2 = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
			for (k1 = 0 ; k1 < 24 ; k1++) {
				x = rx + stepX * k1 + 3;
				y = dy + stepY * ystep + 5;
				g.DrawString(k1.ToString(), font2, Brushes.Black, x, y);
			}
			// Labels every gridline from the baseline up. The bottom label moves right when the
			// baseline is 0, since "0" is a short string.
			for (k2 = 0 ; k2 <= ystep ; k2++) {
				if (k2 == 0) {
					x = (yMinPos > 0) ? rx - 34 : rx - 14;
				}
				else {
					x = rx - 34;
				}
				y = dy + stepY * (ystep - k2) - 8;
				// The label shows the real value, baseline plus k2 steps; for example 3000, 3500,
				// 4000 and 4500.
				g.DrawString((yMinPos + k2*dScale100).ToString(), font2, Brushes.Black, x, y);
			}
			
			// The legend row sits 12 px above the plot. x advances past each sample, and width is
			// again reused as an end coordinate.
			x = rx;
			y = dy - 12;
			g.DrawString("使用量", font, Brushes.Green, x, y - 6);
			x += 40;
			width = stepX - 6;
			height = 6;
			g.FillRectangle(Brushes.LightGreen, x, y - 3, width, height);

			// 供給力
			x += (width + 40);
			g.DrawString("供給力", font, Brushes.Magenta, x, y - 6);
			x += 40;
			width = x + (stepX - 2 - 6);
			g.DrawLine(pen3, x, y, width, y);
			x = width + 40;
			if (giEpcoType == 1)
				dispstr = "予測値";
			else
				dispstr = "前日";
			
			g.DrawString(dispstr, font, Brushes.Blue, x, y - 6);
			x += 32;
			width = x + stepX * 3 / 2;
			pen5.Width = 1;
			g.DrawLine(pen5, x, y, width, y);
			x += stepX * 3 / 4;
			pen5.Width = 3;
			g.DrawArc(pen5, x - 2, y - 2, 4, 4, 0, 360);

			// 供給力（最大）の描画
			x += 48;
			g.DrawString("予想最大電力", font, Brushes.Orange, x, y - 6);
			x += 72;
			width = x + (stepX - 2 - 6);
			g.DrawLine(pen6, x, y, width, y);

			// The pens and fonts are created on every paint, so they are released here each time.
			pen.Dispose(); pen2.Dispose(); pen3.Dispose(); pen4.Dispose(); pen5.Dispose(); pen6.Dispose();
			font.Dispose(); font2.Dispose();
		}

		/// <summary>
		/// The delays are in milliseconds. ShowAlways lets the tip appear even when the form is not
		/// active.
		/// </summary>
		private void SetupToolTip() {
			// ToolTip1にデフォルト値を設定する
			this.toolTip1.InitialDelay = 500;
			this.toolTip1.ReshowDelay = 500;
			this.toolTip1.AutoPopDelay = 2000;
			this.toolTip1.ShowAlways = true;

			// フォームに関連付ける
			this.toolTip1.SetToolTip(this, "クリックで閉じる");

		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナのサポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Graph));
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// Graph
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(668, 429);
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
	}
}
