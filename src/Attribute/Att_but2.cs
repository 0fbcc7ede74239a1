/*
 * Draws a labelled button below a component's body and reports the press through Activate. A left
 * press sets Activate and recomputes, and the release clears it and recomputes again. Layout
 * enlarges the bounds for the button, and Render draws the body with its original bounds so only
 * the added strip holds the capsule.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using System.Drawing;
using System.Windows.Forms;

namespace Nucleon.Attribute
{
    public class Att_but2 : GH_ComponentAttributes
    {
        private readonly float w = 100;

        public Att_but2(GH_Component owner, string name, float width) : base(owner)
        {
            Namec = name;
            w = width;
        }

        public bool Activate;
        public Rectangle ButtonBounds;
        public string Namec;
        private RectangleF boundback;

        private RectangleF boundfore;


        protected override void Layout()
        {
            base.Layout();
            boundback = Bounds;

            boundfore = Bounds;
            // 27 is the 5 px gap plus the 22 px button. For a body at Y 100 with height 60, the
            // button spans Y 165 to 187.
            boundfore.Height += 27f;

            ButtonBounds = Rectangle.Round(Bounds);
            ButtonBounds.Height = 22;
            ButtonBounds.Y = (int) (Bounds.Bottom + 5);

            Bounds = boundfore;
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            Bounds = boundback;
            base.Render(canvas, graphics, channel);
            Bounds = boundfore;

            if (channel != GH_CanvasChannel.Objects) return;
            var capsule = GH_Capsule.CreateTextCapsule(ButtonBounds, ButtonBounds,
                GH_Palette.Black, Namec, 3, Activate ? 0 : 3);
            capsule.Render(graphics, Selected, Owner.Locked, false);
            capsule.Dispose();
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Only a left click inside the button counts; anything else keeps the default
            // behaviour.
            if (e.Button != MouseButtons.Left ||
                !ButtonBounds.Contains(new Point((int) e.CanvasX, (int) e.CanvasY)))
                return base.RespondToMouseDown(sender, e);
            Activate = true;
            Owner.ExpireSolution(true);
            sender.Refresh();
            return GH_ObjectResponse.Capture;
        }

        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Non-left releases pass through, so another button's release cannot clear the press.
            if (e.Button != MouseButtons.Left) return base.RespondToMouseUp(sender, e);


            // A press on the button ends at the release, wherever it lands.
            if (!Activate) return base.RespondToMouseUp(sender, e);
            Activate = false;
            Owner.ExpireSolution(true);
            sender.Refresh();
            return GH_ObjectResponse.Release;
        }
    }
}
