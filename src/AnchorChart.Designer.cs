namespace ValneNor
{
    partial class AnchorChart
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
            this.m_lblPeriod = new System.Windows.Forms.Label();
            this.trendIndicator1 = new TrendIndicator();
            this.m_Display = new AnchorBarChart();
            this.SuspendLayout();
            // 
            // m_lblPeriod
            // 
            this.m_lblPeriod.AutoSize = true;
            this.m_lblPeriod.BackColor = System.Drawing.Color.Transparent;
            this.m_lblPeriod.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblPeriod.ForeColor = System.Drawing.Color.Aqua;
            this.m_lblPeriod.Location = new System.Drawing.Point(4, 0);
            this.m_lblPeriod.Name = "m_lblPeriod";
            this.m_lblPeriod.Size = new System.Drawing.Size(40, 16);
            this.m_lblPeriod.TabIndex = 6;
            this.m_lblPeriod.Text = "Period";
            // 
            // trendIndicator1
            // 
            this.trendIndicator1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.trendIndicator1.Location = new System.Drawing.Point(168, 0);
            this.trendIndicator1.Name = "trendIndicator1";
            this.trendIndicator1.Size = new System.Drawing.Size(100, 55);
            this.trendIndicator1.TabIndex = 7;
            // 
            // m_Display
            // 
            this.m_Display.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Display.Bars = null;
            this.m_Display.ChartName = null;
            this.m_Display.Location = new System.Drawing.Point(7, 19);
            this.m_Display.Name = "m_Display";
            this.m_Display.Size = new System.Drawing.Size(155, 31);
            this.m_Display.TabIndex = 0;
            // 
            // AnchorChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.Controls.Add(this.trendIndicator1);
            this.Controls.Add(this.m_lblPeriod);
            this.Controls.Add(this.m_Display);
            this.Name = "AnchorChart";
            this.Size = new System.Drawing.Size(268, 55);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private AnchorBarChart m_Display;
        private System.Windows.Forms.Label m_lblPeriod;
        private TrendIndicator trendIndicator1;
    }
}
