/*
 * Dialog that edits a percentage alert level with a spin box. The constructor loads the given
 * value, and OK stores the spin box value back and closes. The caller then reads the result
 * through AlertLevel or ciAlertLevel1.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace wattsan {
	public class ParaSettings : System.Windows.Forms.Form {
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.Windows.Forms.Button button_OK;
		private System.Windows.Forms.Label label1;

		public double	ciAlertLevel1;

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
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.button_OK = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			this.SuspendLayout();
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Location = new System.Drawing.Point(109, 8);
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(45, 19);
			this.numericUpDown1.TabIndex = 0;
			// 
			// button_OK
			// 
			this.button_OK.Location = new System.Drawing.Point(186, 5);
			this.button_OK.Name = "button_OK";
			this.button_OK.Size = new System.Drawing.Size(36, 22);
			this.button_OK.TabIndex = 1;
			this.button_OK.Text = "OK";
			this.button_OK.UseVisualStyleBackColor = true;
			this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(5, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 12);
			this.label1.TabIndex = 2;
			this.label1.Text = "警告表示レベル(%)";
			// 
			// ParaSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(232, 36);
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.button_OK);
			this.Controls.Add(this.numericUpDown1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ParaSettings";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "設定";
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public double AlertLevel {
			get {return ciAlertLevel1;}
			set {ciAlertLevel1 = value;}
		}

		public ParaSettings(double ciAlertLevel) {
			InitializeComponent();
			ciAlertLevel1 = ciAlertLevel;
			// The spin box keeps its default range of 0 to 100. Assigning a value outside that
			// range throws ArgumentOutOfRangeException.
			this.numericUpDown1.Value = Convert.ToDecimal(ciAlertLevel1);
		}

		/// <summary>
		/// OK is the only button, and the control box is hidden. Any other way of closing leaves
		/// the value passed in.
		/// </summary>
		private void button_OK_Click(object sender, System.EventArgs e) {
			ciAlertLevel1 = Convert.ToDouble(this.numericUpDown1.Value);
			this.Close();
		}
	}
}
