namespace ValneNor
{
    partial class TrendIndicator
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
            this.Trend = new System.Windows.Forms.Panel();
            this.lblTrend = new System.Windows.Forms.Label();
            this.DirectionArrow = new System.Windows.Forms.Panel();
            this.BlinderPanel = new System.Windows.Forms.Panel();
            this.percentSmall1 = new PercentSmall();
            this.SuspendLayout();
            // 
            // Trend
            // 
            this.Trend.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Trend.Location = new System.Drawing.Point(0, 0);
            this.Trend.Name = "Trend";
            this.Trend.Size = new System.Drawing.Size(43, 20);
            this.Trend.TabIndex = 0;
            // 
            // lblTrend
            // 
            this.lblTrend.AutoSize = true;
            this.lblTrend.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTrend.ForeColor = System.Drawing.Color.Orange;
            this.lblTrend.Location = new System.Drawing.Point(50, 4);
            this.lblTrend.Name = "lblTrend";
            this.lblTrend.Size = new System.Drawing.Size(37, 16);
            this.lblTrend.TabIndex = 5;
            this.lblTrend.Text = "Trend";
            // 
            // DirectionArrow
            // 
            this.DirectionArrow.Location = new System.Drawing.Point(62, 32);
            this.DirectionArrow.Name = "DirectionArrow";
            this.DirectionArrow.Size = new System.Drawing.Size(15, 13);
            this.DirectionArrow.TabIndex = 6;
            // 
            // BlinderPanel
            // 
            this.BlinderPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BlinderPanel.Location = new System.Drawing.Point(84, 16);
            this.BlinderPanel.Name = "BlinderPanel";
            this.BlinderPanel.Size = new System.Drawing.Size(13, 14);
            this.BlinderPanel.TabIndex = 7;
            // 
            // percentSmall1
            // 
            this.percentSmall1.BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.percentSmall1.Font = new System.Drawing.Font("Trebuchet MS", 8F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.percentSmall1.ForeColor = System.Drawing.Color.Aquamarine;
            this.percentSmall1.Location = new System.Drawing.Point(3, 26);
            this.percentSmall1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.percentSmall1.Name = "percentSmall1";
            this.percentSmall1.Percent = 0D;
            this.percentSmall1.Size = new System.Drawing.Size(35, 25);
            this.percentSmall1.TabIndex = 4;
            // 
            // TrendIndicator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.Controls.Add(this.BlinderPanel);
            this.Controls.Add(this.DirectionArrow);
            this.Controls.Add(this.lblTrend);
            this.Controls.Add(this.percentSmall1);
            this.Controls.Add(this.Trend);
            this.Name = "TrendIndicator";
            this.Size = new System.Drawing.Size(100, 55);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel Trend;
        private PercentSmall percentSmall1;
        private System.Windows.Forms.Label lblTrend;
        private System.Windows.Forms.Panel DirectionArrow;
        private System.Windows.Forms.Panel BlinderPanel;
    }
}
