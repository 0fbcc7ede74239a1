using System;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using System.Drawing;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;

namespace Nucleon.Attribute
{

    /// <summary>
    /// Override des attributesn överdessinner le bloc de la fonction avec un bouton et un texte
    /// </summary>
    public class Att_Button : GH_ComponentAttributes
    {
        // l'objet du bloc de la fonction
        private GH_Component comp = null;

        // le nom du bouton affiché 
        private string namec;


        public bool Activate { get; set; }
        private Rectangle ButtonBounds { get; set; }
        private Rectangle ButtonBoundstxt { get; set; }

        /// <summary>
        /// constructeur
        /// </summary>
        /// <param name="owner"> rappel du object</param>
        /// <param name="name"> le nom du bouton</param>
        public Att_Button(GH_Component owner,string name) : base(owner)
        {
            namec = name;
            Activate = false;
            comp = owner;
        }


        /// <summary>
        /// instance du layout
        /// </summary>
        protected override void Layout()
        {
            base.Layout();

            var r = GH_Convert.ToRectangle(Bounds);
            // Grows the body 10 on each side, then shifts it down and right by 10, so it extends
            // 20 below and right of the original.
            r.Inflate(10, 10);
            r.Offset(10, 10);
            var fc = r;
            // The button strip covers the bottom 25 of the enlarged body, shrunk by 2 each side
            // and 3 top and bottom.
            fc.Y = fc.Bottom - 24;
            fc.Height = 25;
            fc.Inflate(-2, -3);
            Bounds = r;
            ButtonBounds = fc;
            var fd = fc;
            fd.Inflate(-2, -2);
            // Text area inset a further 2 on every side of the button.
            ButtonBoundstxt = fd;
        }


        /// <summary>
        /// instance du render
        /// </summary>
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {

            base.Render(canvas, graphics, channel);
            if (channel == GH_CanvasChannel.Wires)
            {
                GH_Capsule capsule;
                if (!Activate)
                {
                    // Zoom argument 3 at rest and 0 while pressed gives the pressed look.
                    capsule = GH_Capsule.CreateTextCapsule(ButtonBounds, ButtonBounds, GH_Palette.Black, namec, 2, 3);

                }                
                else
                {
                    capsule = GH_Capsule.CreateTextCapsule(ButtonBounds, ButtonBounds, GH_Palette.Black, namec, 2, 0);
                }
                capsule.Render(graphics, Selected, Owner.Locked, false);
                capsule.Dispose();
            }
        }

        /// <summary>
        /// respond to mouse down
        /// </summary>
        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {

            // Only a left click inside the button activates it; other clicks keep the normal
            // selection and drag handling.
            if ((e.Button == MouseButtons.Left) && (ButtonBounds.Contains(Point.Round(e.CanvasLocation))))
            {
                Activate = true;
                // Recomputes while Activate is true so the component sees the press.
                comp.ExpireSolution(true);
                sender.Refresh();
                return GH_ObjectResponse.Capture;
            }
            else
            {
                return base.RespondToMouseDown(sender, e);
            }

        }

        /// <summary>
        /// respond to mouse up
        /// </summary>
        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A press on the button ends at the release, wherever it lands.
                if (Activate)
                {
                    Activate = false;
                    // A second recompute lets the component run again with Activate false.
                    Owner.ExpireSolution(true);
                    sender.Refresh();
                    return GH_ObjectResponse.Release;
                }
            }
            return base.RespondToMouseUp(sender, e);
        }
    }
}
