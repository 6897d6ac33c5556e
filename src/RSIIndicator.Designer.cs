namespace ValneNor
{
    partial class RSIIndicator
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblPattern = new System.Windows.Forms.Label();
            this.stochasticChart1 = new RSIChart();
            this.indicatorGrouping1 = new IndicatorGrouping();
            this.SuspendLayout();
            // 
            // lblPattern
            // 
            this.lblPattern.AutoSize = true;
            this.lblPattern.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPattern.ForeColor = System.Drawing.Color.MediumSlateBlue;
            this.lblPattern.Location = new System.Drawing.Point(57, 4);
            this.lblPattern.Name = "lblPattern";
            this.lblPattern.Size = new System.Drawing.Size(61, 13);
            this.lblPattern.TabIndex = 2;
            this.lblPattern.Text = "Divergence";
            // 
            // stochasticChart1
            // 
            this.stochasticChart1.BackColor = System.Drawing.Color.Black;
            this.stochasticChart1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.stochasticChart1.ChartName = null;
            this.stochasticChart1.Location = new System.Drawing.Point(60, 22);
            this.stochasticChart1.Name = "stochasticChart1";
            this.stochasticChart1.Size = new System.Drawing.Size(116, 30);
            this.stochasticChart1.TabIndex = 4;
            // 
            // indicatorGrouping1
            // 
            this.indicatorGrouping1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.indicatorGrouping1.Location = new System.Drawing.Point(0, 0);
            this.indicatorGrouping1.MarketDirection = Direction.Bull;
            this.indicatorGrouping1.Name = "indicatorGrouping1";
            this.indicatorGrouping1.PercentStrength = 0D;
            this.indicatorGrouping1.Size = new System.Drawing.Size(50, 55);
            this.indicatorGrouping1.TabIndex = 0;
            // 
            // RSIIndicator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.Controls.Add(this.stochasticChart1);
            this.Controls.Add(this.lblPattern);
            this.Controls.Add(this.indicatorGrouping1);
            this.Name = "RSIIndicator";
            this.Size = new System.Drawing.Size(179, 55);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private IndicatorGrouping indicatorGrouping1;
        private System.Windows.Forms.Label lblPattern;
        private RSIChart stochasticChart1;
    }
}
