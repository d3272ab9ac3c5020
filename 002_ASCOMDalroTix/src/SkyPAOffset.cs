/*
 * A modal dialog that shows the current sky PA offset and collects a new sky PA as degrees,
 * minutes and seconds. Entering a box clears it. Leaving a box checks that it holds an integer in
 * range and, if not, shows a message and puts focus back. OK combines the three boxes into decimal
 * degrees in myPostion, which the caller reads through getResult. Cancel closes without setting
 * it, so it keeps its default of 0.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

namespace ASCOM.DalroTix
{
	public partial class SkyPAOffset : Form
	{

		public double myPostion { get; set; }

		public SkyPAOffset(double SkyPAOffset)
		{
			InitializeComponent();
            // Shown with three decimals and zero-padded to three integer digits, so an offset of
            // 5.5 displays as 005.500.
            toolStripStatusLabel1.Text = SkyPAOffset.ToString("000.000");
		}

		private void Cancel_Btn_Click(object sender, EventArgs e)
		{ 
            // The designer gives this button DialogResult.Abort, which lets the caller tell a
            // cancel apart from OK.
            Close();
		}

		private void Degrees_Leave(object sender, EventArgs e)
		{
			var tb = sender as System.Windows.Forms.TextBox;
			var result = 0;

			// Accepts whole degrees 0 to 359 only, written as an integer as the OK handler reads
			// them; on failure focus returns to the box so the user must correct it.
			if (Int32.TryParse(Degrees.Text, System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
			{
				if ((result >= 0) && (result <= 359))
				{
					return;
				}
			}
			MessageBox.Show("Degree value must a numeric value between 0 and 359");
			tb.Focus();
		}

		private void Minutes_Leave(object sender, EventArgs e)
		{
			var tb = sender as System.Windows.Forms.TextBox;
			var result = 0;

			if (Int32.TryParse(tb.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
			{
				// Only whole minutes 0 to 59 pass, since TryParse with NumberStyles.Integer
				// rejects text such as 59.99.
				if ((result >= 0) && (result < 60))
				{
					return;
				}
			}
			MessageBox.Show("Value must a numeric value between 0 and 59.99");
			tb.Focus();
		}

		private void Seconds_Leave(object sender, EventArgs e)
		{
			var tb = sender as System.Windows.Forms.TextBox;
			var result = 0;

			if (Int32.TryParse(tb.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
			{
				if ((result >= 0) && (result < 60))
				{
					return;
				}
			}
			MessageBox.Show("Value must a numeric value between 0 and 59");
			tb.Focus();
		}

		private void Degrees_Enter(object sender, EventArgs e)
		{
			// Clearing on entry means that leaving the box untouched leaves it empty, which fails
			// validation on Leave.
			Degrees.Text = "";
		}

		private void Minutes_Enter(object sender, EventArgs e)
		{
			Minutes.Text = "";
		}

		private void Seconds_Enter(object sender, EventArgs e)
		{
			Seconds.Text = "";
		}

		public double getResult()
		{
			return myPostion;
		}

		private void OK_Btn_Click(object sender, EventArgs e)
		{
			// Convert.ToInt32 throws FormatException on empty or non-numeric text, so this handler
			// depends on the Leave checks having passed.
			var D = Convert.ToInt32(Degrees.Text);
			var M = Convert.ToInt32(Minutes.Text) / 60.0;
			var S = Convert.ToInt32(Seconds.Text) / 3600.0;
			// Decimal degrees: 12°30'36" gives 12 + 30/60 + 36/3600 = 12.51.
			myPostion = D + M + S;
            Close();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// components may be null when the designer created no container-owned components, so
			// it is checked first.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
