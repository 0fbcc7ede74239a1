/*
 * Component attributes that add a double-click hint to the description and send double-clicks
 * inside the body to the component's OnDoubleClick, then redraw the canvas and recompute.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using Nucleon.Abstracts;

namespace Nucleon.Attribute
{
    public class Att_Reset : GH_ComponentAttributes
    {
        private readonly NucleComp Comp;

        public Att_Reset(NucleComp component) : base(component)
        {
            Comp = component;
            Comp.Description += "\n Double-Click in order to add the available items. ";
        }

        public override
            GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Double-clicks outside the inner body, such as on parameter grips, keep the default
            // behaviour.
            if (!m_innerBounds.Contains(e.CanvasLocation)) return base.RespondToMouseDoubleClick(sender, e);
            Comp.OnDoubleClick();
            sender.Refresh();
            Comp.ExpireSolution(true);
            return GH_ObjectResponse.Release;
        }
    }
}
