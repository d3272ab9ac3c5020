using System.Windows.Forms;
using System.ComponentModel;

namespace ASCOM.DalroTix
{
	partial class SkyPAOffset
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(SkyPAOffset));
			SkyPAMessage = new System.Windows.Forms.Label();
			CurrentSkyPA = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			statusStrip1 = new System.Windows.Forms.StatusStrip();
			toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
			toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			OK_Btn = new System.Windows.Forms.Button();
			Cancel_Btn = new System.Windows.Forms.Button();
			Degrees = new System.Windows.Forms.TextBox();
			Minutes = new System.Windows.Forms.TextBox();
			Seconds = new System.Windows.Forms.TextBox();
			ResetSkyPA = new System.Windows.Forms.Button();
			statusStrip1.SuspendLayout();
			SuspendLayout();
			// 
			// SkyPAMessage
			// 
			SkyPAMessage.Location = new System.Drawing.Point(12, 9);
			SkyPAMessage.Name = "SkyPAMessage";
			SkyPAMessage.Size = new System.Drawing.Size(362, 63);
			SkyPAMessage.TabIndex = 0;
			SkyPAMessage.Text = resources.GetString("SkyPAMessage.Text");
			// 
			// CurrentSkyPA
			// 
			CurrentSkyPA.AutoSize = true;
			CurrentSkyPA.Location = new System.Drawing.Point(55, 78);
			CurrentSkyPA.Name = "CurrentSkyPA";
			CurrentSkyPA.Size = new System.Drawing.Size(110, 13);
			CurrentSkyPA.TabIndex = 1;
			CurrentSkyPA.Text = "Enter Current Sky PA:";
			// 
			// label1
			// 
			label1.Location = new System.Drawing.Point(202, 78);
			label1.Margin = new System.Windows.Forms.Padding(0);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(8, 10);
			label1.TabIndex = 3;
			label1.Text = "°";
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(247, 78);
			label2.Margin = new System.Windows.Forms.Padding(0);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(9, 13);
			label2.TabIndex = 5;
			label2.Text = "'";
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(293, 78);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(12, 13);
			label3.TabIndex = 7;
			label3.Text = "\"";
			// 
			// statusStrip1
			// 
			statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            toolStripStatusLabel2,
            toolStripStatusLabel1});
			statusStrip1.Location = new System.Drawing.Point(0, 149);
			statusStrip1.Name = "statusStrip1";
			statusStrip1.Size = new System.Drawing.Size(394, 22);
			statusStrip1.TabIndex = 8;
			statusStrip1.Text = "statusStrip1";
			// 
			// toolStripStatusLabel2
			// 
			toolStripStatusLabel2.Name = "toolStripStatusLabel2";
			toolStripStatusLabel2.Size = new System.Drawing.Size(124, 17);
			toolStripStatusLabel2.Text = "Current Sky PA Offset:";
			// 
			// toolStripStatusLabel1
			// 
			toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			toolStripStatusLabel1.Size = new System.Drawing.Size(46, 17);
			toolStripStatusLabel1.Text = "000.000";
			// 
			// OK_Btn
			// 
			OK_Btn.DialogResult = System.Windows.Forms.DialogResult.OK;
			OK_Btn.Location = new System.Drawing.Point(307, 123);
			OK_Btn.Name = "OK_Btn";
			OK_Btn.Size = new System.Drawing.Size(75, 23);
			OK_Btn.TabIndex = 9;
			OK_Btn.Text = "OK";
			OK_Btn.UseVisualStyleBackColor = true;
			OK_Btn.Click += new System.EventHandler(OK_Btn_Click);
			// 
			// Cancel_Btn
			// 
			Cancel_Btn.DialogResult = System.Windows.Forms.DialogResult.Abort;
			Cancel_Btn.Location = new System.Drawing.Point(226, 123);
			Cancel_Btn.Name = "Cancel_Btn";
			Cancel_Btn.Size = new System.Drawing.Size(75, 23);
			Cancel_Btn.TabIndex = 10;
			Cancel_Btn.Text = "Cancel";
			Cancel_Btn.UseVisualStyleBackColor = true;
			Cancel_Btn.Click += new System.EventHandler(Cancel_Btn_Click);
			// 
			// Degrees
			// 
			Degrees.Location = new System.Drawing.Point(171, 75);
			Degrees.MaxLength = 3;
			Degrees.Name = "Degrees";
			Degrees.Size = new System.Drawing.Size(28, 20);
			Degrees.TabIndex = 11;
			Degrees.Text = "0";
			Degrees.Enter += new System.EventHandler(Degrees_Enter);
			Degrees.Leave += new System.EventHandler(Degrees_Leave);
			// 
			// Minutes
			// 
			Minutes.Location = new System.Drawing.Point(216, 75);
			Minutes.MaxLength = 3;
			Minutes.Name = "Minutes";
			Minutes.Size = new System.Drawing.Size(28, 20);
			Minutes.TabIndex = 12;
			Minutes.Text = "0";
			Minutes.Enter += new System.EventHandler(Minutes_Enter);
			Minutes.Leave += new System.EventHandler(Minutes_Leave);
			// 
			// Seconds
			// 
			Seconds.Location = new System.Drawing.Point(259, 75);
			Seconds.MaxLength = 3;
			Seconds.Name = "Seconds";
			Seconds.Size = new System.Drawing.Size(28, 20);
			Seconds.TabIndex = 13;
			Seconds.Text = "0";
			Seconds.Enter += new System.EventHandler(Seconds_Enter);
			Seconds.Leave += new System.EventHandler(Seconds_Leave);
			// 
			// ResetSkyPA
			// 
			ResetSkyPA.DialogResult = System.Windows.Forms.DialogResult.Ignore;
			ResetSkyPA.Location = new System.Drawing.Point(12, 123);
			ResetSkyPA.Name = "ResetSkyPA";
			ResetSkyPA.Size = new System.Drawing.Size(75, 23);
			ResetSkyPA.TabIndex = 14;
			ResetSkyPA.Text = "Reset";
			ResetSkyPA.UseVisualStyleBackColor = true;
			// 
			// SkyPAOffset
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			AutoScroll = true;
			AutoSize = true;
			ClientSize = new System.Drawing.Size(394, 171);
			Controls.Add(ResetSkyPA);
			Controls.Add(Seconds);
			Controls.Add(Minutes);
			Controls.Add(Degrees);
			Controls.Add(Cancel_Btn);
			Controls.Add(OK_Btn);
			Controls.Add(statusStrip1);
			Controls.Add(label3);
			Controls.Add(label2);
			Controls.Add(label1);
			Controls.Add(CurrentSkyPA);
			Controls.Add(SkyPAMessage);
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			MaximizeBox = false;
			Name = "SkyPAOffset";
			Text = "Set Sky PA";
			TopMost = true;
			statusStrip1.ResumeLayout(false);
			statusStrip1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label SkyPAMessage;
		private System.Windows.Forms.Label CurrentSkyPA;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		private System.Windows.Forms.Button OK_Btn;
		private System.Windows.Forms.Button Cancel_Btn;
		private System.Windows.Forms.TextBox Degrees;
		private System.Windows.Forms.TextBox Minutes;
		private System.Windows.Forms.TextBox Seconds;
		private System.Windows.Forms.Button ResetSkyPA;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
	}
}
