/*
 * Shows a borderless popup chart of one day's power readings, hourly plus fine-grained slots, and
 * closes on any mouse click. The constructor snapshots the caller's 24 hourly and 480 fine-grained
 * records into the *org arrays. Every Paint copies those snapshots into working arrays, finds the
 * value range with FindMaxMin, shifts usage values down by a rounded baseline and scales them to
 * pixels. The drawing order is background, grid, light green bars for the fine readings, the
 * hourly dYesterday line with dots, the capacity and peak bands, the axis labels, and finally a
 * legend strip along the top.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using wattsan.Properties;

namespace wattsan
{
	/// <summary>
	/// Graph1 の概要の説明です。
	/// </summary>
	/// 2015.3.13 1分〜5分 instantaneous power対応

	public class Graph1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip1;
		/// <summary>
		/// Working copies, rebuilt from the *org arrays on every paint and then shifted by the axis
		/// baseline; only dUsage and dYesterday are altered.
		/// </summary>
		private wattsan_form.stPowerData[] PowerData24;
		/// <summary>
		/// Unshifted snapshot of the caller's hourly data, one entry per hour; drawing also reads
		/// it directly to tell missing hours from values that sit on the baseline.
		/// </summary>
		private wattsan_form.stPowerData[] PowerData24org;
		/// <summary>
		/// Sized for 480 slots; only the first 288 are used unless giEpcoType is 2.
		/// </summary>
		private wattsan_form.stPowerData[] PowerData5m;
		private	wattsan_form.stPowerData[] PowerData5morg;
		/// <summary>
		/// Type 2 selects 480 slots per day instead of 288; the type also picks the legend labels.
		/// </summary>
		private int	giEpcoType;
		// 1:power 2:instantaneous 3:温水器 4:Gas Met. 5:Water Met. 6:Solar Mer


		public Graph1(wattsan_form.stPowerData[] pPowerData24 , wattsan_form.stPowerData[] pPowerData5m, int iEpcoType)
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			giEpcoType = iEpcoType;

			// The source arrays need at least 24 and 480 entries, or the copy loops below throw
			// IndexOutOfRangeException. Fresh instances are filled field by field, so later edits
			// to the caller's entries do not change the chart.
			PowerData24			= new wattsan_form.stPowerData[24];
			PowerData24org		= new wattsan_form.stPowerData[24];
			PowerData5m			= new wattsan_form.stPowerData[480];
			PowerData5morg		= new wattsan_form.stPowerData[480];

			for(int x = 0 ; x < 24 ; x++ ){
				PowerData24[x]	= new wattsan_form.stPowerData();
				PowerData24org[x]	= new wattsan_form.stPowerData();
				PowerData24org[x].bValid	=	pPowerData24[x].bValid;
				PowerData24org[x].dCapacity	=	pPowerData24[x].dCapacity;
				PowerData24org[x].iCapHour1	=	pPowerData24[x].iCapHour1;
				PowerData24org[x].iCapHour2	=	pPowerData24[x].iCapHour2;
				PowerData24org[x].dRatio	=	pPowerData24[x].dRatio;
				PowerData24org[x].dUsage	=	pPowerData24[x].dUsage;
				PowerData24org[x].dYesterday	=	pPowerData24[x].dYesterday;
				PowerData24org[x].iDay		=	pPowerData24[x].iDay;
				PowerData24org[x].iHour		=	pPowerData24[x].iHour;
				PowerData24org[x].iMin		=	pPowerData24[x].iMin;
				PowerData24org[x].iMonth	=	pPowerData24[x].iMonth;
				PowerData24org[x].iYear	=	pPowerData24[x].iYear;
				PowerData24org[x].sArea		=	pPowerData24[x].sArea;
				PowerData24org[x].iPeekHour1	=	pPowerData24[x].iPeekHour1;
				PowerData24org[x].iPeekHour2	=	pPowerData24[x].iPeekHour2;
				PowerData24org[x].dPeekUsage	=	pPowerData24[x].dPeekUsage;
			}
			for(int x = 0 ; x < 480 ; x++ ){
				PowerData5m[x]	= new wattsan_form.stPowerData();
				PowerData5morg[x]	= new wattsan_form.stPowerData();
				PowerData5morg[x].bValid	=	pPowerData5m[x].bValid;
				PowerData5morg[x].dCapacity	=	pPowerData5m[x].dCapacity;
				PowerData5morg[x].iCapHour1	=	pPowerData5m[x].iCapHour1;
				PowerData5morg[x].iCapHour2	=	pPowerData5m[x].iCapHour2;
				PowerData5morg[x].dRatio	=	pPowerData5m[x].dRatio;
				PowerData5morg[x].dUsage	=	pPowerData5m[x].dUsage;
				PowerData5morg[x].dYesterday	=	pPowerData5m[x].dYesterday;
				PowerData5morg[x].iDay		=	pPowerData5m[x].iDay;
				PowerData5morg[x].iHour		=	pPowerData5m[x].iHour;
				PowerData5morg[x].iMin		=	pPowerData5m[x].iMin;
				PowerData5morg[x].iMonth	=	pPowerData5m[x].iMonth;
				PowerData5morg[x].iYear	=	pPowerData5m[x].iYear;
				PowerData5morg[x].sArea		=	pPowerData5m[x].sArea;
				PowerData5morg[x].iPeekHour1	=	pPowerData5m[x].iPeekHour1;
				PowerData5morg[x].iPeekHour2	=	pPowerData5m[x].iPeekHour2;
				PowerData5morg[x].dPeekUsage	=	pPowerData5m[x].dPeekUsage;
			}
		
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components such as the tooltip are released only on an explicit dispose, not
			// from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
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
			// Graph1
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

		private void Graph_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Any mouse button closes the chart; with FormBorderStyle None there is no title bar
			// to close it from.
			Close();

		}

		private void Graph_Load(object sender, System.EventArgs e)
		{
			SetupToolTip();

		}

		/// <summary>
		/// Scans today's and previous-day values of both arrays plus the capacity, starting from
		/// the sentinel minimum 99999. For example, positive values 1180..2350 give dMin 1180 and
		/// dMax 2350.
		/// </summary>
		private void FindMaxMin( ref double dMax , ref double dMin )
		{
			double	dMaxTmp			= 0;
			double	dMinTmp			= 99999;
			int		iS;

			for( iS = 0 ; iS < 24 ; iS++ ){
				// Today's readings stop at the first non-positive entry, which is treated as the
				// end of recorded data; later hours are ignored even if they are positive.
				if( PowerData24org[iS].dUsage <= 0 ){
					break;
				}
				//最大
				if( PowerData24org[iS].dUsage > dMaxTmp ){
					dMaxTmp = PowerData24org[iS].dUsage;
				}
				//最小
				if( PowerData24org[iS].dUsage < dMinTmp ){
					dMinTmp = PowerData24org[iS].dUsage;
				}
			}

			//前日
			for( iS = 0 ; iS < 24 ; iS++ ){
				//最大
				if( PowerData24org[iS].dYesterday > dMaxTmp ){
					dMaxTmp = PowerData24org[iS].dYesterday;
				}
				//最小
				if( PowerData24org[iS].dYesterday > 0 ){
					if( PowerData24org[iS].dYesterday < dMinTmp ){
						dMinTmp = PowerData24org[iS].dYesterday;
					}
				}
			}
			int iNum;
			if ( giEpcoType == 2 ) iNum = 480;
			else                     iNum = 288;

			//平日５分
			for( iS = 0 ; iS < iNum ; iS++ ){
				if( PowerData5morg[iS].dUsage <= 0 ){
					break;
				}
				//最大
				if( PowerData5morg[iS].dUsage > dMaxTmp ){
					dMaxTmp = PowerData5morg[iS].dUsage;
				}
				//最小
				if( PowerData5morg[iS].dUsage < dMinTmp ){
					dMinTmp = PowerData5morg[iS].dUsage;
				}
			}

			//前日
			for( iS = 0 ; iS < iNum ; iS++ ){
				 //最大
				if( PowerData5morg[iS].dYesterday > dMaxTmp ){
					dMaxTmp = PowerData5morg[iS].dYesterday;
				}
				//最小
				if( PowerData5morg[iS].dYesterday > 0 ){
					if( PowerData5morg[iS].dYesterday < dMinTmp ){
						dMinTmp = PowerData5morg[iS].dYesterday;
					}
				}
			}
			// The first hour's capacity is included so its band always fits below the top of the
			// axis.
			if( PowerData24org[0].dCapacity > dMaxTmp ){
				dMaxTmp = PowerData24org[0].dCapacity;
			}

			dMin = dMinTmp;
			dMax = dMaxTmp;
			// No positive value was found, so the sentinel is replaced and the axis starts at
			// zero.
			if( dMinTmp == 99999 ){
				dMin = 0;
			}
		}


		private void Graph_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			double	dBase;
			double	dMax			= 0;
			double	dMin			= 0;

			Graphics g = e.Graphics;
			float dGraphicsWidth = this.ClientRectangle.Width;
			float dGraphicsHeight = this.ClientRectangle.Height;

			//copy original
			for( int i = 0 ; i < 24 ; i++ ){
				// Paint can run many times; restoring from the snapshot each time keeps the
				// baseline subtraction below from being applied again to values that are already
				// shifted.
				PowerData24[i].bValid	=	PowerData24org[i].bValid;
				PowerData24[i].dCapacity	=	PowerData24org[i].dCapacity;
				PowerData24[i].iCapHour1	=	PowerData24org[i].iCapHour1;
				PowerData24[i].iCapHour2	=	PowerData24org[i].iCapHour2;
				PowerData24[i].dRatio	=	PowerData24org[i].dRatio;
				PowerData24[i].dUsage	=	PowerData24org[i].dUsage;
				PowerData24[i].dYesterday	=	PowerData24org[i].dYesterday;
				PowerData24[i].iDay	=	PowerData24org[i].iDay;
				PowerData24[i].iHour	=	PowerData24org[i].iHour;
				PowerData24[i].iMin	=	PowerData24org[i].iMin;
				PowerData24[i].iMonth	=	PowerData24org[i].iMonth;
				PowerData24[i].iYear	=	PowerData24org[i].iYear;
				PowerData24[i].sArea	=	PowerData24org[i].sArea;
				PowerData24[i].iPeekHour1	=	PowerData24org[i].iPeekHour1;
				PowerData24[i].iPeekHour2	=	PowerData24org[i].iPeekHour2;
				PowerData24[i].dPeekUsage	=	PowerData24org[i].dPeekUsage;
			}
            int iNum;
			if ( giEpcoType == 2 ) iNum = 480;
			else                     iNum = 288;
			for( int i = 0 ; i < iNum ; i++ ){
				PowerData5m[i].bValid	=	PowerData5morg[i].bValid;
				PowerData5m[i].dCapacity	=	PowerData5morg[i].dCapacity;
				PowerData5m[i].iCapHour1	=	PowerData5morg[i].iCapHour1;
				PowerData5m[i].iCapHour2	=	PowerData5morg[i].iCapHour2;
				PowerData5m[i].dRatio	=	PowerData5morg[i].dRatio;
				PowerData5m[i].dUsage	=	PowerData5morg[i].dUsage;
				PowerData5m[i].dYesterday	=	PowerData5morg[i].dYesterday;
				PowerData5m[i].iDay	=	PowerData5morg[i].iDay;
				PowerData5m[i].iHour	=	PowerData5morg[i].iHour;
				PowerData5m[i].iMin	=	PowerData5morg[i].iMin;
				PowerData5m[i].iMonth	=	PowerData5morg[i].iMonth;
				PowerData5m[i].iYear	=	PowerData5morg[i].iYear;
				PowerData5m[i].sArea	=	PowerData5morg[i].sArea;
				PowerData5m[i].iPeekHour1	=	PowerData5morg[i].iPeekHour1;
				PowerData5m[i].iPeekHour2	=	PowerData5morg[i].iPeekHour2;
				PowerData5m[i].dPeekUsage	=	PowerData5morg[i].dPeekUsage;
			}

			//find maximum and minimum
			FindMaxMin( ref dMax , ref dMin );

			//adjust 最大・最小横線把握のため dBaseで調整する
			double dGap;
			dGap = dMax - dMin;
			// The grid step grows with the spread: a gap of 1170 falls in the 1000..2000 band and
			// gives dBase 500.
			if( dGap < 500 ){ 
				dBase = 100;
			}else if( dGap < 1000 ){ 
				dBase = 200;
			}else if( dGap < 2000 ){ 
				dBase = 500;
			}else{
				dBase = 1000;
			}

			//大きく原点を下げる[式]
			float	dMaxUsage		=	System.Convert.ToSingle( (System.Math.Floor(dMax/dBase)+1)*dBase );
			float	dMinUsage		=	System.Convert.ToSingle( (System.Math.Floor(dMin/dBase))*dBase );

			//do convert 下げた分引く
			for( int  i = 0 ; i < 24 ; i++ ){
				// Non-positive readings become 0, an empty bar, rather than a negative height.
				// Positive readings are measured from dMinUsage, so a reading equal to the
				// baseline also becomes 0.
				PowerData24[i].dUsage	=	PowerData24[i].dUsage		>0 ? PowerData24[i].dUsage		- dMinUsage : 0;	//使用量 >0 false:0
				PowerData24[i].dYesterday	=	PowerData24[i].dYesterday	>0 ? PowerData24[i].dYesterday	- dMinUsage : 0;
			}
			// The entries' own dCapacity and dPeekUsage stay unshifted and are still used for the
			// > 0 checks below.
			double dPower	=	PowerData24[0].dCapacity - dMinUsage;
			double dPeekPower	=	PowerData24[0].dPeekUsage - dMinUsage;

			for( int  i = 0 ; i < iNum ; i++ ){
				PowerData5m[i].dUsage	=	PowerData5m[i].dUsage		>0 ? PowerData5m[i].dUsage		- dMinUsage : 0;	//使用量 >0 false:0
				PowerData5m[i].dYesterday	=	PowerData5m[i].dYesterday	>0 ? PowerData5m[i].dYesterday	- dMinUsage : 0;
			}
			float	dRangeMaxUsage	=	dMaxUsage - dMinUsage;
			// This is always at least 1, because dMaxUsage exceeds dMinUsage by at least one
			// dBase, so dScale never divides by zero.
			int		iScale			=	System.Convert.ToInt32( (dMaxUsage - dMinUsage) / dBase );

			float	dLeft			=	50;
			float	dRight			=	24;
			// Width of one hour column after a 50 pixel left margin for the value labels and a 24
			// pixel right margin.
			float	div				=	(dGraphicsWidth-dLeft-dRight)/24;	//横/24
			float	dDiv5m;
			if ( giEpcoType == 2 ){
				// For 288 slots this equals div/12, the width the bar loop uses.
				dDiv5m			=	(dGraphicsWidth-dLeft-dRight)/480;	//横/480
			}else{
				dDiv5m			=	(dGraphicsWidth-dLeft-dRight)/288;	//横/288
			}
			float	dTop			=	24;
			float	dBottom			=	36;
			// Pixels per dBase step; the plot is dScale*iScale tall, with its bottom at dTop +
			// dScale*iScale.
			float	dScale			=	(dGraphicsHeight-dTop-dBottom)/iScale;

			g.FillRectangle(Brushes.White,0,0,dGraphicsWidth,dGraphicsHeight);

			//横線
			Pen dPen		=	new Pen(Color.DarkGray,1);
			dPen.DashStyle	=	DashStyle.Solid;

			for( int  i = 1 ; i < iScale ; i++ ){
					// Y is measured down from dTop, so grid step i is drawn (iScale-i) steps below
					// the top.
					g.DrawLine(dPen,dLeft, dTop +dScale*(iScale-i) , dLeft + div*24 , dTop + dScale*(iScale-i));
			}
			//左(2dot)
			Pen dPenss		=	new Pen(Color.DarkGray,2);
			g.DrawLine(dPenss,dLeft, dTop + dScale*iScale , dLeft , dTop);
			//下(2dot)
			g.DrawLine(dPenss,dLeft, dTop + dScale*iScale , dLeft + div*24 , dTop + dScale*iScale);
			//右
			dPen.DashStyle	=	DashStyle.Solid;
			g.DrawLine(dPen,dLeft + div*24, dTop + dScale*iScale , dLeft + div*24 , dTop);
			//最上(1dot)
			g.DrawLine(dPen,dLeft, dTop + dScale*(iScale-iScale) , dLeft + div*24 , dTop + dScale*(iScale-iScale));

			//5分間表示(低密度）
			Font MyFont = new Font(FontFamily.GenericSansSerif,7,FontStyle.Regular); 
            if ( giEpcoType == 2 ) iNum = 480;
			else                     iNum = 288;
			for( int i = 0 ; i < iNum ; i++ ){
				// Slots without bValid leave a gap.
				if(PowerData5m[i].bValid == true ){
					float dX;
					float dWidth;
					if ( giEpcoType == 2 ) {
						dX = dLeft + dDiv5m*i;
						dWidth = dDiv5m;
					}else{
						// Twelve slots per hour spread the 288 slots across the 24 hour columns.
						dX = dLeft + div/12*i;
						dWidth = div / 12;
					}


					// The height is in proportion to the shifted value over the axis range: a
					// reading of 2300 shifted to 1300, against a range of 1500 on a 300 pixel
					// plot, gives 260 pixels.
					float dHeight = System.Convert.ToSingle( ((dScale*iScale)*PowerData5m[i].dUsage)/dRangeMaxUsage );
					float dY = dTop + dScale*iScale-1 - dHeight;
					g.FillRectangle(Brushes.LightGreen,dX,dY,dWidth,dHeight);
				}
			}


			//点線
			Pen pDashDot		=	new Pen(Color.White,1);
			pDashDot.DashStyle	=	DashStyle.DashDot;
			//縦点線
			for( int  i = 1 ; i < 24 ; i++ ){
					// The grid is drawn again in white after the bars so that it stays visible
					// across them.
					g.DrawLine(pDashDot,dLeft + div*i, dTop + dScale*iScale -2 , dLeft + div*i , dTop );
			}
			//横点線
			for( int  i = 1 ; i < iScale ; i++ ){
					g.DrawLine(pDashDot,dLeft, dTop +dScale*(iScale-i) , dLeft + div*24 , dTop + dScale*(iScale-i));
			}


			//推定理論電力最大値によるレベル(COLOR:Magenta Width4)
			Pen dPen1	=	new Pen(Color.Magenta,4);
			dPen1.DashStyle	=	DashStyle.Solid;
			Pen pDot		=	new Pen(Color.Violet,1);

			float x,x2,y;
			if( PowerData24[0].dCapacity > 0 ){
				// The band starts 2 pixels into hour iCapHour1 and ends 6 pixels before the end of
				// hour iCapHour2, the same inset the hourly dots use.
				x	=	dLeft + div * PowerData24[0].iCapHour1 + 2;
				x2	=	dLeft + div * PowerData24[0].iCapHour2+2 + (div - 2 - 6) ;
				y	=	System.Convert.ToSingle( ((dScale*iScale)*dPower)/dRangeMaxUsage );
				y	=	dTop + dScale*iScale-1 - y;
				pDot.DashStyle	=	DashStyle.Dot;
				g.DrawLine( pDot , dLeft, y , dLeft + div*24 , y );//full width
				g.DrawLine(dPen1, x,y, x2 ,y);
			}
				
			Pen dPen2	=	new Pen(Color.Blue,1);
			float xa = 0;
			float ya = 0;
			for(int i = 0 ; i < 24 ; i++){
				// Each point sits at the middle of the inset hour cell.
				x	=	dLeft + div * i + 2 + (div - 2 - 6) / 2;
				y	=	System.Convert.ToSingle( ((dScale*iScale)*PowerData24[i].dYesterday)/dRangeMaxUsage );
				y	=	dTop + dScale*iScale-1 - y;
				if( i == 0 ){
					xa	=	x;
					ya	=	y;
				}
				// Uses the unshifted snapshot, so a value that lands exactly on the baseline still
				// counts as present. After a missing hour the segment start is reset, so a gap is
				// left instead of a line down to the bottom.
				if( PowerData24org[i].dYesterday > 0 ){
					if( i > 0 ){
						if( PowerData24org[i-1].dYesterday <= 0 ){	//続いているかのチェック
							xa	=	x;
							ya	=	y;
						}
					}
					dPen2.Width	=	1;
					g.DrawLine(dPen2, xa , ya , x , y );
					dPen2.Width	=	3;
					g.DrawArc(dPen2 , x-2, y-2, 4 , 4 , 0,360);
				}
				// Every hour, drawn or not, becomes the start of the next segment.
				xa	=	x;
				ya	=	y;
			}

			Pen dPen3	=	new Pen(Color.Orange,4);
			dPen3.DashStyle	=	DashStyle.Solid;

			if( PowerData24[0].dPeekUsage > 0 ){
				x	=	dLeft + div * PowerData24[0].iPeekHour1 + 2;
				x2	=	dLeft + div * PowerData24[0].iPeekHour2+2 + (div - 2 - 6) ;
				y	=	System.Convert.ToSingle( ((dScale*iScale)*dPeekPower)/dRangeMaxUsage );
				y	=	dTop + dScale*iScale-1 - y;
				g.DrawLine(dPen3, x,y, x2 ,y);
			}

			//X軸（時刻）
			Font MyFont2 =	new Font( FontFamily.GenericSansSerif, 8, FontStyle.Bold); 
			for( int  i = 0 ; i < 24 ; i++ ){
				x	= dLeft + div * i + 3;
				y	= dTop + dScale*iScale + 5;
				g.DrawString( i.ToString() , MyFont2 , Brushes.Black , x , y );
			}
			//Y軸（電力量）
			for( int  i = 0 ; i <= iScale ; i++ ){
				// When the baseline is 0 the bottom label is a single digit, so it is placed
				// nearer the axis.
				if( i == 0 ){			//gosa
					if( dMinUsage > 0 ){		//
						x	= dLeft - 34;
					}else{
						x	= dLeft - 14;			//重ならない為に
					}
				}else{
					x	= dLeft - 34;
				}
				y	= dTop+ dScale*(iScale-i) - 8;	//上に少し
				// Labels run from dMinUsage upward in dBase steps, e.g. 1000, 1500, 2000, 2500.
				g.DrawString((dMinUsage + i*dBase).ToString(),MyFont2,Brushes.Black, x, y );
			}
        //	表示
        string sLabel;
        if ( giEpcoType == 2 ) sLabel = "瞬間値";
        else                     sLabel = "使用量";
        // The legend runs left to right across the top margin with fixed pixel offsets; each
        // sample reuses the pen or brush of the element it stands for.
        x	= dLeft ;
        y	= dTop - 12 ;
        g.DrawString(sLabel , MyFont , Brushes.Green , x , y-6);
        x=x+40;
        g.FillRectangle(Brushes.LightGreen , x , y-3 , div-6 ,6 );
        x	=	x + div-6+40; 
        g.DrawString("供給力" , MyFont , Brushes.Magenta , x , y-6);
        x=x+40;
        x2=x + (div - 2 - 6);
        g.DrawLine(dPen1, x,y, x2 ,y);
        // Types 1, 2, 3 and 6 give the hourly line one label; types 4, 5 and any other value give
        // it another.
        switch( giEpcoType ){
            case 1:
            case 2:
            case 3:
            case 6:
                sLabel = "予測値";
                break;
            case 4:
            case 5:
            default:
                sLabel = "前日";
                break;
        }
        x	=	x2+40;
        g.DrawString(sLabel , MyFont , Brushes.Blue , x , y-6);
        x=x+32;
        x2=x+div*1.5f;
        dPen2.Width	=	1;
        g.DrawLine(dPen2, x , y , x2 , y );
        x=x+div*0.75f;
        dPen2.Width	=	3;
        g.DrawArc(dPen2 , x-2, y-2, 4 , 4 , 0,360);
        x	=	x + 48; 
        g.DrawString("予想最大電力" , MyFont , Brushes.Orange , x , y-6);
        x=x+72;
        x2=x + (div - 2 - 6) ;
        g.DrawLine(dPen3, x,y, x2 ,y);
        // Pens and fonts are created on every paint, so they are released here.
        dPen.Dispose(); dPenss.Dispose(); pDashDot.Dispose(); dPen1.Dispose(); pDot.Dispose(); dPen2.Dispose(); dPen3.Dispose();
        MyFont.Dispose(); MyFont2.Dispose();
        }


		private void SetupToolTip()
		{
			// Delays are in milliseconds: the hint appears after half a second, hides after two
			// seconds and shows even when the form is inactive.
			toolTip1.InitialDelay = 500;
			toolTip1.ReshowDelay = 500;
			toolTip1.AutoPopDelay = 2000;
			toolTip1.ShowAlways = true;

			toolTip1.SetToolTip(this, "クリックで閉じる");
		}
	}
}
