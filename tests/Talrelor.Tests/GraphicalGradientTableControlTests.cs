/*
 * Checks GraphicalGradientTableControl only through what it paints: each case sets the control up,
 * renders it with DrawToBitmap and counts pixels that pass a colour predicate. A count above 100
 * is read as that colour being drawn, and zero or a drop as its being gone. Most cases start from
 * PhSaltTable and change the type, rows, ranges, selection or check boxes before drawing again.
 * The pixel rectangles are fixed, so they hold only for the control's default size and layout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Talrelor.Console;
using Xunit;

namespace Talrelor.Tests
{
    public class GraphicalGradientTableControlTests
    {
        /// <summary>
        /// A to D accept a band of each channel, while X, Y and Grid need exact values, so only
        /// pixels of exactly those colours count for them.
        /// </summary>
        static readonly Func<Color, bool> A = c => c.R > 230 && c.G > 210 && c.B < 10;
        static readonly Func<Color, bool> B = c => c.R < 70 && c.G < 100 && c.B > 175;
        static readonly Func<Color, bool> C = c => c.R > 175 && c.G < 60 && c.B < 60;
        static readonly Func<Color, bool> D = c => c.R < 60 && c.G > 180 && c.B < 70;
        static readonly Func<Color, bool> X = c => c.R == 255 && c.G == 255 && c.B == 255;
        static readonly Func<Color, bool> Y = c => c.R == 0 && c.G == 0 && c.B == 0;
        static readonly Func<Color, bool> Grid = c => c.R == 100 && c.G == 100 && c.B == 100;

        // A pH/salt table of three rows, loaded as the example loads it
        static GraphicalGradientTableControl PhSaltTable()
        {
            // The type is set before the table is cleared and filled; each row's first value is a
            // time, and its next four sum to 100, as 60+20+10+10, 20+50+20+10 and 10+30+30+30.
            GraphicalGradientTableControl control = new GraphicalGradientTableControl();
            control.SetGradientTableType(GraphicalGradientTableControl.GradientTableTypes.GradientTableTypeQuaternaryPhSalt);
            control.ClearGradientTable();
            control.AddGradientTableRow(0, 60, 20, 10, 10, 0, 10, 0, 0, 0);
            control.AddGradientTableRow(10, 20, 50, 20, 10, 6, 60, 6, 40, 6);
            control.AddGradientTableRow(15, 10, 30, 30, 30, 3, 90, 6, 100, 8);
            return control;
        }

        static Bitmap Draw(Control control)
        {
            // The bitmap takes the control's size, and DrawToBitmap paints the child check boxes
            // into it as well.
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            return bitmap;
        }

        // Counts the matching pixels in the plot, left of the check boxes and above the range texts
        static int Count(Bitmap bitmap, Func<Color, bool> match)
        {
            return Count(bitmap, new Rectangle(0, 0, 400, 120), match);
        }

        static int Count(Bitmap bitmap, Rectangle area, Func<Color, bool> match)
        {
            int count = 0;
            for (int x = area.Left; x < area.Right; x++)
                for (int y = area.Top; y < area.Bottom; y++)
                    if (match(bitmap.GetPixel(x, y)))
                        count++;
            return count;
        }

        static int FirstRow(Bitmap bitmap, int x, Func<Color, bool> match)
        {
            // Walks down column x and returns the first y that matches, so a smaller result means
            // the colour starts higher; the colour must occur in that column, because the loop
            // stops only on a match and GetPixel throws once y reaches the bitmap's height.
            int y = 0;
            while (!match(bitmap.GetPixel(x, y)))
                y++;
            return y;
        }

        [Fact]
        public void LoadedRowsAreKeptInTimeOrder()
        {
            GraphicalGradientTableControl control = new GraphicalGradientTableControl();
            control.SetGradientTableType(GraphicalGradientTableControl.GradientTableTypes.GradientTableTypeBinary);
            // The row at time 10 goes in before the row at time 0, and both must still be
            // accepted; each row's two percentages sum to 100.
            Assert.True(control.AddGradientTableRow(10, 20, 80, 6));
            Assert.True(control.AddGradientTableRow(0, 90, 10, 0));

            Bitmap bitmap = Draw(control);

            Assert.True(Count(bitmap, A) > 100);
            Assert.True(Count(bitmap, B) > 100);
        }

        [Fact]
        public void AClearedTableTakesNewQuaternaryRows()
        {
            GraphicalGradientTableControl control = PhSaltTable();
            // After the clear, the six-value rows must be accepted, with percentages 40+20+30+10
            // and 10+20+30+40, and D must be drawn.
            Assert.True(control.ClearGradientTable());
            Assert.True(control.AddGradientTableRow(0, 40, 20, 30, 10, 0));
            Assert.True(control.AddGradientTableRow(5, 10, 20, 30, 40, 6));

            Assert.True(Count(Draw(control), D) > 100);
        }

        [Fact]
        public void DrawsTheCurvesStackedWithTheXAndYLines()
        {
            Bitmap bitmap = Draw(PhSaltTable());

            // At column 100 the first A pixel lies above the first B, B above C and C above D, so
            // the curves stack in that order from the top.
            Assert.True(FirstRow(bitmap, 100, A) < FirstRow(bitmap, 100, B));
            Assert.True(FirstRow(bitmap, 100, B) < FirstRow(bitmap, 100, C));
            Assert.True(FirstRow(bitmap, 100, C) < FirstRow(bitmap, 100, D));
            Assert.True(Count(bitmap, X) > 100);
            Assert.True(Count(bitmap, Y) > 100);
        }

        [Theory]
        [InlineData(0, 0, 0, 0)]
        [InlineData(10, 0, 0, 0)]
        [InlineData(5, 20, 0, 0)]
        [InlineData(5, 0, 0, 12)]
        [InlineData(5, 0, 6, 0)]
        public void AnInvalidTableDrawsNoCurve(int rows, float extraPercentA, int firstCurve, int secondCurve)
        {
            GraphicalGradientTableControl control = PhSaltTable();
            control.ClearGradientTable();
            // Each case breaks one thing: 0 rows leaves the table empty, 10 gives the second row
            // the same time as the third, 20 makes the first row's percentages 70 and 50, and 12
            // or 6 goes into the fourth argument of the second or first row; the return values are
            // ignored, so only the drawing is checked.
            if (rows > 0)
            {
                control.AddGradientTableRow(0, 50 + extraPercentA, 50, firstCurve);
                control.AddGradientTableRow(rows, 50, 50, secondCurve);
                control.AddGradientTableRow(10, 50, 50, 6);
            }

            Bitmap bitmap = Draw(control);

            Assert.Equal(0, Count(bitmap, A) + Count(bitmap, B));
        }

        [Theory]
        [InlineData(GraphicalGradientTableControl.GradientTableTypes.GradientTableTypeBinary, 130, false, false)]
        [InlineData(GraphicalGradientTableControl.GradientTableTypes.GradientTableTypeQuaternary, 130, true, false)]
        [InlineData(GraphicalGradientTableControl.GradientTableTypes.GradientTableTypeQuaternaryPhOrganic, 147, true, true)]
        public void TheTableTypeChoosesTheCurvesAndHeight(GraphicalGradientTableControl.GradientTableTypes type, int height, bool showsCAndD, bool showsXAndY)
        {
            // The same ten-value rows go into every type, so what is drawn depends on the type
            // alone; the height is 130 for binary and quaternary and 147 for the pH/organic type,
            // the one type here expected to draw X.
            GraphicalGradientTableControl control = PhSaltTable();
            control.SetGradientTableType(type);
            control.ClearGradientTable();
            control.AddGradientTableRow(0, 25, 25, 25, 25, 0, 50, 0, 50, 0);
            control.AddGradientTableRow(10, 10, 20, 30, 40, 6, 90, 6, 10, 6);

            Bitmap bitmap = Draw(control);

            Assert.Equal(height, control.Height);
            Assert.True(Count(bitmap, B) > 100);
            Assert.Equal(showsCAndD, Count(bitmap, C) > 100 && Count(bitmap, D) > 100);
            Assert.Equal(showsXAndY, Count(bitmap, X) > 100);
        }

        [Fact]
        public void TheCheckBoxesHideEachCurveAndShowTheGrid()
        {
            GraphicalGradientTableControl control = PhSaltTable();
            Func<Color, bool>[] curves = { A, B, C, D, Grid, X };
            Assert.Equal(0, Count(Draw(control), Grid));

            // Box i in Controls must be the one for curves[i]; the toggles are never undone, so
            // after the loop A to D and X are hidden, while the grid is shown.
            for (int box = 0; box < curves.Length; box++)
            {
                CheckBox checkBox = (CheckBox)control.Controls[box];
                checkBox.Checked = !checkBox.Checked;
                Assert.Equal(box == 4, Count(Draw(control), curves[box]) > 100);
            }

            // The seventh box governs Y: unchecking it must remove more than 100 of Y's pixels
            // from the plot.
            int black = Count(Draw(control), Y);
            ((CheckBox)control.Controls[6]).Checked = false;
            Assert.True(Count(Draw(control), Y) < black - 100);
        }

        [Fact]
        public void TheRangesAreWrittenUnderThePlot()
        {
            GraphicalGradientTableControl control = PhSaltTable();
            // This strip lies below the 120-pixel plot area, and pixels with a brightness under
            // 0.3 are taken as text.
            Rectangle ranges = new Rectangle(74, 127, 320, 20);
            Func<Color, bool> text = c => c.GetBrightness() < 0.3f;
            int before = Count(Draw(control), ranges, text);

            // New ranges change the digits that are written, so the count of dark pixels in the
            // strip must change; more than 20 before shows that the default ranges are written
            // too.
            control.SetXColumnRange(12.25f, 13.75f);
            control.SetYColumnRange(250, 1000);

            Assert.True(before > 20);
            Assert.NotEqual(before, Count(Draw(control), ranges, text));
        }

        [Fact]
        public void SelectedRowsAreShadedUntilTheSelectionIsCleared()
        {
            GraphicalGradientTableControl control = PhSaltTable();
            Rectangle firstStep = new Rectangle(60, 20, 100, 90);
            Rectangle lastStep = new Rectangle(320, 20, 50, 90);
            Func<Color, bool> curve = c => A(c) || B(c) || C(c) || D(c);
            Bitmap plain = Draw(control);

            // Selecting rows 3 to 3 must leave the first step's curve pixels as they were but stop
            // every curve pixel in the last step from matching, where more than 1000 matched
            // before; clearing the selection gives back exactly the unselected count.
            control.SelectGradientTableRows(3, 3);
            Bitmap selected = Draw(control);
            control.ClearGradientTableRowsSelection();
            Bitmap cleared = Draw(control);

            Assert.Equal(Count(plain, firstStep, curve), Count(selected, firstStep, curve));
            Assert.True(Count(plain, lastStep, curve) > 1000);
            Assert.Equal(0, Count(selected, lastStep, curve));
            Assert.Equal(Count(plain, lastStep, curve), Count(cleared, lastStep, curve));
        }
    }
}
