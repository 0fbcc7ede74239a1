/*
 * Draws a component body that can carry a push button under it and a text report of output values
 * below it. The constructors taking a name turn the button on and set the body width; the one
 * taking only a flag shows the report alone and keeps the default layout. While the left mouse
 * button is held on the button, Activate is true, and the solution is expired both on press and on
 * release, so a solve follows each change of the flag.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;

namespace Nucleon.Attribute
{
    internal class Att_hub : GH_ComponentAttributes
    {
        public bool Activate;
        public Rectangle ButtonBounds;
        public string Namec;
        /// <summary>
        /// Set only by the two constructors taking a name; the button parts of Layout, Render and
        /// both mouse handlers all check it.
        /// </summary>
        private readonly bool hasbut = false;
        private readonly bool hasrep = false;
        /// <summary>
        /// Target body width, used only when the button is on.
        /// </summary>
        private readonly float w = 100;

        public Att_hub(GH_Component owner, string name, float width)
            : base(owner)
        {
            Namec = name;
            w = width;
            hasbut = true;
        }

        public Att_hub(GH_Component owner, string name, float width, bool HasReport)
            : base(owner)
        {
            Namec = name;
            w = width;
            hasbut = true;
            hasrep = HasReport;
        }

        public Att_hub(GH_Component owner, bool HasReport)
            : base(owner)
        {
            hasrep = HasReport;
        }

        protected override void Layout()
        {
            base.Layout();
            if (!hasbut) return;
            var h = Bounds.Height;
            // Half the width change: w 100 and a 60-wide body give 20 on each side.
            var diff = (w - Bounds.Width) / 2;
            var r = Bounds;
            r.Inflate(diff, 0);
            // The extra 30 pixels hold the 20-high button with space around it.
            r.Height = h + 30;
            Bounds = r;
            r.Inflate(-7, 0);
            r.Height = 20;
            // Moves the button top to Bounds.Bottom minus 27, so its 20-pixel height ends 7 pixels
            // above the bottom.
            r.Offset(0, Bounds.Height - 27);
            ButtonBounds = Rectangle.Round(r);
            foreach (var v in Owner.Params.Input)
            {
                var rr = v.Attributes.Bounds;
                rr.Offset(-diff, 0);
                v.Attributes.Bounds = rr;
            }
            foreach (var v in Owner.Params.Output)
            {
                var rr = v.Attributes.Bounds;
                rr.Offset(diff, 0);
               v.Attributes.Bounds = rr;
            }
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            if (hasbut && channel == GH_CanvasChannel.Wires)
            {
                // Highlight 3 when idle and 0 while pressed gives the pressed look.
                var capsule = GH_Capsule.CreateTextCapsule(ButtonBounds, ButtonBounds, GH_Palette.Black, Namec, 2, Activate ? 0 : 3);
                capsule.Render(graphics, Selected, Owner.Locked, false);
                capsule.Dispose();
            }
            if (hasrep && channel == GH_CanvasChannel.Objects)
            {
                // One line per output whose first item is non-null, written as the output name, a
                // colon and that item; outputs without data are left out.
                var reports = string.Join("\n", Owner.Params.Output.Where(i =>
                {
                    // Every branch's items in one list, read without changing the output's data.
                    var v = i.VolatileData.StructureProxy.SelectMany(b => b.Cast<object>()).ToList();
                    return v.Count > 0 && v[0] != null;
                }).Select(i => i.Name + ": " + i.VolatileData.StructureProxy.SelectMany(b => b.Cast<object>()).First()));
                // Drawn 20 pixels under the body, outside Bounds.
                graphics.DrawString(reports, FontServer.smallerAdjusted, Brushes.Maroon, new PointF(Bounds.X, Bounds.Bottom + 20));
            }
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // The int casts truncate the canvas coordinates toward zero rather than rounding them.
            if (!hasbut || e.Button != MouseButtons.Left || !ButtonBounds.Contains(new Point((int)e.CanvasX, (int)e.CanvasY)))
                return base.RespondToMouseDown(sender, e);

            Activate = true;
            Owner.ExpireSolution(true);
            sender.Refresh();
            return GH_ObjectResponse.Capture;
        }

        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (!hasbut || e.Button != MouseButtons.Left)
                return base.RespondToMouseUp(sender, e);


            // A press on the button ends at the release, wherever it lands.
            if (!Activate)
                return base.RespondToMouseUp(sender, e);

            // Cleared before expiring, so the solve after the release sees false.
            Activate = false;
            Owner.ExpireSolution(true);
            sender.Refresh();
            return GH_ObjectResponse.Release;
        }
    }
}
