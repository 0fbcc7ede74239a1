/*
 * Draws a component with a vertical list of labelled radio buttons below its body, one per tag,
 * and keeps the chosen index in Activate. Layout widens the body by a fixed amount on each side,
 * grows it downward to hold the list and places the buttons in one column. Render draws each
 * circle with its tag, filling and darkening only the chosen one. A left click on a circle stores
 * its index and expires the solution.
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

namespace Nucleon.Attribute
{
    internal class Att_radiotag : GH_ComponentAttributes
    {
        public int Activate;
        private float dist;
        private const float frame = 7;
        private List<Rectangle> Buts;
        private const float gappercent = 1.4f;
        private int n = 1;
        private int space = 10;
        private string[] tags;
        private float widen;

        public Att_radiotag(IGH_Component component, string[] tagsnames, int size, float widening)
            : base(component)
        {
            tags = tagsnames;
            // The tag count sets the button count, so tags[i] and Buts[i] line up.
            n = tagsnames.Length;
            space = size;
            dist = space * gappercent;
            widen = widening;
        }

        protected override void Layout()
        {
            base.Layout();
            var r = Bounds;
            r.Inflate(widen, 0);
            // Room for n rows plus one more at dist each, and 21 extra: 3 tags of size 10 add 4 ×
            // 14 + 21 = 77 pixels.
            r.Height += dist*(n + 1) + 21;
            // Read before Bounds is replaced, so the list starts at the bottom of the original
            // body.
            var bott = Bounds.Bottom;
            Bounds = r;
            r.Inflate(-frame, 0);
            r.Height = 20;
            r.Y = r.Y + (Bounds.Height - space - frame);

            foreach (var v in Owner.Params.Output)
            {
                var rr = v.Attributes.Bounds;
                rr.Offset(widen, 0);
                v.Attributes.Bounds = rr;
            }
            foreach (var v in Owner.Params.Input)
            {
                var rr = v.Attributes.Bounds;
                rr.Offset(-widen, 0);
                v.Attributes.Bounds = rr;
            }
            Buts = new List<Rectangle>();
            // All buttons share one column 14 pixels in from the widened left edge.
            var start = (int) (Bounds.Left + 14);
            for (var i = 0; i < n; i++)
                Buts.Add(new Rectangle(start, (int) (i*dist + bott), space, space));
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);

            var font = FontServer.smallerAdjusted;
            var pen = new Pen(Color.Black, 1);

            if (channel == GH_CanvasChannel.Wires)
            {
                for (var i = 0; i < Buts.Count; i++)
                {
                    var r = Buts[i];
                    graphics.DrawEllipse(pen, r);
                    var p = r.Location;
                    // The label starts 3 pixels right of its circle.
                    p.X += space + 3;
                    // Compared rather than indexed, so an Activate outside 0..n-1 leaves every
                    // circle empty.
                    var activ = i == Activate;
                    graphics.DrawString(tags[i], font, activ ? Brushes.Black : Brushes.DimGray, p);
                    if (!activ)
                        continue;
                    r.Inflate(-2, -2);
                    graphics.FillEllipse(Brushes.Black, r);
                }
            }

            pen.Dispose();
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            var pp = Point.Round(e.CanvasLocation);
            var f = Buts.FindIndex(i => i.Contains(pp));
            // A press outside every circle, or with another button, goes to the default handling.
            if (e.Button != MouseButtons.Left || f < 0) return base.RespondToMouseDown(sender, e);
            Activate = f;
            Owner.ExpireSolution(true);
            sender.Refresh();
            return GH_ObjectResponse.Capture;
        }

        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Every left release ends the capture begun by a press on a circle.
            return e.Button == MouseButtons.Left
                ? GH_ObjectResponse.Release
                : base.RespondToMouseUp(sender, e);
        }
    }
}
