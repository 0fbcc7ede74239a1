/*
 * Draws a component with a horizontal row of n round radio buttons under its body and keeps the
 * chosen index in Activate. Layout resizes the body to fit the row and moves the grips, Render
 * draws the circles with a filled dot in the chosen one, and a left click on a circle stores its
 * index and expires the solution.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;

namespace Nucleon.Attribute
{
    internal class Att_radio : GH_ComponentAttributes
    {
        public int Activate;
        private Rectangle ButtonBounds;
        /// <summary>
        /// Gap between button left edges, 1.4 times the button size: size 10 gives 14.
        /// </summary>
        private float dist;
        private const float frame = 7;
        private List<Rectangle> Buts;
        private const float gappercent = 1.4f;
        private int n = 1;
        private int space = 10;

        public Att_radio(IGH_Component component, int count, int size)
            : base(component)
        {
            n = count;
            space = size;
            dist = space * gappercent;
        }

        protected override void Layout()
        {
            base.Layout();
            // With count 3 and size 10 the row needs 3 × 14 + 2 × 7 = 56 pixels, so a 40-wide body
            // gets 8 added on each side.
            var diff = (dist * n + frame * 2 - Bounds.Width) / 2;
            var r = Bounds;
            r.Inflate(diff, 0);
            // Adds room for one button with a frame above and below it.
            r.Height += space + frame * 2;
            Bounds = r;
            r.Inflate(-frame, 0);
            r.Height = 20;
            // Row top at Bounds.Bottom minus space minus frame; only the X and Y of ButtonBounds
            // are read afterwards.
            r.Y = r.Y + (Bounds.Height - space - frame);
            ButtonBounds = Rectangle.Round(r);
            foreach (var v in Owner.Params.Output)
            {
                var rr = v.Attributes.Bounds;
                rr.Offset(diff, 0);
                v.Attributes.Bounds = rr;
            }
            foreach (var v in Owner.Params.Input)
            {
                var rr = v.Attributes.Bounds;
                rr.Offset(-diff, 0);
                v.Attributes.Bounds = rr;
            }
            Buts = new List<Rectangle>();
            var start = ButtonBounds.X;
            for (var i = 0; i < n; i++)
                Buts.Add(new Rectangle((int) (i*dist + start), ButtonBounds.Y, space, space));
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            var pen = new Pen(Color.Black, 1);

            if (channel == GH_CanvasChannel.Wires)
            {
                foreach (var v in Buts) graphics.DrawEllipse(pen, v);
                // Activate must be in 0..n-1 and Layout must have run, or this index fails.
                var r = Buts[Activate];
                r.Inflate(-2, -2);
                graphics.FillEllipse(Brushes.Black, r);
            }
            pen.Dispose();
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            var pp = Point.Round(e.CanvasLocation);
            // Hit test on each button's square, found in left-to-right order.
            var f = Buts.FindIndex(i => i.Contains(pp));
            if (e.Button != MouseButtons.Left || f < 0) return base.RespondToMouseDown(sender, e);
            Activate = f;
            Owner.ExpireSolution(true);
            sender.Refresh();
            return GH_ObjectResponse.Capture;
        }

        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Every left release ends the capture begun by a press on a button.
            return e.Button == MouseButtons.Left
                ? GH_ObjectResponse.Release
                : base.RespondToMouseUp(sender, e);
        }
    }
}
