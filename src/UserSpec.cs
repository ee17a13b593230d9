/*
 * Dialog that asks for a file path or URL, starting from the current one. OK copies the text into
 * sPath and returns OK, while Cancel or Escape closes it and leaves sPath null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace wattsan {
	public class UserSpec : System.Windows.Forms.Form {
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button button_OK;
		private System.Windows.Forms.Button button_Cancel;
		private System.Windows.Forms.Label label1;

		public string sPath;

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent() {
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.button_OK = new System.Windows.Forms.Button();
			this.button_Cancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(5, 10);
			this.label1.Name = "label1";
			this.label1.Text = "ファイルまたはURL";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(5, 28);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(360, 19);
			this.textBox1.TabIndex = 0;
			// 
			// button_OK
			// 
			this.button_OK.Location = new System.Drawing.Point(229, 56);
			this.button_OK.Name = "button_OK";
			this.button_OK.Size = new System.Drawing.Size(64, 22);
			this.button_OK.TabIndex = 1;
			this.button_OK.Text = "OK";
			this.button_OK.UseVisualStyleBackColor = true;
			this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
			// 
			// button_Cancel
			// 
			this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_Cancel.Location = new System.Drawing.Point(301, 56);
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Size = new System.Drawing.Size(64, 22);
			this.button_Cancel.TabIndex = 2;
			this.button_Cancel.Text = "キャンセル";
			this.button_Cancel.UseVisualStyleBackColor = true;
			// 
			// UserSpec
			// 
			this.AcceptButton = this.button_OK;
			this.CancelButton = this.button_Cancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(372, 86);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.button_OK);
			this.Controls.Add(this.button_Cancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UserSpec";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ユーザー指定";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		public UserSpec(string sCurrentPath) {
			InitializeComponent();
			this.textBox1.Text = sCurrentPath;
		}

		private void button_OK_Click(object sender, System.EventArgs e) {
			sPath = this.textBox1.Text;
			this.DialogResult = DialogResult.OK;
		}
	}
}
