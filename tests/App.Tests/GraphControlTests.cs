/*
 * Checks what GraphControl paints by rendering a subclass to a bitmap and reading single pixels.
 * It covers where live and table values land, how old values scroll off, the grid, and the hover
 * cross-hair. Each expected position follows from the control's width divided by the value count
 * and from 1.2 px a unit. Parallel runs are turned off for the assembly because LocalSite sets the
 * process-wide default web proxy.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using App.Monitoring;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Tests
{
    public class GraphControlTests
    {
        /// <summary>
        /// Colours are compared as ARGB integers, because Color equality also compares names and a
        /// pixel's Color has none.
        /// </summary>
        static readonly int Line = Color.FromArgb(0, 255, 0).ToArgb(), Black = Color.Black.ToArgb(), White = Color.White.ToArgb();
        static readonly int Grid = Color.FromArgb(0, 128, 64).ToArgb();

        class Graph : GraphControl
        {
            /// <summary>
            /// No border, so bitmap coordinates match the drawing area. The black background keeps
            /// line and grid pixels distinct.
            /// </summary>
            public Graph() { BorderStyle = BorderStyle.None; BackColor = Color.Black; }
            public void Hover() { OnMouseEnter(EventArgs.Empty); }
            public void Point(int x, int y) { OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x, y, 0)); }
            public void Out() { OnMouseLeave(EventArgs.Empty); }
            public int At(int x, int y)
            {
                using (var bmp = new Bitmap(Width, Height))
                {
                    DrawToBitmap(bmp, new Rectangle(0, 0, Width, Height));
                    return bmp.GetPixel(x, y).ToArgb();
                }
            }
        }

        [Fact]
        public void LiveValuesScrollLeftOnTheGridAndTheOldestLeaves()
        {
            var g = new Graph { MaxXCount = 4 }; // 520 x 120: 130 px a value, 1.2 px a unit
            g.Grid.IntervalX = 20;
            Assert.Equal(Grid, g.At(40, 3));
            Assert.Equal(Black, g.At(30, 3));

            // After these three values the newest sits at x 390 and the one before it at x 260,
            // one 130 px slot apart.
            g.Update(50f);
            g.Update(0f);
            g.Update(50f); // 0 at x = 260, y = 120 - 0 - 5
            Assert.Equal(Line, g.At(260, 115));
            Assert.Equal(Line, g.At(390, 55)); // 50 at y = 120 - 60 - 5
            // A fourth value shifts every point one slot left, which moves the 0 from x 260 to x
            // 130.
            g.Update(50f);
            Assert.Equal(Line, g.At(130, 115));
            Assert.NotEqual(Line, g.At(260, 115));

            for (int i = 0; i < 10; i++) g.Update(50f);
            // Reads the private _stack by reflection, so renaming that field breaks this test.
            // After 14 values it holds only six.
            var stack = (List<float>)typeof(GraphControl).GetField("_stack", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g);
            Assert.Equal(new float[] { 50, 50, 50, 50, 50, 50 }, stack);
        }

        [Fact]
        public void TableColumnIsDrawnAndClearedAndABadCellThrows()
        {
            var table = new DataTable();
            table.Columns.Add("v", typeof(string));
            table.Rows.Add("50");
            table.Rows.Add("50");
            var g = new Graph();
            g.Update(table.Rows, "v"); // two rows: 260 px a value
            Assert.Equal(Line, g.At(100, 55));
            Assert.NotEqual(Line, g.At(300, 55));

            g.Clear();
            Assert.NotEqual(Line, g.At(100, 55));

            table.Rows.Add("n/a");
            // String cells are parsed as numbers, so a single non-numeric cell fails the whole
            // update.
            Assert.Throws<FormatException>(() => g.Update(table.Rows, "v"));
        }

        [Fact]
        public void HoverDrawsAWhiteCrossHairUntilTheMouseLeaves()
        {
            var g = new Graph();
            g.Hover();
            // The pointer is at (100, 30). The vertical line is checked at (100, 100) and the
            // horizontal one at (400, 30).
            g.Point(100, 30);
            Assert.Equal(White, g.At(100, 100));
            Assert.Equal(White, g.At(400, 30));
            g.Out();
            Assert.NotEqual(White, g.At(100, 100));
        }
    }
}
