/*
 * A PictureBox that plots a rolling series of float samples as a green line over a green grid, and
 * shows a white crosshair with the value under the mouse. Update(float) appends one sample, drops
 * the oldest once more than MaxXCount + 2 are held, and repaints. The DataRowCollection overload
 * rebuilds the series from one column and sets MaxXCount to the row count. OnPaint draws the grid,
 * then the line, then the crosshair and label. It reads _X, _Y, _ShowValue and _IsShowInfo, which
 * the mouse handlers write.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace App.Monitoring
{
    public class GraphControl : PictureBox
    {
        /// <summary>
        /// Set on mouse enter and cleared on mouse leave; while true, OnPaint adds the crosshair
        /// and value label.
        /// </summary>
        private bool _IsShowInfo;
        private string _Unit = string.Empty;
        private GridSettings _Grid = new GridSettings();
        /// <summary>
        /// Number of equal horizontal slots the width is split into; the series keeps up to two
        /// samples more than this.
        /// </summary>
        private int _MaxXCount = 50;
        /// <summary>
        /// Value drawn at the top edge of the control; samples are scaled against it.
        /// </summary>
        private int _MaxLimitY = 100;
        /// <summary>
        /// Pixels every plotted point is lifted after clamping.
        /// </summary>
        private int _ShowOffset = 5;
        /// <summary>
        /// Samples oldest first; the last one is drawn nearest the right edge.
        /// </summary>
        private List<float> _stack = new List<float>();
        private int _X;
        private int _Y;
        private float _ShowValue;
        private System.ComponentModel.IContainer components;

        public string Unit
        {
            get { return _Unit; }
            set { _Unit = value; }
        }

        public GridSettings Grid
        {
            get { return _Grid; }
            set { _Grid = value; }
        }

        public int MaxXCount
        {
            get { return _MaxXCount; }
            set { _MaxXCount = value; }
        }

        public int MaxLimitY
        {
            get { return _MaxLimitY; }
            set { _MaxLimitY = value; }
        }

        public int ShowOffset
        {
            get { return _ShowOffset; }
            set { _ShowOffset = value; }
        }

        public GraphControl()
        {
            this.InitializeComponent();
        }

        private void DrawBackground(Graphics graph)
        {
            //绘水平线
            using (Pen drawPen = new Pen(Color.FromArgb(0, 128, 64))) //绿色
            {
                // Integer division drops a partial band, so with Height 120 and IntervalY 10 the
                // 12 lines sit at y = 0 to 110 and none at the bottom edge; an IntervalY of 0
                // throws DivideByZeroException.
                int HorzLineCount = this.Height / _Grid.IntervalY;//当前需要划分的水平线条数
                for (int i = 0; i < HorzLineCount; i++)
                {
                    graph.DrawLine(drawPen, new Point(0, _Grid.IntervalY * i), new Point(this.Width, _Grid.IntervalY * i));
                }

                //绘垂直线
                int VertLineCount = this.Width / _Grid.IntervalX;//当前需要划分的垂直线条数
                for (int i = 0; i < VertLineCount; i++)
                {
                    graph.DrawLine(drawPen, new Point(_Grid.IntervalX * i, 0), new Point(_Grid.IntervalX * i, this.Height));
                }
            }
        }

        private void DrawPoint(Graphics graph)
        {
            // DrawLines needs at least two points, so a single sample draws nothing.
            if (_stack.Count > 1)
            {
                // Example: Width 520 and MaxXCount 50 give 10.4 px per sample.
                float IntervalWidth = (float)this.Width / _MaxXCount;
                // Example: Height 120 and MaxLimitY 100 give 1.2 px per unit, so a value of 50
                // maps to y = 60 before the offset.
                float pixNumPerValue = System.Convert.ToSingle(this.Height) / System.Convert.ToSingle(_MaxLimitY);//单位数值的象素大小
                PointF[] lst = new PointF[_stack.Count];
                for (int i = 0; i < _stack.Count; i++)
                {
                    // The newest sample lands one slot left of the right edge; with 52 samples and
                    // 10.4 px slots the oldest sits at x = -20.8, off the left side.
                    float x = this.Width - IntervalWidth * (_stack.Count - i);
                    float y = this.Height - pixNumPerValue * _stack[i];
                    // Only values above MaxLimitY are clamped to the top; negative values fall
                    // below the bottom edge.
                    if (y < 0) //不允许超出panValue
                        y = 0;
                    // Applied after the clamp, so a clamped point ends at -ShowOffset, just above
                    // the visible top.
                    y -= _ShowOffset;
                    lst[i] = new PointF(x, y);
                }
                using (Pen line = new Pen(Color.FromArgb(0, 255, 0))) //绿色
                {
                    graph.DrawLines(line, lst);
                }
            }
        }

        public void Update(float value)
        {
            _stack.Add(value);
            // Removes at most one sample per call, which keeps the series at MaxXCount + 2 once it
            // is full.
            if (_stack.Count > _MaxXCount + 2)
            {
                if (_stack.Count > 1)
                {
                    _stack.RemoveAt(0);
                }
            }
            this.Refresh();
        }

        /// <summary>
        /// Every row passes through Update(float), so the control repaints once per row and once
        /// more at the end. Since MaxXCount equals the row count, no row is trimmed.
        /// </summary>
        public void Update(DataRowCollection collection, string nameColumn)
        {
            try
            {
                _stack.Clear();
                _MaxXCount = collection.Count;
                foreach (DataRow item in collection)
                {
                    Update(System.Convert.ToSingle(item[nameColumn]));
                }
                this.Refresh();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Clear()
        {
            _stack.Clear();
            this.Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                DrawBackground(e.Graphics);
                DrawPoint(e.Graphics);

                if (_IsShowInfo) //如果处于显示值状态线条
                {
                    e.Graphics.DrawLine(Pens.White, 0, _Y, this.Width, _Y);
                    e.Graphics.DrawLine(Pens.White, _X, 0, _X, this.Height);

                    string showInfo = _ShowValue.ToString(StringDecryptor.Decode("3ĬȢ"));
                    float fontAjustY = 0;
                    // In the lower half the label is raised 15 px so it stays above the cursor.
                    if (_Y > this.Height / 2)
                    {
                        fontAjustY = -15;
                    }
                    float fontAjustX = 0;
                    // In the left half the label starts 8 px right of the cursor. Otherwise it
                    // shifts left by 10 px per character of value and unit; for example 4 value
                    // characters and a 1-character unit give -50.
                    if (_X < this.Width / 2)
                    {
                        fontAjustX = 8;
                    }
                    else
                    {
                        fontAjustX = -((showInfo.Length + _Unit.Length) * 10);
                    }
                    using (Font font = new Font(StringDecryptor.Decode("安乒"), 12))
                    {
                        e.Graphics.DrawString(showInfo + StringDecryptor.Decode("!") + _Unit, font, Brushes.Red, _X + fontAjustX, _Y + fontAjustY);
                    }
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }

        /// <summary>
        /// No repaint here, so the crosshair first appears on the next mouse move.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            _IsShowInfo = true;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _IsShowInfo = false;
            this.Refresh();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The value 0 sits 5 px above the bottom and y = 0 maps to MaxLimitY. Example: Height
            // 120 gives zeroPix 115, and e.Y = 57.5 gives (115 - 57.5) / 1.15 = 50.
            float zeroPix = this.Height - 5f;
            _ShowValue = (zeroPix - e.Y) / (zeroPix / _MaxLimitY);

            _X = e.X;
            _Y = e.Y;

            this.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the default size of 520 by 120 and a 3D border; the components container is only
        /// disposed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Width = 520;
            this.Height = 120;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D; //设置边框
        }
    }

    /// <summary>
    /// Grid spacing in pixels for each axis, default 10; DrawBackground divides the control size by
    /// both values.
    /// </summary>
    public class GridSettings
    {
        private int _IntervalX = 10;
        private int _IntervalY = 10;

        public int IntervalX
        {
            get { return _IntervalX; }
            set { _IntervalX = value; }
        }

        public int IntervalY
        {
            get { return _IntervalY; }
            set { _IntervalY = value; }
        }
    }
}
