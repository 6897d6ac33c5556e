namespace ValneNor
{
    partial class RSIDisplay
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RSIDisplay));
            this.stochasticChart1 = new RSIChart();
            this.barChart1 = new BarChart();
            this.SuspendLayout();
            // 
            // stochasticChart1
            // 
            this.stochasticChart1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.stochasticChart1.BackColor = System.Drawing.Color.Black;
            this.stochasticChart1.ChartName = null;
            this.stochasticChart1.Location = new System.Drawing.Point(0, 220);
            this.stochasticChart1.Name = "stochasticChart1";
            this.stochasticChart1.Size = new System.Drawing.Size(661, 77);
            this.stochasticChart1.TabIndex = 1;
            // 
            // barChart1
            // 
            this.barChart1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.barChart1.BackColor = System.Drawing.Color.Black;
            this.barChart1.Bars = null;
            this.barChart1.CausesValidation = false;
            this.barChart1.ChartName = null;
            this.barChart1.Location = new System.Drawing.Point(0, 2);
            this.barChart1.Name = "barChart1";
            this.barChart1.Size = new System.Drawing.Size(661, 214);
            this.barChart1.TabIndex = 0;
            // 
            // RSIDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(661, 297);
            this.Controls.Add(this.stochasticChart1);
            this.Controls.Add(this.barChart1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RSIDisplay";
            this.Text = "RSI Display";
            this.Resize += new System.EventHandler(this.RSIDisplay_Resize);
            this.ResumeLayout(false);
        }

        private BarChart barChart1;
        private RSIChart stochasticChart1;
    }
}
