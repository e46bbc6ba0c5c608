// Stand-in for the outside progress bar control Framework.Controls.XpProgressBar, which no
// package registry serves. Written from frmSql's use of it: only the members it sets are here.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Framework.Controls
{
    /// <summary>
    /// 位置をステップ単位のバーで描くプログレスバー
    /// </summary>
    public class XpProgressBar : Control
    {
        private Color _colorBackGround = Color.White;
        private Color _colorBarBorder = Color.Lime;
        private Color _colorBarCenter = Color.White;
        private Color _colorText = Color.Black;
        private int _position;
        private int _positionMin;
        private int _positionMax = 100;
        private byte _steepWidth = 3;
        private byte _steepDistance;

        public XpProgressBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public Color ColorBackGround { get { return _colorBackGround; } set { _colorBackGround = value; Invalidate(); } }
        public Color ColorBarBorder { get { return _colorBarBorder; } set { _colorBarBorder = value; Invalidate(); } }
        public Color ColorBarCenter { get { return _colorBarCenter; } set { _colorBarCenter = value; Invalidate(); } }
        public Color ColorText { get { return _colorText; } set { _colorText = value; Invalidate(); } }
        public int Position { get { return _position; } set { _position = value; Invalidate(); } }
        public int PositionMin { get { return _positionMin; } set { _positionMin = value; Invalidate(); } }
        public int PositionMax { get { return _positionMax; } set { _positionMax = value; Invalidate(); } }
        public byte SteepWidth { get { return _steepWidth; } set { _steepWidth = value; Invalidate(); } }
        public byte SteepDistance { get { return _steepDistance; } set { _steepDistance = value; Invalidate(); } }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle inner = new Rectangle(1, 1, Width - 2, Height - 2);
            g.Clear(_colorBackGround);
            using (Pen border = new Pen(Color.Gray))
            {
                g.DrawRectangle(border, 0, 0, Width - 1, Height - 1);
            }

            int range = _positionMax - _positionMin;
            if (range > 0 && inner.Width > 0 && inner.Height > 0)
            {
                int pos = System.Math.Max(_positionMin, System.Math.Min(_positionMax, _position));
                int barWidth = (int)((long)inner.Width * (pos - _positionMin) / range);
                int step = System.Math.Max(1, _steepWidth + _steepDistance);
                using (LinearGradientBrush brush = new LinearGradientBrush(inner, _colorBarBorder, _colorBarCenter, LinearGradientMode.Vertical))
                {
                    ColorBlend blend = new ColorBlend();
                    blend.Colors = new Color[] { _colorBarBorder, _colorBarCenter, _colorBarBorder };
                    blend.Positions = new float[] { 0f, 0.5f, 1f };
                    brush.InterpolationColors = blend;
                    for (int x = 0; x < barWidth; x += step)
                    {
                        int w = System.Math.Min(System.Math.Max(1, (int)_steepWidth), barWidth - x);
                        g.FillRectangle(brush, inner.X + x, inner.Y, w, inner.Height);
                    }
                }
            }

            TextRenderer.DrawText(g, Text, Font, ClientRectangle, _colorText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
