/*
 * Draws a labelled button strip above a component. A left press on it runs the solution with
 * Activate true, and the release runs it again with Activate false. Layout grows the bounds
 * upward, and Render briefly restores the original bounds so the body draws as usual before the
 * button is added. Double-click handling comes from Att_Reset.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Nucleon.Abstracts;

namespace Nucleon.Attribute
{
    public class Att_Butt : Att_Reset
    {
        public bool Activate { get; private set; }
        public const string Resetdescription = "Control Parameter which could be used for  reset or holding  add key..\n" +
            "   0: Edge State → Ready to add frame via Add_Frame button \n" +
            "   1: Reset → Clearing all saved key frames from memory\n" +
            "   2: Hold → Adding frame in each iteration";


        public static readonly List<string> Controles = new List<string>
        {
            "Edge State", "Reset", "Run (Add-Hold)"
        };
        private bool _activate;
        private bool _unactivate;

        private RectangleF bound_base;
        private RectangleF bound_this;
        public Rectangle ButtonBounds;

        private NucleoComp_Button Comp;

        public bool Reset;

        public string Namec => Comp.ButName;

        public Att_Butt(NucleoComp_Button owner) : base(owner)
        {
            Comp = owner;
        }


        private readonly int gap = 5;
        private readonly int buttonHeight = 22;

        /// <summary>
        /// With a body at Y 100 and height 60, the bounds become Y 73 and height 87, the button
        /// spans Y 73 to 95, and a 5 px gap remains above the body.
        /// </summary>
        protected override void Layout()
        {
            base.Layout();


            var deltaHeight = buttonHeight + gap;
            bound_base = Bounds;
            bound_this = bound_base;
            bound_this.Height = bound_base.Height + deltaHeight;
            bound_this.Y = bound_this.Y - deltaHeight;

            ButtonBounds = Rectangle.Round(bound_this);
            ButtonBounds.Height = buttonHeight;
            ButtonBounds.Y = (int) bound_base.Top - deltaHeight;
            Bounds = bound_this;
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            // The base class draws the body inside bound_base; the enlarged bounds are put back
            // afterwards so hit tests include the button.
            Bounds = bound_base;
            base.Render(canvas, graphics, channel);
            Bounds = bound_this;
            if (channel != GH_CanvasChannel.Objects) return;
            // The capsule's highlight is 0 while pressed and 3 otherwise, which shows the pressed
            // state.
            var capsule = GH_Capsule.CreateTextCapsule(ButtonBounds, ButtonBounds,
                GH_Palette.Black, Namec, 3, Activate ? 0 : 3);
            capsule.Render(graphics, Selected, Owner.Locked, false);
            capsule.Dispose();
            AttMethods.Addresetdisplay(this, channel, graphics, Reset);
        }

        internal class AttMethods
        {
            public static readonly Font FontRs = new Font(FontFamily.GenericMonospace, 4 );
            public static void Addresetdisplay(GH_ComponentAttributes att, GH_CanvasChannel channel, Graphics graphics, bool reset)
            {
                if (channel != GH_CanvasChannel.Objects) return;
                var pv = att.Pivot;
                pv.Y += 7;
            }
            
        }
        public override
            GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Non-left clicks, and clicks outside the button, keep the default behaviour.
            if (e.Button != MouseButtons.Left ||
                !ButtonBounds.Contains(new Point((int) e.CanvasX, (int) e.CanvasY)))
                return base.RespondToMouseDown(sender, e);
            _activate = true;
            Activate = true;
            Owner.ExpireSolution(true);
            sender.Refresh();
            // Capturing the mouse makes the matching release come back to this attribute even if
            // it lands elsewhere.
            return GH_ObjectResponse.Capture;
        }


        public override
            GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            _unactivate = true;
            // A release with no press on the button passes to the base class; otherwise the button
            // is cleared and the component solves once more.
            if (!Activate) return base.RespondToMouseUp(sender, e);

            Activate = false;
            Owner.ExpireSolution(true);
            sender.Refresh();
            return GH_ObjectResponse.Release;
        }
    }
}
