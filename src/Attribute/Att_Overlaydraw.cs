/*
 * Draws a Grasshopper component with a row of four radio buttons under its body that pick a line
 * thickness, and paints the component's curves over the body in their own colours. Layout widens
 * the body to fit the row and moves the parameter grips to the new edges. It also rebuilds a list
 * of pen-and-polyline groups from the component's CurveToshow and ColorToshow, with the pen width
 * chosen by Activate. Render draws the buttons in the Wires pass and the curve groups afterwards.
 * A click on a button stores its index in Activate and expires the solution.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Nucleon.Deals;
using Rhino.Geometry;
using Point = System.Drawing.Point;

namespace Nucleon.Attribute
{
    internal class Att_Overlaydraw : GH_ComponentAttributes
    {
        private const float frame = 7;
        private const float gappercent = 1.4f;
        /// <summary>
        /// Pen widths indexed by Activate; the four entries match the four buttons Layout builds,
        /// so button 3 gives width 5.
        /// </summary>
        private static readonly float[] ThicknessBank = { 1, 2, 3, 5 };
        private readonly float dist;
        public int Activate;
        private List<Rectangle> Buts;
        private Rectangle ButtonBounds;
        /// <summary>
        /// Scales by 10 about the world origin, then mirrors across the world ZX plane to negate Y,
        /// since canvas Y grows downward; a point (1, 2) becomes (10, -20) before Pivot is added.
        /// </summary>
        private readonly Transform toCanvas = Transform.Mirror(Plane.WorldZX) * Transform.Scale(Plane.WorldXY, 10, 10, 10);
        private readonly int n = 4;
        private readonly Pen pen = new Pen(Color.Black, 1);
        private readonly List<pocket> pockets = new List<pocket>();
        private readonly int space = 10;
        private PointF[][][] v = new PointF[0][][];

        public Att_Overlaydraw(CurveToShowComp component)
            : base(component)
        {
            dist = space * gappercent;
            Comp = component;
        }
        public CurveToShowComp Comp { get; set; }
        protected override void Layout()
        {
            // The pocket pens are owned here, so each pass disposes the old ones before building
            // new ones.
            pockets.ForEach(i =>i.Style.Dispose());
            pockets.Clear();
            base.Layout();
            // Half the width change needed to fit n buttons dist apart plus a frame on both sides:
            // with n 4 and dist 14, a 50-wide body gives (56 + 14 - 50) / 2 = 10; a wider body
            // gives a negative diff and is narrowed.
            var diff = (dist * n + frame * 2 - Bounds.Width) / 2;
            var r = Bounds;
            r.Inflate(diff, 0);
            r.Height += space + frame * 2;
            Bounds = r;
            r.Inflate(-frame, 0);
            r.Height = 20;
            // Puts the row top at Bounds.Bottom minus space minus frame, so the 10-pixel buttons
            // end frame pixels above the bottom.
            r.Y = r.Y + (Bounds.Height - space - frame);
            ButtonBounds = Rectangle.Round(r);
            // Grips follow the moved edges: outputs shift right by diff, inputs left.
            foreach (var i in Owner.Params.Output)
            {
                var rr = i.Attributes.Bounds;
                rr.Offset(diff, 0);
                i.Attributes.Bounds = rr;
            }
            foreach (var i in Owner.Params.Input)
            {
                var rr = i.Attributes.Bounds;
                rr.Offset(-diff, 0);
                i.Attributes.Bounds = rr;
            }
            Buts = new List<Rectangle>();
            var start = ButtonBounds.X; 
            for (var i = 0; i < n; i++)
                Buts.Add(new Rectangle((int)(i * dist + start), ButtonBounds.Y, space, space));

            // Each inner sequence of curves becomes an array of point arrays, dropping curves that
            // gave no polyline.
            var t = Comp.CurveToshow.Select(i => i.Select(CurveToPoints).Where(j => j != null).ToArray()).ToArray();
            var thick = ThicknessBank[Activate];
            try
            {
                // Zip pairs each curve group with a colour and stops at the shorter of the two, so
                // extra groups or colours are not drawn.
                pockets.AddRange(t.Zip(Comp.ColorToshow, (s, c) => new pocket(new Pen(c, thick), s)));
            }
            catch (Exception)
            {
            }
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            if (channel == GH_CanvasChannel.Wires)
            {
                foreach (var v in Buts) graphics.DrawEllipse(pen, v);
                // Needs Layout to have run and Activate to be in 0..3.
                var r = Buts[Activate];
                r.Inflate(-2, -2);
                graphics.FillEllipse(Brushes.Black, r);
            }
            // Curves are drawn once, in the Objects pass, over the body.
            if (channel != GH_CanvasChannel.Objects || !pockets.Any()) return;
            foreach (var p in pockets)
            {
                foreach (var j in p.Points)
                    graphics.DrawLines(p.Style, j);
            }
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            var pp = Point.Round(e.CanvasLocation);
            // The hit test uses the square around each circle, so its corners count as part of the
            // button.
            var f = Buts.FindIndex(i => i.Contains(pp));
            if (e.Button != MouseButtons.Left || f < 0) return base.RespondToMouseDown(sender, e);
            Activate = f;
            // Pens are rebuilt from Activate only in Layout, so the new thickness shows once the
            // layout runs again.
            Owner.ExpireSolution(true);
            sender.Refresh();
            return GH_ObjectResponse.Capture;
        }

        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Any left release ends the capture begun by a press on a button.
            return e.Button == MouseButtons.Left
                ? GH_ObjectResponse.Release
                : base.RespondToMouseUp(sender, e);
        }

        /// <summary>
        /// Converts a curve to points offset by Pivot; curves that are not already polylines are
        /// approximated first, and a failed approximation gives null.
        /// </summary>
        private PointF[] CurveToPoints(Curve curve)
        {
            // Transforming a copy leaves the component's own curve untouched.
            var copy = curve.DuplicateCurve();
            copy.Transform(toCanvas);
            Polyline pl;
            if (!copy.TryGetPolyline(out pl))
            {
                var approximation = copy.ToPolyline(5, 10, 0.2, 1, 0.01, 1, 0.5, 10, true);
                if (approximation == null || !approximation.TryGetPolyline(out pl)) return null;
            }
            return
                pl.Select(
                    i => PointF.Add(GH_Convert.ToPointF(i), new SizeF(Pivot.X, Pivot.Y))).ToArray();
        }

        private class pocket
        {
            public readonly PointF[][] Points;
            public readonly Pen Style;

            public pocket(Pen style, PointF[][] points)
            {
                Style = style;
                Points = points;
            }
        }
    }
}
