/*
 * Combines an embedded stochastic chart, a direction and strength grouping and a pattern label
 * into one panel fed by one SlowStochDataSet, and raises ControlClicked when the chart is
 * double-clicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace ValneNor
{
    public class StochasticIndicator : UserControl
    {
        public delegate void ClickEvent();
        SlowStochDataSet m_Data;
        public event ClickEvent ControlClicked;

        public StochasticIndicator()
        {
            InitializeComponent();
            // Embedded mode gives the chart 50 slots with no margin or border.
            stochasticChart1.DisplayIsInControl = true;
            stochasticChart1.DoubleClick += new EventHandler(stochasticChart1_DoubleClick);
        }

        void stochasticChart1_DoubleClick(object sender, EventArgs e)
        {
            if (ControlClicked != null)
                ControlClicked();
        }

        public SlowStochDataSet DataSet
        {
            set
            {
                m_Data = value;
                stochasticChart1.DataSet = value;

                indicatorGrouping1.PercentStrength = m_Data.SlowK[0];

                // Direction comes from the latest %K: below 20 is Bull, 20 to 80 Even, above 80
                // Bear; a reported divergence then overrides it, so 85 with Bullish_Divergence
                // shows Bull.
                if (m_Data.SlowK[0] < 20)
                    indicatorGrouping1.MarketDirection = Direction.Bull;
                else if (m_Data.SlowK[0] >= 20 && m_Data.SlowK[0] <= 80)
                    indicatorGrouping1.MarketDirection = Direction.Even;
                else
                    indicatorGrouping1.MarketDirection = Direction.Bear;

                if (m_Data.Condition == StochasticPattern.Bullish_Divergence)
                    indicatorGrouping1.MarketDirection = Direction.Bull;
                if (m_Data.Condition == StochasticPattern.Bearish_Divergence)
                    indicatorGrouping1.MarketDirection = Direction.Bear;

                // Underscores become spaces, so Bullish_Divergence reads "Bullish Divergence".
                lblPattern.Text = m_Data.Condition.ToString().Replace("_", " ");

                // The chart's DataSet setter does not repaint, so it is invalidated here.
                stochasticChart1.Invalidate();
            }
        }

        #region Control Setup

        private IndicatorGrouping indicatorGrouping1;
        private System.Windows.Forms.Label lblPattern;
        private StochasticChart stochasticChart1;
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
            this.lblPattern = new System.Windows.Forms.Label();
            this.stochasticChart1 = new StochasticChart();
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
            this.indicatorGrouping1.BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.indicatorGrouping1.Location = new System.Drawing.Point(0, 0);
            this.indicatorGrouping1.MarketDirection = Direction.Bull;
            this.indicatorGrouping1.Name = "indicatorGrouping1";
            this.indicatorGrouping1.PercentStrength = 0D;
            this.indicatorGrouping1.Size = new System.Drawing.Size(50, 55);
            this.indicatorGrouping1.TabIndex = 0;
            // 
            // StochasticIndicator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.Controls.Add(this.stochasticChart1);
            this.Controls.Add(this.lblPattern);
            this.Controls.Add(this.indicatorGrouping1);
            this.Name = "StochasticIndicator";
            this.Size = new System.Drawing.Size(179, 55);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
