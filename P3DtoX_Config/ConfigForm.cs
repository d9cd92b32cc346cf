/*
 * Runs a standalone settings dialog. On load, conversion settings read from a config file beside
 * the executable fill a numeric box and a check box. OK builds a configuration from those
 * controls, saves it to the same path and closes, while Cancel closes without writing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace P3DtoX_Config {
	public class ConfigForm : Form {
		private NumericUpDown NUD_Time;
		private CheckBox CB_Both;
		private Label LB_Time;
		private Label LB_Both1;
		private Label LB_Both2;
		private Button B_Ok;
		private Button B_Cancel;
		private Container components = null;

		public ConfigForm() {
			InitializeComponent();
		}

		protected override void Dispose( bool disposing ) {
			if ( disposing ) {
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.LB_Time = new System.Windows.Forms.Label();
			this.NUD_Time = new System.Windows.Forms.NumericUpDown();
			this.CB_Both = new System.Windows.Forms.CheckBox();
			this.LB_Both1 = new System.Windows.Forms.Label();
			this.LB_Both2 = new System.Windows.Forms.Label();
			this.B_Ok = new System.Windows.Forms.Button();
			this.B_Cancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.NUD_Time)).BeginInit();
			this.SuspendLayout();
			// 
			// LB_Time
			// 
			this.LB_Time.Location = new System.Drawing.Point(8, 12);
			this.LB_Time.Name = "LB_Time";
			this.LB_Time.Size = new System.Drawing.Size(184, 12);
			this.LB_Time.TabIndex = 0;
			this.LB_Time.Text = "HuManMDLの1秒あたりの時間数(&T)";
			// 
			// NUD_Time
			// 
			this.NUD_Time.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.NUD_Time.Increment = new System.Decimal(new int[] {
																	   100,
																	   0,
																	   0,
																	   0});
			this.NUD_Time.Location = new System.Drawing.Point(192, 8);
			this.NUD_Time.Maximum = new System.Decimal(new int[] {
																	 10000,
																	 0,
																	 0,
																	 0});
			this.NUD_Time.Minimum = new System.Decimal(new int[] {
																	 10,
																	 0,
																	 0,
																	 0});
			this.NUD_Time.Name = "NUD_Time";
			this.NUD_Time.Size = new System.Drawing.Size(72, 19);
			this.NUD_Time.TabIndex = 1;
			this.NUD_Time.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.NUD_Time.Value = new System.Decimal(new int[] {
																   1000,
																   0,
																   0,
																   0});
			// 
			// CB_Both
			// 
			this.CB_Both.Location = new System.Drawing.Point(8, 40);
			this.CB_Both.Name = "CB_Both";
			this.CB_Both.Size = new System.Drawing.Size(136, 16);
			this.CB_Both.TabIndex = 2;
			this.CB_Both.Text = "必ず両面書き込む(&F)";
			// 
			// LB_Both1
			// 
			this.LB_Both1.Location = new System.Drawing.Point(24, 60);
			this.LB_Both1.Name = "LB_Both1";
			this.LB_Both1.Size = new System.Drawing.Size(240, 12);
			this.LB_Both1.TabIndex = 3;
			this.LB_Both1.Text = "チェックを付けると全ての面を両面書き込みます。";
			// 
			// LB_Both2
			// 
			this.LB_Both2.Location = new System.Drawing.Point(24, 76);
			this.LB_Both2.Name = "LB_Both2";
			this.LB_Both2.Size = new System.Drawing.Size(240, 12);
			this.LB_Both2.TabIndex = 4;
			this.LB_Both2.Text = "チェックを外すと必要な面のみ書き込みます。";
			// 
			// B_Ok
			// 
			this.B_Ok.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.B_Ok.Location = new System.Drawing.Point(80, 104);
			this.B_Ok.Name = "B_Ok";
			this.B_Ok.Size = new System.Drawing.Size(88, 24);
			this.B_Ok.TabIndex = 5;
			this.B_Ok.Text = "OK(&O)";
			this.B_Ok.Click += new System.EventHandler(this.B_Ok_Click);
			// 
			// B_Cancel
			// 
			this.B_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.B_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.B_Cancel.Location = new System.Drawing.Point(176, 104);
			this.B_Cancel.Name = "B_Cancel";
			this.B_Cancel.Size = new System.Drawing.Size(88, 24);
			this.B_Cancel.TabIndex = 6;
			this.B_Cancel.Text = "キャンセル(&C)";
			this.B_Cancel.Click += new System.EventHandler(this.B_Cancel_Click);
			// 
			// ConfigForm
			// 
			this.AcceptButton = this.B_Ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.B_Cancel;
			this.ClientSize = new System.Drawing.Size(270, 135);
			this.Controls.Add(this.B_Cancel);
			this.Controls.Add(this.B_Ok);
			this.Controls.Add(this.LB_Both2);
			this.Controls.Add(this.LB_Both1);
			this.Controls.Add(this.CB_Both);
			this.Controls.Add(this.NUD_Time);
			this.Controls.Add(this.LB_Time);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "ConfigForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "P3DtoX 設定";
			this.Load += new System.EventHandler(this.ConfigForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.NUD_Time)).EndInit();
			this.ResumeLayout(false);

		}

		[STAThread]
		public static void Main() {
			using ( ConfigForm form = new ConfigForm() )
				Application.Run( form );
		}

		/// <summary>
		/// Points to P3DtoX.config in the running executable's directory, so loading and saving
		/// share one path.
		/// </summary>
		public static string ConfigPath {
			get {
				FileInfo fi = new FileInfo( Application.ExecutablePath );
				return fi.DirectoryName + "\\P3DtoX.config";
			}
		}

		/// <summary>
		/// Builds a new object from the current control values on each access instead of editing
		/// the loaded one.
		/// </summary>
		private sellarel.P3DtoXConfig.Configuration Configuration {
			get {
				var conf = new sellarel.P3DtoXConfig.Configuration();
				conf.ConvertConfig.TimesPerSecond = (int)this.NUD_Time.Value;
				conf.ConvertConfig.MustBothFace = this.CB_Both.Checked;
				return conf;
			}
		}
		
		private void ConfigForm_Load(object sender, EventArgs e) {
			var conf = sellarel.P3DtoXConfig.Configuration.FromFileIfValid( ConfigPath );
			// NumericUpDown throws if the stored value lies outside the 10 to 10000 range set in
			// InitializeComponent.
			this.NUD_Time.Value = conf.ConvertConfig.TimesPerSecond;
			this.CB_Both.Checked = conf.ConvertConfig.MustBothFace;
		}

		private void B_Ok_Click(object sender, EventArgs e) {
			this.Configuration.Save( ConfigPath );
			this.Close();
		}

		private void B_Cancel_Click(object sender, EventArgs e) {
			this.Close();
		}
	}
}
