/*
 * Draws a gradient table as a stacked area chart of the A to D percentages over time, with
 * optional X and Y line curves, grid lines and a shaded row selection. Callers set the table type,
 * then clear and add rows. Rows are kept sorted by time across parallel lists, and each row
 * remembers its 1-based order of addition. Each paint lays out the axes and checks the table; when
 * plotPointsOutOfSync is set, it rebuilds one point per pixel column for every column, then stacks
 * those points and closes them into polygons. Checkbox changes and row edits set that flag, but
 * adding rows does not itself request a repaint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;

namespace Talrelor.Console
{
    /// <summary>
    /// A GUI control to visually display gradient tables as a smooth color gradient.
    /// </summary>
    public partial class GraphicalGradientTableControl : UserControl
    {
        #region Data

        /// <summary>
        /// Indexes curves: columns A through D share one curve column, while X and Y each keep
        /// their own. CurveColumnCount is used as the array length, so new members must go before
        /// it.
        /// </summary>
        private enum CurveColumns
        {
            CurveColumnABCD,
            CurveColumnX,
            CurveColumnY,
            CurveColumnCount
        }

        /// <summary>
        /// Chooses which column checkboxes SetGradientTableType shows and the control height. The
        /// two pH types also show X and Y and print their value ranges under the plot.
        /// </summary>
        public enum GradientTableTypes
        {
            GradientTableTypeBinary,
            GradientTableTypeQuaternary,
            GradientTableTypeQuaternaryPhSalt,
            GradientTableTypeQuaternaryPhOrganic
        }

        /// <summary>
        /// Starts as Quaternary, which matches the constructor's checkbox visibility: A to D shown,
        /// X and Y hidden.
        /// </summary>
        private GradientTableTypes gradientTableType = GradientTableTypes.GradientTableTypeQuaternary;
        /// <summary>
        /// Only used as text in the pH range label drawn by Paint. They do not scale the X curve,
        /// which is plotted on the same 0 to 100 axis as A to D.
        /// </summary>
        private float xColumnMinimumValue;
        private float xColumnMaximumValue;
        /// <summary>
        /// Printed beside the Y checkbox with default number formatting rather than two decimals.
        /// </summary>
        private float yColumnMinimumValue;
        private float yColumnMaximumValue;

        /// <summary>
        /// Order matters: A to D must stay contiguous because stacking walks from D down to A, and
        /// polygon closing and filling loop from A through D. The values also index accentBrush (A
        /// to D) and accentPen (all six).
        /// </summary>
        private enum PercentColumns
        {
            PercentColumnA,
            PercentColumnB,
            PercentColumnC,
            PercentColumnD,
            PercentColumnX,
            PercentColumnY,
            PercentColumnCount
        }

        /// <summary>
        /// Kept in ascending time order by AddGradientTableRow. Every list in percents and curves,
        /// plus rowNumbers, is parallel to it and must be inserted into at the same index.
        /// </summary>
        private List<float> times = new List<float>();
        /// <summary>
        /// One list per PercentColumns member, each the same length as times.
        /// </summary>
        private List<float>[] percents = new List<float>[(int)PercentColumns.PercentColumnCount];
        private List<int>[] curves = new List<int>[(int)CurveColumns.CurveColumnCount];
        /// <summary>
        /// Holds each row's 1-based order of addition, so selections made in the caller's row
        /// numbering still find the right segment after rows are sorted by time.
        /// </summary>
        private List<int> rowNumbers = new List<int>();
        /// <summary>
        /// Per-column pixel coordinates cached between paints. After Paint finishes with them, A to
        /// D are closed, stacked polygons in screen coordinates and X and Y are polylines; the
        /// lists are only meaningful in that finished form.
        /// </summary>
        private List<PointF>[] plotPoints = new List<PointF>[(int)PercentColumns.PercentColumnCount];
        /// <summary>
        /// When true, the next paint rebuilds plotPoints and clears this flag. Anything that
        /// changes the rows or which curves stack must set it, because stacking rewrites plotPoints
        /// in place and cannot be rerun on finished points.
        /// </summary>
        private bool plotPointsOutOfSync = true;
        /// <summary>
        /// Both -1 means no selection; otherwise the pair is an inclusive range of 1-based row
        /// numbers compared against rowNumbers.
        /// </summary>
        private int gradientTableRowsSelectionStart = -1;
        private int gradientTableRowsSelectionEnd = -1;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructs a new GraphicalGradientTableControl instance.
        /// </summary>
        public GraphicalGradientTableControl()
        {
            // Runs first so the designer's resources and Paint handler are in place before the
            // checkboxes are added.
            InitializeComponent();

            // Every column list must exist before ClearGradientTable or AddGradientTableRow touch
            // them.
            for (int dataIndex = 0; dataIndex < (int)PercentColumns.PercentColumnCount; dataIndex++)
            {
                this.percents[dataIndex] = new List<float>();
            }

            for (int dataIndex = 0; dataIndex < (int)CurveColumns.CurveColumnCount; dataIndex++)
            {
                this.curves[dataIndex] = new List<int>();
            }

            // Add all requested controls to the user control
            string assemblyName = Talrelor.DALLENOR.CompanyBrand.AssemblyPrefix + "GraphicalGradientTableControl";

            // Each button bitmap is loaded from the assembly's embedded resources, under an
            // assembly name built from the brand prefix.
            System.Drawing.Bitmap aBitmap = Crownwood.DotNetMagic.Common.ResourceHelper.LoadBitmap(assemblyName, "Talrelor.DALLENOR.Images.A.bmp");
            System.Drawing.Bitmap bBitmap = Crownwood.DotNetMagic.Common.ResourceHelper.LoadBitmap(assemblyName, "Talrelor.DALLENOR.Images.B.bmp");
            System.Drawing.Bitmap cBitmap = Crownwood.DotNetMagic.Common.ResourceHelper.LoadBitmap(assemblyName, "Talrelor.DALLENOR.Images.C.bmp");
            System.Drawing.Bitmap dBitmap = Crownwood.DotNetMagic.Common.ResourceHelper.LoadBitmap(assemblyName, "Talrelor.DALLENOR.Images.D.bmp");
            System.Drawing.Bitmap gridLinesBitmap = Crownwood.DotNetMagic.Common.ResourceHelper.LoadBitmap(assemblyName, "Talrelor.DALLENOR.Images.GridLines.bmp");
            System.Drawing.Bitmap xBitmap = Crownwood.DotNetMagic.Common.ResourceHelper.LoadBitmap(assemblyName, "Talrelor.DALLENOR.Images.X.bmp");
            System.Drawing.Bitmap yBitmap = Crownwood.DotNetMagic.Common.ResourceHelper.LoadBitmap(assemblyName, "Talrelor.DALLENOR.Images.Y.bmp");

            Point offset = new Point(3, 3);

            aCheckBox = new BitmapCheckBox(aBitmap, offset);
            bCheckBox = new BitmapCheckBox(bBitmap, offset);
            cCheckBox = new BitmapCheckBox(cBitmap, offset);
            dCheckBox = new BitmapCheckBox(dBitmap, offset);
            gridLinesCheckBox = new BitmapCheckBox(gridLinesBitmap, offset);
            xCheckBox = new BitmapCheckBox(xBitmap, offset);
            yCheckBox = new BitmapCheckBox(yBitmap, offset);

            // X and Y are shorter because they sit in the row below the plot rather than in the
            // right-hand button column.
            aCheckBox.Size = new Size(20, 20);
            bCheckBox.Size = new Size(20, 20);
            cCheckBox.Size = new Size(20, 20);
            dCheckBox.Size = new Size(20, 20);
            gridLinesCheckBox.Size = new Size(20, 20);
            xCheckBox.Size = new Size(20, 14);
            yCheckBox.Size = new Size(20, 14);

            // A to D and the grid button form a column at x = 408. Paint ends the plot 16 pixels
            // left of aCheckBox, so moving that button changes the plot width. X and Y sit at y =
            // 127, below the 130-pixel height used by non-pH types, which is why the pH types grow
            // the control to 147.
            aCheckBox.Location = new Point(408, 4);
            bCheckBox.Location = new Point(408, 28);
            cCheckBox.Location = new Point(408, 52);
            dCheckBox.Location = new Point(408, 76);
            gridLinesCheckBox.Location = new Point(408, 104);
            xCheckBox.Location = new Point(50, 127);
            yCheckBox.Location = new Point(240, 127);

            aCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            bCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            cCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            dCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            gridLinesCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            xCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            yCheckBox.Appearance = System.Windows.Forms.Appearance.Button;

            // Curves start shown and grid lines hidden; C, D, X and Y are still drawn only while
            // their button is also visible.
            aCheckBox.Checked = true;
            bCheckBox.Checked = true;
            cCheckBox.Checked = true;
            dCheckBox.Checked = true;
            gridLinesCheckBox.Checked = false;
            xCheckBox.Checked = true;
            yCheckBox.Checked = true;

            aCheckBox.FlatStyle = FlatStyle.System;
            bCheckBox.FlatStyle = FlatStyle.System;
            cCheckBox.FlatStyle = FlatStyle.System;
            dCheckBox.FlatStyle = FlatStyle.System;
            gridLinesCheckBox.FlatStyle = FlatStyle.System;
            xCheckBox.FlatStyle = FlatStyle.System;
            yCheckBox.FlatStyle = FlatStyle.System;

            // Each toggle repaints; all but the grid lines toggle also force the plot points to be
            // rebuilt.
            aCheckBox.CheckedChanged += new System.EventHandler(aCheckBox_CheckChanged);
            bCheckBox.CheckedChanged += new System.EventHandler(bCheckBox_CheckChanged);
            cCheckBox.CheckedChanged += new System.EventHandler(cCheckBox_CheckChanged);
            dCheckBox.CheckedChanged += new System.EventHandler(dCheckBox_CheckChanged);
            gridLinesCheckBox.CheckedChanged += new System.EventHandler(gridLinesCheckBox_CheckChanged);
            xCheckBox.CheckedChanged += new System.EventHandler(xCheckBox_CheckChanged);
            yCheckBox.CheckedChanged += new System.EventHandler(yCheckBox_CheckChanged);

            Controls.Add(aCheckBox);
            Controls.Add(bCheckBox);
            Controls.Add(cCheckBox);
            Controls.Add(dCheckBox);
            Controls.Add(gridLinesCheckBox);
            Controls.Add(xCheckBox);
            Controls.Add(yCheckBox);

            // Hidden until SetGradientTableType picks a pH type.
            xCheckBox.Hide();
            yCheckBox.Hide();

            // One cached point list per percent column, filled on the first paint that finds a
            // valid table.
            for (int dataIndex = 0; dataIndex < (int)PercentColumns.PercentColumnCount; dataIndex++)
            {
                this.plotPoints[dataIndex] = new List<PointF>();
            }
        }

        #endregion

        #region Drawing Methods

        /// <summary>
        /// Lays out labels and axes from measured text on every paint, then draws the curves, grid,
        /// pH range labels and selection shading in that order, so later items sit on top of the
        /// curve fills.
        /// </summary>
        private void GraphicalGradientTableControl_Paint(object sender, PaintEventArgs e)
        {
            // The checkboxes are asked to repaint whenever the control does.
            aCheckBox.Invalidate();
            bCheckBox.Invalidate();
            cCheckBox.Invalidate();
            dCheckBox.Invalidate();
            gridLinesCheckBox.Invalidate();
            xCheckBox.Invalidate();
            yCheckBox.Invalidate();

            // The run-time string labels the right end of the time axis. The vertical axis is
            // named by the YAxisUnitsLabel resource and runs from 0 at the bottom to 100 at the
            // top.
            string xAxisLabelString = Resources.GetString("XAxisUnitsLabel");
            string yAxisLabelString = GetGradientTableRunTimeString();
            string zAxisLabelString = Resources.GetString("YAxisUnitsLabel");

            Font axisFont = new Font("Microsoft Sans Serif", 8.25f);            
            // Size.Ceiling rounds measured text up to whole pixels so the integer layout below
            // never clips a label.
            Size stringSize = System.Drawing.Size.Ceiling(e.Graphics.MeasureString("0", axisFont));
            Rectangle xAxisMinRect = new Rectangle();
            xAxisMinRect.Width = stringSize.Width;
            xAxisMinRect.Height = stringSize.Height;
            stringSize = System.Drawing.Size.Ceiling(e.Graphics.MeasureString(xAxisLabelString, axisFont));
            Rectangle xAxisLabelRect = new Rectangle();
            xAxisLabelRect.Width = stringSize.Width;
            xAxisLabelRect.Height = stringSize.Height;
            stringSize = System.Drawing.Size.Ceiling(e.Graphics.MeasureString(yAxisLabelString, axisFont));
            Rectangle yAxisLabelRect = new Rectangle();
            yAxisLabelRect.Width = stringSize.Width;
            yAxisLabelRect.Height = stringSize.Height;
            stringSize = System.Drawing.Size.Ceiling(e.Graphics.MeasureString(zAxisLabelString, axisFont));
            Rectangle zAxisLabelRect = new Rectangle();
            zAxisLabelRect.Width = stringSize.Width;
            zAxisLabelRect.Height = stringSize.Height;
            stringSize = System.Drawing.Size.Ceiling(e.Graphics.MeasureString("100", axisFont));
            Rectangle zAxisMaxRect = new Rectangle();
            zAxisMaxRect.Width = stringSize.Width;
            zAxisMaxRect.Height = stringSize.Height;

            // The bottom text row takes the tallest of "0", the time label and the run time, and
            // is placed so it ends at y = 123; with 13-pixel text it starts at y = 110.
            int axisTextMaxHeight = xAxisMinRect.Height;
            if (xAxisLabelRect.Height > axisTextMaxHeight)
                axisTextMaxHeight = xAxisLabelRect.Height;
            if (yAxisLabelRect.Height > axisTextMaxHeight)
                axisTextMaxHeight = yAxisLabelRect.Height;
            xAxisMinRect.Y = 5 + (118 - axisTextMaxHeight);
            xAxisLabelRect.Y = 5 + (118 - axisTextMaxHeight);
            yAxisLabelRect.Y = 5 + (118 - axisTextMaxHeight);

            // The left text column is as wide as the widest of "0", the vertical axis label and
            // "100", and each of these is right-aligned to x = 5 plus that width.
            int axisTextMaxWidth = xAxisMinRect.Width;
            if (zAxisLabelRect.Width > axisTextMaxWidth)
                axisTextMaxWidth = zAxisLabelRect.Width;
            if (zAxisMaxRect.Width > axisTextMaxWidth)
                axisTextMaxWidth = zAxisMaxRect.Width;
            xAxisMinRect.X = 5 + (axisTextMaxWidth - xAxisMinRect.Width);
            zAxisLabelRect.X = 5 + (axisTextMaxWidth - zAxisLabelRect.Width);
            zAxisMaxRect.X = 5 + (axisTextMaxWidth - zAxisMaxRect.Width);
            
            // Worked example: a 22-pixel label column and 13-pixel text give X = 33, Y = 8, Width
            // = 408 - 16 - 33 = 359 and Height = 118 - 13 - 6 - 8 = 91, leaving room for the
            // labels and the button column.
            Rectangle plotRect = new Rectangle();
            plotRect.X = 5 + axisTextMaxWidth + 6;
            plotRect.Y = 5 + 3;
            plotRect.Width = aCheckBox.Location.X - 16 - plotRect.X;
            plotRect.Height = 118 - axisTextMaxHeight - 6 - plotRect.Y;
            
            // The run time is right-aligned under the plot's right end and the time label is
            // centred under the plot. "100" lines up with the plot top, and the vertical label is
            // centred in the gap between "100" and "0".
            yAxisLabelRect.X = plotRect.X + plotRect.Width - yAxisLabelRect.Width;
            xAxisLabelRect.X = plotRect.X + (plotRect.Width / 2) - (xAxisLabelRect.Width / 2);
            zAxisMaxRect.Y = plotRect.Y;
            zAxisLabelRect.Y = zAxisMaxRect.Y + zAxisMaxRect.Height + ((xAxisMinRect.Y - (zAxisMaxRect.Y + zAxisMaxRect.Height)) / 2) - (xAxisLabelRect.Height / 2);

            e.Graphics.DrawString("0", axisFont, System.Drawing.SystemBrushes.WindowText, xAxisMinRect.X, xAxisMinRect.Y);
            e.Graphics.DrawString(xAxisLabelString, axisFont, System.Drawing.SystemBrushes.WindowText, xAxisLabelRect.X, xAxisLabelRect.Y);
            e.Graphics.DrawString(yAxisLabelString, axisFont, System.Drawing.SystemBrushes.WindowText, yAxisLabelRect.X, yAxisLabelRect.Y);
            e.Graphics.DrawString(zAxisLabelString, axisFont, System.Drawing.SystemBrushes.WindowText, zAxisLabelRect.X, zAxisLabelRect.Y);
            e.Graphics.DrawString("100", axisFont, System.Drawing.SystemBrushes.WindowText, zAxisMaxRect.X, zAxisMaxRect.Y);

            // Draws the vertical axis along the plot's left edge and the time axis along its
            // bottom.
            e.Graphics.DrawLine(System.Drawing.SystemPens.WindowText, plotRect.X, plotRect.Y, plotRect.X, plotRect.Y + plotRect.Height);
            e.Graphics.DrawLine(System.Drawing.SystemPens.WindowText, plotRect.X, plotRect.Y + plotRect.Height, plotRect.X + plotRect.Width, plotRect.Y + plotRect.Height);
            // Nine interior ticks at tenths of the width hang 2 pixels below the time axis; their
            // positions are kept for the vertical grid lines.
            float[] timeMarkerPositions = new float[9];
            for (int axisLabelCount = 1; axisLabelCount <= 9; axisLabelCount++)
            {
                float timeMarkerPosition = plotRect.X + (plotRect.Width / 10.0f * axisLabelCount);
                timeMarkerPositions[axisLabelCount - 1] = timeMarkerPosition;
                e.Graphics.DrawLine(System.Drawing.SystemPens.WindowText, timeMarkerPosition, plotRect.Y + plotRect.Height, timeMarkerPosition, plotRect.Y + plotRect.Height + 2);
            }
            // Closing tick at the right end, which the loop stops short of.
            e.Graphics.DrawLine(System.Drawing.SystemPens.WindowText, plotRect.X + plotRect.Width, plotRect.Y + plotRect.Height, plotRect.X + plotRect.Width, plotRect.Y + plotRect.Height + 2);

            // Percent ticks at tenths of the height, counted from the top, kept for the horizontal
            // grid lines.
            float[] percentMarkerPositions = new float[9];
            for (int axisLabelCount = 1; axisLabelCount <= 9; axisLabelCount++)
            {
                float percentMarkerPosition = plotRect.Y + (plotRect.Height / 10.0f * axisLabelCount);
                percentMarkerPositions[axisLabelCount - 1] = percentMarkerPosition;
                e.Graphics.DrawLine(System.Drawing.SystemPens.WindowText, plotRect.X - 2, percentMarkerPosition, plotRect.X, percentMarkerPosition);
            }
            // Tick at the top edge, the 100 mark.
            e.Graphics.DrawLine(System.Drawing.SystemPens.WindowText, plotRect.X - 2, plotRect.Y, plotRect.X, plotRect.Y);

            // Slide our target drawing rectangle over 2 pixels so that the first point of the largest curve touches the draw rectangle.
            // Since we get called every time the checkboxes are changed we always need to restore the drawing rectangle to its original location.
            plotRect.X += 2;
            // Conversion emits one point for each x from 0 through Width inclusive, so shrinking
            // by one keeps the point count at the original width. The reduced height sets the
            // bottom line that the curves stack from.
            plotRect.Width -= 1;
            plotRect.Height -= 1;

            // An invalid table shows only the centred GradientTableInvalid message and no plot
            // points are built for it. The time axis label is then a blank, because the run time
            // comes back as 0.
            if (!IsGradientTableValid())
            {
                StringFormat stringFormat = new System.Drawing.StringFormat();
                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(Resources.GetString("GradientTableInvalid"), axisFont, System.Drawing.SystemBrushes.WindowText, plotRect, stringFormat);
                return;
            }

            // A and B are shown in every table type, so only their check state counts. C, D, X and
            // Y also need their button visible, which keeps columns hidden by the table type out
            // of the stack.
            bool[] showCurve = new bool[(int)PercentColumns.PercentColumnCount];

            showCurve[(int)PercentColumns.PercentColumnA] = aCheckBox.Checked;
            showCurve[(int)PercentColumns.PercentColumnB] = bCheckBox.Checked;
            showCurve[(int)PercentColumns.PercentColumnC] = cCheckBox.Visible && cCheckBox.Checked;
            showCurve[(int)PercentColumns.PercentColumnD] = dCheckBox.Visible && dCheckBox.Checked;
            showCurve[(int)PercentColumns.PercentColumnX] = xCheckBox.Visible && xCheckBox.Checked;
            showCurve[(int)PercentColumns.PercentColumnY] = yCheckBox.Visible && yCheckBox.Checked;

            // Conversion and stacking run only after a change; otherwise the finished points from
            // an earlier paint are reused, since running the stacking again on them would stack
            // twice.
            if (plotPointsOutOfSync)
            {
                ConvertGradientTableToPlotPoints(plotRect);

                // Stack the curves on each other like a bar graph
                List<float> lastMaxCurveValue = new List<float>();
                // One running top per pixel column, all starting at the bottom line. Every column
                // has the same point count, so A's count serves for all.
                for (int plotCount = 0; plotCount < plotPoints[(int)PercentColumns.PercentColumnA].Count; plotCount++)
                {
                    lastMaxCurveValue.Add(plotRect.Y + plotRect.Height - 0);
                }
                // Stacks from D upward: each shown curve's screen y is the running top minus its
                // own height, and that becomes the new top. With 0.9 pixels per percent, D = 20%
                // and C = 30% give D at bottom - 18 and C at bottom - 45. Hidden curves are
                // skipped so the rest close the gap. When A to D all show and sum to 100, A's top
                // reaches the plot top.
                for (int dataIndex = (int)PercentColumns.PercentColumnD; dataIndex >= (int)PercentColumns.PercentColumnA; dataIndex--)
                {
                    if (showCurve[dataIndex])
                    {
                        for (int plotCount = 0; plotCount < plotPoints[dataIndex].Count; plotCount++)
                        {
                            PointF currentPoint = plotPoints[dataIndex][plotCount];
                            currentPoint.Y = lastMaxCurveValue[plotCount] - currentPoint.Y;
                            plotPoints[dataIndex][plotCount] = currentPoint;
                            lastMaxCurveValue[plotCount] = currentPoint.Y;
                        }
                    }
                }

                // Shift each curve's last data point to be equal to the second to last so we get a geometric slice
                // Then add in two more scaffolding points to make our symmetrical draw polygon
                for (int dataIndex = (int)PercentColumns.PercentColumnA; dataIndex <= (int)PercentColumns.PercentColumnD; dataIndex++)
                {
                    // The second-to-last point takes the last point's y, then bottom-right,
                    // bottom-left and a copy of the first point are appended. Each polygon
                    // therefore reaches the bottom. Since A is filled first and D last, each later
                    // fill covers the lower part of the earlier ones, leaving each colour only its
                    // own band. This runs for hidden curves too; they are simply not filled.
                    plotPoints[dataIndex][plotPoints[dataIndex].Count - 2] = new PointF(plotPoints[dataIndex][plotPoints[dataIndex].Count - 2].X, plotPoints[dataIndex][plotPoints[dataIndex].Count - 1].Y);
                    plotPoints[dataIndex].Add(new PointF(plotPoints[dataIndex][plotPoints[dataIndex].Count - 1].X, plotRect.Y + plotRect.Height));
                    plotPoints[dataIndex].Add(new PointF(plotRect.X, plotRect.Y + plotRect.Height));
                    plotPoints[dataIndex].Add(plotPoints[dataIndex][0]);
                }

                // Flip the X and Y curves upside down and remove the geometric slicing
                for (int dataIndex = (int)PercentColumns.PercentColumnX; dataIndex <= (int)PercentColumns.PercentColumnY; dataIndex++)
                {
                    // X and Y were not stacked, so their raw heights become screen y measured up
                    // from one pixel above the bottom line.
                    for (int plotCount = 0; plotCount < plotPoints[dataIndex].Count; plotCount++)
                    {
                        PointF currentPoint = plotPoints[dataIndex][plotCount];
                        currentPoint.Y = plotRect.Y + plotRect.Height - 1 - plotPoints[dataIndex][plotCount].Y;
                        plotPoints[dataIndex][plotCount] = currentPoint;
                   }
                    // Drops the point at the far right pixel column.
                    plotPoints[dataIndex].RemoveAt(plotPoints[dataIndex].Count - 1);
                }
            }

            // One vertical gradient per A to D curve, each spanning the whole plot rectangle.
            List<LinearGradientBrush> accentBrush = new List<LinearGradientBrush>();
            accentBrush.Add(new LinearGradientBrush(plotRect, Color.FromArgb(247, 233, 3), Color.FromArgb(237, 218, 3), LinearGradientMode.Vertical));
            accentBrush.Add(new LinearGradientBrush(plotRect, Color.FromArgb(66, 96, 194), Color.FromArgb(59, 88, 181), LinearGradientMode.Vertical));
            accentBrush.Add(new LinearGradientBrush(plotRect, Color.FromArgb(197, 56, 53), Color.FromArgb(181, 49, 49), LinearGradientMode.Vertical));
            accentBrush.Add(new LinearGradientBrush(plotRect, Color.FromArgb(57, 199, 67), Color.FromArgb(53, 183, 62), LinearGradientMode.Vertical));

            List<Pen> accentPen = new List<Pen>();
            accentPen.Add(new Pen(Color.FromArgb(237, 218, 3)));
            accentPen.Add(new Pen(Color.FromArgb(59, 88, 181)));
            accentPen.Add(new Pen(Color.FromArgb(181, 49, 49)));
            accentPen.Add(new Pen(Color.FromArgb(53, 183, 62)));
            // X is drawn with the white pen at width 2 and Y with the black pen at width 1.
            accentPen.Add(new Pen(Color.FromArgb(255, 255, 255)));
            accentPen.Add(new Pen(Color.FromArgb(0, 0, 0)));
            accentPen[(int)PercentColumns.PercentColumnX].Width = 2;

            // Fills A to D in order, then draws the X and Y lines on top of the fills.
            for (int dataIndex = (int)PercentColumns.PercentColumnA; dataIndex <= (int)PercentColumns.PercentColumnY; dataIndex++)
            {
                if (showCurve[dataIndex] && plotPoints[dataIndex].Count > 0)
                {
                    if (dataIndex >= (int)PercentColumns.PercentColumnA && dataIndex <= (int)PercentColumns.PercentColumnD)
                    {
                        e.Graphics.FillPolygon(accentBrush[dataIndex], plotPoints[dataIndex].ToArray());
                    }
                    else
                    {
                        e.Graphics.DrawLines(accentPen[dataIndex], plotPoints[dataIndex].ToArray());
                    }
                }
            }

            // Dashed grid lines reuse the tick positions. The vertical lines run the plot's
            // height, and the horizontal lines start from the shifted left edge.
            if (gridLinesCheckBox.Checked)
            {
                for (int axisLabelCount = 1; axisLabelCount <= 9; axisLabelCount++)
                {
                    Pen gridPen = new Pen(Color.FromArgb(100, 100, 100));
                    gridPen.DashStyle = DashStyle.Dash;
                    e.Graphics.DrawLine(gridPen, timeMarkerPositions[axisLabelCount - 1], plotRect.Y, timeMarkerPositions[axisLabelCount - 1], plotRect.Y + plotRect.Height);
                    e.Graphics.DrawLine(gridPen, plotRect.X, percentMarkerPositions[axisLabelCount - 1], plotRect.X + plotRect.Width, percentMarkerPositions[axisLabelCount - 1]);
                }
            }

            // pH types print the X column's range with two decimals beside the X button, so 3.5
            // and 7 show as 3.50 and 7.00. The Y range is labelled Salt or Organic.
            if (gradientTableType == GradientTableTypes.GradientTableTypeQuaternaryPhSalt || gradientTableType == GradientTableTypes.GradientTableTypeQuaternaryPhOrganic)
            {
                string xAxisRangeString = Resources.GetString("Ph");
                xAxisRangeString = xAxisRangeString + ": " + xColumnMinimumValue.ToString("F2") + " " + Resources.GetString("To") + " " + xColumnMaximumValue.ToString("F2");
                e.Graphics.DrawString(xAxisRangeString, axisFont, System.Drawing.SystemBrushes.WindowText, xCheckBox.Location.X + xCheckBox.Size.Width + 4, xCheckBox.Location.Y);

                string yAxisRangeString = "";
                if (gradientTableType == GradientTableTypes.GradientTableTypeQuaternaryPhSalt)
                {
                    yAxisRangeString = Resources.GetString("Salt");
                }
                else
                {
                    yAxisRangeString = Resources.GetString("Organic");
                }
                // The Y range uses default formatting, so 5 prints as 5 rather than 5.00.
                yAxisRangeString = yAxisRangeString + ": " + yColumnMinimumValue.ToString() + " " + Resources.GetString("To") + " " + yColumnMaximumValue.ToString();
                e.Graphics.DrawString(yAxisRangeString, axisFont, System.Drawing.SystemBrushes.WindowText, yCheckBox.Location.X + yCheckBox.Size.Width + 4, yCheckBox.Location.Y);
            }

            // When every curve is hidden, the selection shading is skipped.
            bool allCurvesAreHidden = true;
            for (int dataIndex = (int)PercentColumns.PercentColumnA; dataIndex <= (int)PercentColumns.PercentColumnY; dataIndex++)
            {
                if (showCurve[dataIndex])
                {
                    allCurvesAreHidden = false;
                    break;
                }
            }

            if (allCurvesAreHidden)
                return;

            // Shading needs both ends of the selection set, which SelectGradientTableRows always
            // does together.
            if (this.gradientTableRowsSelectionStart != -1 && this.gradientTableRowsSelectionEnd != -1)
            {
                // Maps table time to pixels from the plot's left edge, using the same run time as
                // the curves.
                float pixelsPerMinute = plotRect.Width / GetGradientTableRunTime();

                Rectangle stepRect = new Rectangle();
                // Black at alpha 50 darkens the curves beneath without hiding them.
                SolidBrush stepSolidBrush = new SolidBrush(Color.FromArgb(50, 0, 0, 0));
                Pen stepRectTopPen = new Pen(Color.FromArgb(0, 0, 0));
                // Each row from index 1 stands for the segment from the previous row's time to its
                // own, so the row at index 0 never shades. Example: times 0, 5 and 10 on a
                // 200-pixel plot give 20 pixels per unit, and the row at index 2 shades pixels 100
                // to 200 when its row number is in the selection.
                for (int timeCount = 1; timeCount < times.Count; timeCount++)
                {
                    if (rowNumbers[timeCount] >= this.gradientTableRowsSelectionStart && rowNumbers[timeCount] <= this.gradientTableRowsSelectionEnd)
                    {
                        float startTime = times[timeCount - 1];
                        float endTime = times[timeCount];
                        int startPixel = (int)(startTime * pixelsPerMinute);
                        int endPixel = (int)(endTime * pixelsPerMinute);

                        stepRect.X = plotRect.X + startPixel;
                        stepRect.Y = plotRect.Y - 3;
                        stepRect.Width = endPixel - startPixel;
                        stepRect.Height = plotRect.Height + 3;

                        e.Graphics.FillRectangle(stepSolidBrush, stepRect);
                        // A solid bar 3 pixels above the shaded area marks the selected segment's
                        // extent above the plot.
                        e.Graphics.DrawLine(stepRectTopPen, stepRect.X, stepRect.Y - 3, stepRect.X + stepRect.Width - 1, stepRect.Y - 3);
                    }
                }
            }
        }

        #endregion

        #region Event Methods

        /// <summary>
        /// Which of A to D are shown changes the stacking, so the points must be rebuilt rather
        /// than just repainted.
        /// </summary>
        private void aCheckBox_CheckChanged(object sender, EventArgs e)
        {
            this.plotPointsOutOfSync = true;
            this.Invalidate();
        }

        private void bCheckBox_CheckChanged(object sender, EventArgs e)
        {
            this.plotPointsOutOfSync = true;
            this.Invalidate();
        }

        private void cCheckBox_CheckChanged(object sender, EventArgs e)
        {
            this.plotPointsOutOfSync = true;
            this.Invalidate();
        }

        private void dCheckBox_CheckChanged(object sender, EventArgs e)
        {
            this.plotPointsOutOfSync = true;
            this.Invalidate();
        }

        /// <summary>
        /// Grid lines do not affect the plot points, so a plain repaint is enough.
        /// </summary>
        private void gridLinesCheckBox_CheckChanged(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// X and Y points are rebuilt along with the stacked curves, since conversion always
        /// rebuilds every column together.
        /// </summary>
        private void xCheckBox_CheckChanged(object sender, EventArgs e)
        {
            this.plotPointsOutOfSync = true;
            this.Invalidate();
        }

        private void yCheckBox_CheckChanged(object sender, EventArgs e)
        {
            this.plotPointsOutOfSync = true;
            this.Invalidate();
        }

        #endregion

        #region Gradient Table Methods

        /// <summary>
        /// Besides storing the type, sets the control's size and which buttons show. The pH types
        /// need the taller 147-pixel size to fit the X and Y row at y = 127. Button visibility
        /// feeds showCurve on the next paint.
        /// </summary>
        public void SetGradientTableType(GradientTableTypes value)
        {
            this.gradientTableType = value;
            switch (gradientTableType)
            {
                case GradientTableTypes.GradientTableTypeBinary:
                    Size = new System.Drawing.Size(438, 130);
                    aCheckBox.Show();
                    bCheckBox.Show();
                    cCheckBox.Hide();
                    dCheckBox.Hide();
                    gridLinesCheckBox.Show();
                    xCheckBox.Hide();
                    yCheckBox.Hide();
                    break;

                case GradientTableTypes.GradientTableTypeQuaternary:
                    Size = new System.Drawing.Size(438, 130);
                    aCheckBox.Show();
                    bCheckBox.Show();
                    cCheckBox.Show();
                    dCheckBox.Show();
                    gridLinesCheckBox.Show();
                    xCheckBox.Hide();
                    yCheckBox.Hide();
                    break;

                case GradientTableTypes.GradientTableTypeQuaternaryPhSalt:
                case GradientTableTypes.GradientTableTypeQuaternaryPhOrganic:
                    Size = new System.Drawing.Size(438, 147);
                    aCheckBox.Show();
                    bCheckBox.Show();
                    cCheckBox.Show();
                    dCheckBox.Show();
                    gridLinesCheckBox.Show();
                    xCheckBox.Show();
                    yCheckBox.Show();
                    break;
            }
        }

        /// <summary>
        /// Values are stored as given; Paint only prints them, and only for the pH types.
        /// </summary>
        public void SetXColumnRange(float minimumValue, float maximumValue)
        {
            this.xColumnMinimumValue = minimumValue;
            this.xColumnMaximumValue = maximumValue;
        }

        public void SetYColumnRange(float minimumValue, float maximumValue)
        {
            this.yColumnMinimumValue = minimumValue;
            this.yColumnMaximumValue = maximumValue;
        }

        /// <summary>
        /// Empties every parallel list and marks the points for rebuild. The row selection is kept
        /// and no repaint is requested. Returns false only if clearing throws.
        /// </summary>
        public bool ClearGradientTable()
        {
            try
            {
                this.plotPointsOutOfSync = true;
                this.times.Clear();
                for (int dataIndex = 0; dataIndex < (int)PercentColumns.PercentColumnCount; dataIndex++)
                {
                    this.percents[dataIndex].Clear();
                }
                for (int dataIndex = 0; dataIndex < (int)CurveColumns.CurveColumnCount; dataIndex++)
                {
                    this.curves[dataIndex].Clear();
                }
                this.rowNumbers.Clear();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Binary rows have zero C and D. X and Y get 0% with curve 0 at time 0 and curve 6 at
        /// later times. This matches validation when the first row sits at time 0, since validation
        /// wants curve 0 on the first sorted row and 1 to 11 after it.
        /// </summary>
        public bool AddGradientTableRow(float time, float percentA, float percentB, int curve)
        {
            return AddGradientTableRow(time, percentA, percentB, 0, 0, curve, 0, (time > 0 ? 6 : 0), 0, (time > 0 ? 6 : 0));
        }

        /// <summary>
        /// Quaternary rows take the same X and Y defaults as the binary overload.
        /// </summary>
        public bool AddGradientTableRow(float time, float percentA, float percentB, float percentC, float percentD, int curve)
        {
            return AddGradientTableRow(time, percentA, percentB, percentC, percentD, curve, 0, (time > 0 ? 6 : 0), 0, (time > 0 ? 6 : 0));
        }

        /// <summary>
        /// Inserts the row into all eleven parallel lists at one index. Returns false only when a
        /// list operation throws. No repaint is requested here.
        /// </summary>
        public bool AddGradientTableRow(float time, float percentA, float percentB, float percentC, float percentD, int curve, float percentX, int curveX, float percentY, int curveY)
        {
            try
            {
                this.plotPointsOutOfSync = true;
                // Finds the first row with a later time, so equal times land after existing ones.
                // With times 0, 5 and 10, a row at 3 goes to index 1 and a row at 12 is appended.
                int insertIndex = 0;
                for (; insertIndex < times.Count; insertIndex++)
                {
                    if (time < times[insertIndex])
                        break;
                }
                if (insertIndex < times.Count)
                {
                    this.times.Insert(insertIndex, time);
                    this.percents[(int)PercentColumns.PercentColumnA].Insert(insertIndex, percentA);
                    this.percents[(int)PercentColumns.PercentColumnB].Insert(insertIndex, percentB);
                    this.percents[(int)PercentColumns.PercentColumnC].Insert(insertIndex, percentC);
                    this.percents[(int)PercentColumns.PercentColumnD].Insert(insertIndex, percentD);
                    this.percents[(int)PercentColumns.PercentColumnX].Insert(insertIndex, percentX);
                    this.percents[(int)PercentColumns.PercentColumnY].Insert(insertIndex, percentY);
                    this.curves[(int)CurveColumns.CurveColumnABCD].Insert(insertIndex, curve);
                    this.curves[(int)CurveColumns.CurveColumnX].Insert(insertIndex, curveX);
                    this.curves[(int)CurveColumns.CurveColumnY].Insert(insertIndex, curveY);
                    // times.Count already includes the new row, so this records the row's 1-based
                    // order of addition, not its sorted position.
                    this.rowNumbers.Insert(insertIndex, times.Count);
                }
                else
                {
                    this.times.Add(time);
                    this.percents[(int)PercentColumns.PercentColumnA].Add(percentA);
                    this.percents[(int)PercentColumns.PercentColumnB].Add(percentB);
                    this.percents[(int)PercentColumns.PercentColumnC].Add(percentC);
                    this.percents[(int)PercentColumns.PercentColumnD].Add(percentD);
                    this.percents[(int)PercentColumns.PercentColumnX].Add(percentX);
                    this.percents[(int)PercentColumns.PercentColumnY].Add(percentY);
                    this.curves[(int)CurveColumns.CurveColumnABCD].Add(curve);
                    this.curves[(int)CurveColumns.CurveColumnX].Add(curveX);
                    this.curves[(int)CurveColumns.CurveColumnY].Add(curveY);
                    // Same 1-based order of addition as in the insert branch.
                    this.rowNumbers.Add(times.Count);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validation for callers that do not need the failing row.
        /// </summary>
        private bool IsGradientTableValid()
        {
            int dummyRow;
            return IsGradientTableValid(out dummyRow);
        }

        /// <summary>
        /// Checks that there is at least one row, no repeated time and no negative time. Each
        /// percent, truncated to an int, must lie within 0 to 100, and A+B+C+D must fall strictly
        /// between 99.99 and 100.01. All three curves must be 0 on the first sorted row and 1 to 11
        /// on later ones. row is -1 when the table is empty or times repeat, the failing index
        /// otherwise, and times.Count when valid.
        /// </summary>
        private bool IsGradientTableValid(out int row)
        {
            row = -1;

            if (times.Count == 0)
                return false;

            // Pairwise comparison using exact float equality.
            for (int timeCount = 0; timeCount < times.Count - 1; timeCount++)
            {
                for (int time2Count = timeCount + 1; time2Count < times.Count; time2Count++)
                {
                    if (times[timeCount] == times[time2Count])
                        return false;
                }
            }

            for (row = 0; row < times.Count; row++)
            {
                if (times[row] < 0)
                    return false;
                for (int dataIndex = (int)PercentColumns.PercentColumnA; dataIndex < (int)PercentColumns.PercentColumnCount; dataIndex++)
                {
                    // The int cast truncates toward zero, so 100.5 and -0.5 pass as 100 and 0.
                    if ((int)percents[dataIndex][row] < 0 || (int)percents[dataIndex][row] > 100)
                        return false;
                }
                // X and Y are left out of the sum; only A to D must make 100%, within 0.01.
                float totalPercentA_B_C_D = percents[(int)PercentColumns.PercentColumnA][row] + percents[(int)PercentColumns.PercentColumnB][row] + percents[(int)PercentColumns.PercentColumnC][row] + percents[(int)PercentColumns.PercentColumnD][row];
                if (totalPercentA_B_C_D <= 99.99f || totalPercentA_B_C_D >= 100.01f)
                    return false;
                // The first sorted row starts the gradient and has no incoming segment, so its
                // curves must be 0; each later row chooses the curve shape used to reach it.
                if (row == 0)
                {
                    for (int curveColumnCount = 0; curveColumnCount < (int)CurveColumns.CurveColumnCount; curveColumnCount++)
                    {
                        if (curves[curveColumnCount][0] != 0)
                            return false;
                    }
                }
                else
                {
                    for (int curveColumnCount = 0; curveColumnCount < (int)CurveColumns.CurveColumnCount; curveColumnCount++)
                    {
                        if (curves[curveColumnCount][row] < 1 || curves[curveColumnCount][row] > 11)  // CurveColumnHold = 11
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the largest time, or 0 for an invalid table. Paint and the conversion divide
        /// widths by this value.
        /// </summary>
        private float GetGradientTableRunTime()
        {
            float runTime = 0;
            if (!IsGradientTableValid())
                return 0;

            for (int timeCount = 0; timeCount < times.Count; timeCount++)
            {
                if (times[timeCount] > runTime)
                    runTime = times[timeCount];
            }
            return runTime;
        }

        /// <summary>
        /// Returns a single space when the run time is 0, so the label has something to measure and
        /// draw.
        /// </summary>
        private string GetGradientTableRunTimeString()
        {
            float runTime = GetGradientTableRunTime();
            if (runTime > 0)
            {
                return runTime.ToString("F2");
            }
            return " ";
        }

        /// <summary>
        /// Fills each column with Width + 1 points, one per pixel column. Each y is still a height
        /// in pixels above the bottom, not a screen coordinate; Paint turns the points into screen
        /// points afterwards. Clears plotPointsOutOfSync on both paths.
        /// </summary>
        private void ConvertGradientTableToPlotPoints(Rectangle plotRect)
        {
            for (int dataIndex = (int)PercentColumns.PercentColumnA; dataIndex < (int)PercentColumns.PercentColumnCount; dataIndex++)
            {
                plotPoints[dataIndex].Clear();
            }

            // Paint only calls this for valid tables; an invalid one yields flat points of zero
            // height.
            if (!IsGradientTableValid())
            {
                for (int dataIndex = (int)PercentColumns.PercentColumnA; dataIndex < (int)PercentColumns.PercentColumnCount; dataIndex++)
                {
                    for (int xCount = 0; xCount <= plotRect.Width; xCount++)
                    {
                        plotPoints[dataIndex].Add(new PointF(plotRect.X + xCount, 0));
                    }
                }
                this.plotPointsOutOfSync = false;
                return;
            }

            float runTime = GetGradientTableRunTime();
            // Example: a run time of 10 across 200 pixels gives 0.05 time units per pixel, and 91
            // pixels of height give 0.91 pixels per percent.
            float timePerPixel = runTime / plotRect.Width;
            float pixelsPerPercent = plotRect.Height / 100.0f;

            for (int dataIndex = (int)PercentColumns.PercentColumnA; dataIndex < (int)PercentColumns.PercentColumnCount; dataIndex++)
            {
                if (dataIndex >= (int)PercentColumns.PercentColumnX && dataIndex <= (int)PercentColumns.PercentColumnY)
                {
                    // We draw these curves upsidedown, so move them over 1 pixel so that the curve is not shifted off the bottom of the drawing rectangle
                    pixelsPerPercent = (plotRect.Height - 1) / 100.0f;
                }

                // postIndex and preIndex are the start and end rows of the segment covering the
                // current pixel; both begin at row 0.
                int preIndex = 0;
                int postIndex = 0;
                for (int xCount = 0; xCount <= plotRect.Width; xCount++)
                {
                    PointF plotPoint = new PointF();
                    // The first pixel, and every pixel of a single-row table, uses row 0's
                    // percentage, so a one-row table draws flat.
                    if (xCount == 0 || times.Count == 1)
                    {
                        plotPoint.X = plotRect.X + xCount;
                        plotPoint.Y = percents[dataIndex][0] * pixelsPerPercent;
                        plotPoints[dataIndex].Add(plotPoint);
                    }
                    else
                    {
                        // Moves to the next row once the pixel's time passes the segment end. If
                        // the first row is later than time 0, for example times 2 and 10, early
                        // pixels keep both indexes at 0. The curve is then row 0's 0, and the hold
                        // case returns row 0's value, so the line is flat before the first row.
                        if (times[preIndex] < xCount * timePerPixel)
                        {
                            preIndex++;
                            // Clamps when rounding pushes the last pixel's time past the final
                            // row, keeping the last segment.
                            if (preIndex == times.Count)
                                preIndex = times.Count - 1;
                            postIndex = preIndex - 1;
                        }
                        // partialTime over timeDifference is the fraction f of the segment
                        // elapsed: 0 at its start and 1 at its end.
                        float timeDifference = times[preIndex] - times[postIndex];
                        float partialTime = xCount * timePerPixel - times[postIndex];
                        // The shape comes from the segment's end row. A to D share one curve
                        // column, while X and Y each use their own.
                        int curveType = 0;
                        if (dataIndex >= (int)PercentColumns.PercentColumnA && dataIndex <= (int)PercentColumns.PercentColumnD)
                        {
                            curveType = curves[(int)CurveColumns.CurveColumnABCD][preIndex];
                        }
                        else if (dataIndex == (int)PercentColumns.PercentColumnX)
                        {
                            curveType = curves[(int)CurveColumns.CurveColumnX][preIndex];
                        }
                        else
                        {
                            curveType = curves[(int)CurveColumns.CurveColumnY][preIndex];
                        }
                        // Curve 1 jumps to the new value at once. Curves 2 to 5 compute 1-(1-f)^n
                        // and rise fast early, 6 is linear, and 7 to 10 compute f^n and rise late.
                        // Curve 11, or any other value, holds the old value until the segment
                        // ends. At f = 0.5, curve 2 gives about 0.996, curve 6 gives 0.5 and curve
                        // 10 gives about 0.004.
                        double curveValue = 0;
                        switch (curveType)
                        {
                            case 1:   // Curve 1
                                curveValue = 1;
                                break;
                            case 2:   // Curve 2
                                curveValue = 1 - System.Math.Pow(1 - ((double)partialTime / (double)timeDifference), 8);
                                break;
                            case 3:   // Curve 3
                                curveValue = 1 - System.Math.Pow(1 - ((double)partialTime / (double)timeDifference), 5);
                                break;
                            case 4:   // Curve 4
                                curveValue = 1 - System.Math.Pow(1 - ((double)partialTime / (double)timeDifference), 3);
                                break;
                            case 5:   // Curve 5
                                curveValue = 1 - System.Math.Pow(1 - ((double)partialTime / (double)timeDifference), 2);
                                break;
                            case 6:   // Curve 6
                                curveValue = ((double)partialTime / (double)timeDifference);
                                break;
                            case 7:   // Curve 7
                                curveValue = System.Math.Pow(((double)partialTime / (double)timeDifference), 2);
                                break;
                            case 8:   // Curve 8
                                curveValue = System.Math.Pow(((double)partialTime / (double)timeDifference), 3);
                                break;
                            case 9:   // Curve 9
                                curveValue = System.Math.Pow(((double)partialTime / (double)timeDifference), 5);
                                break;
                            case 10:  // Curve 10
                                curveValue = System.Math.Pow(((double)partialTime / (double)timeDifference), 8);
                                break;
                            case 11:  // Curve Hold
                            default:
                                curveValue = partialTime < timeDifference ? 0 : 1;
                                break;
                        }
                        // Blends the start and end percentages by curveValue: going from 20% to
                        // 60% at curveValue 0.5 gives 40%, which at 0.91 pixels per percent is a
                        // height of 36.4 pixels.
                        float value = percents[dataIndex][postIndex] + (percents[dataIndex][preIndex] - percents[dataIndex][postIndex]) * (float)curveValue;
                        plotPoint.X = plotRect.X + xCount;
                        plotPoint.Y = value * pixelsPerPercent;
                        plotPoints[dataIndex].Add(plotPoint);
                    }
                }
            }
            this.plotPointsOutOfSync = false;
        }

        /// <summary>
        /// Returns early when nothing is selected, so no needless repaint is triggered.
        /// </summary>
        public void ClearGradientTableRowsSelection()
        {            
            if (this.gradientTableRowsSelectionStart == -1 && this.gradientTableRowsSelectionEnd == -1)
                return;
            this.gradientTableRowsSelectionStart = -1;
            this.gradientTableRowsSelectionEnd = -1;
            this.Invalidate();
        }

        /// <summary>
        /// Clears the selection for an invalid table or a bad range: start must be 1 to times.Count
        /// and end must be at least start. An end past the last row is clamped, so with five rows
        /// Select(2, 9) selects rows 2 to 5. An unchanged range skips the repaint.
        /// </summary>
        public void SelectGradientTableRows(int start, int end)
        {
            if (!IsGradientTableValid() || start < 1 || start > times.Count || end < 1 || start > end)
            {
                ClearGradientTableRowsSelection();
            }
            else
            {
                if (end > times.Count)
                    end = times.Count;
                if (this.gradientTableRowsSelectionStart == start && this.gradientTableRowsSelectionEnd == end)
                    return;
                this.gradientTableRowsSelectionStart = start;
                this.gradientTableRowsSelectionEnd = end;
                this.Invalidate();
            }
        }
        #endregion
    }
}
