/*
 * A check box that, after its normal Windows painting of each paint message, draws a fixed bitmap
 * over itself at a set client position.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace Talrelor.Console
{
    public class BitmapCheckBox : CheckBox
    {
        Bitmap bitmap;
        Point bitmapLocation;

        public BitmapCheckBox(Bitmap _bitmap, Point _bitmapLocation)
        {
            this.bitmap = _bitmap;
            this.bitmapLocation = _bitmapLocation;
        }

        /// <summary>
        /// The base handler runs first so the check box paints itself before the bitmap is drawn,
        /// leaving the bitmap on top.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // http://msdn.microsoft.com/en-us/library/windows/desktop/dd145213%28v=vs.85%29.aspx
            base.WndProc(ref m);

            // The WM_PAINT message (http://msdn.microsoft.com/en-us/library/windows/desktop/dd145213%28v=vs.85%29.aspx)
            if (m.Msg == (int)UInt32.Parse("F", System.Globalization.NumberStyles.HexNumber) )
            {
                Graphics g = Graphics.FromHwnd(m.HWnd);

                // The bitmap is drawn at its own width and height, not scaled to the control.
                g.DrawImage(this.bitmap, this.bitmapLocation.X, this.bitmapLocation.Y, this.bitmap.Width, this.bitmap.Height);

                g.Dispose();
            }
        }
    }
}
