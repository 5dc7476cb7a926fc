/*
 * Builds a quaternary pH/salt gradient table control, sets its axis ranges and three rows, then
 * shows it in a window sized to fit the control. Application.Run blocks until that window is
 * closed.
 */
using System;
using System.Windows.Forms;
using Talrelor.Console;

namespace Talrelor.Examples
{
    /// <summary>
    /// Shows a pH/salt gradient table in a window
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Windows Forms needs the main thread to be single-threaded apartment for its controls and
        /// message loop.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            GraphicalGradientTableControl control = new GraphicalGradientTableControl();
            control.SetGradientTableType(GraphicalGradientTableControl.GradientTableTypes.GradientTableTypeQuaternaryPhSalt);
            control.SetXColumnRange(2.5f, 7.5f);
            control.SetYColumnRange(0, 500);
            // Clearing first means the table holds exactly the three rows added below.
            control.ClearGradientTable();
            control.AddGradientTableRow(0, 60, 20, 10, 10, 0, 10, 0, 0, 0);
            control.AddGradientTableRow(10, 20, 50, 20, 10, 6, 60, 6, 40, 6);
            control.AddGradientTableRow(15, 10, 30, 30, 30, 3, 90, 6, 100, 8);

            Form form = new Form();
            form.Text = "Gradient table";
            // The client area is sized from the control here, after the rows are added.
            form.ClientSize = control.Size;
            form.Controls.Add(control);
            Application.Run(form);
        }
    }
}
