namespace ValneNor
{
    /// <summary>
    /// Strongly typed access to the images in Resource1.resx.
    /// </summary>
    internal class Resource1
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("ValneNor.Resource1", typeof(Resource1).Assembly);
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap Meter___Lines
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Meter___Lines"); }
        }

        internal static System.Drawing.Bitmap Pattern___Converging_Triangle
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Pattern___Converging_Triangle"); }
        }

        internal static System.Drawing.Bitmap Pattern___Converging_Triangle_Bearish_Breakout
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Pattern___Converging_Triangle_Bearish_Breakout"); }
        }

        internal static System.Drawing.Bitmap Pattern___Converging_Triangle_Bullish_Breakout
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Pattern___Converging_Triangle_Bullish_Breakout"); }
        }

        internal static System.Drawing.Bitmap Pattern___None
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Pattern___None"); }
        }

        internal static System.Drawing.Bitmap Pattern___Squeeze
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Pattern___Squeeze"); }
        }

        internal static System.Drawing.Bitmap Pattern___Squeeze_Bearish_Breakout
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Pattern___Squeeze_Bearish_Breakout"); }
        }

        internal static System.Drawing.Bitmap Pattern___Squeeze_Bullish_Breakout
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Pattern___Squeeze_Bullish_Breakout"); }
        }

        internal static System.Drawing.Bitmap Ring___Green_1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Ring___Green_1"); }
        }

        internal static System.Drawing.Bitmap Ring___Green_2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Ring___Green_2"); }
        }

        internal static System.Drawing.Bitmap Ring___Green_3
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Ring___Green_3"); }
        }

        internal static System.Drawing.Bitmap Ring___Green_4
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Ring___Green_4"); }
        }

        internal static System.Drawing.Bitmap Ring___Grey
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Ring___Grey"); }
        }

        internal static System.Drawing.Bitmap Ring___Red_1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Ring___Red_1"); }
        }

        internal static System.Drawing.Bitmap Ring___Red_2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Ring___Red_2"); }
        }

        internal static System.Drawing.Bitmap Ring___Red_3
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Ring___Red_3"); }
        }

        internal static System.Drawing.Bitmap Ring___Red_4
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Ring___Red_4"); }
        }

        internal static System.Drawing.Bitmap Ring___Yellow_1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Ring___Yellow_1"); }
        }

        internal static System.Drawing.Bitmap Ring___Yellow_2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Ring___Yellow_2"); }
        }

        internal static System.Drawing.Bitmap Ring___Yellow_3
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Ring___Yellow_3"); }
        }

        internal static System.Drawing.Bitmap Ring___Yellow_4
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Ring___Yellow_4"); }
        }

        internal static System.Drawing.Bitmap Trend___Bear
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Trend___Bear"); }
        }

        internal static System.Drawing.Bitmap Trend___Bull
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Trend___Bull"); }
        }

        internal static System.Drawing.Bitmap Trend___Down
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Trend___Down"); }
        }

        internal static System.Drawing.Bitmap Trend___Range_Bear
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Trend___Range_Bear"); }
        }

        internal static System.Drawing.Bitmap Trend___Range_Bull
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Trend___Range_Bull"); }
        }

        internal static System.Drawing.Bitmap Trend___Up
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Trend___Up"); }
        }
    }
}
