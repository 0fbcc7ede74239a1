using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Nucleon.Abstracts;
using Rhino.Geometry;

namespace Nucleon.Deals
{
    /// <summary>
    /// Implemented by components that supply curves to draw, one colour per curve array.
    /// </summary>
    public interface ICurveToShow
    {
        List<Curve[]> CurveToshow { get; }
        List<Color> ColorToshow { get; }
    }

    /// <summary>
    /// Base of the components that show curves: their attributes draw the curves and offer the line
    /// thickness.
    /// </summary>
    public abstract class CurveToShowComp : NucleComp, ICurveToShow
    {
        public abstract List<Curve[]> CurveToshow { get; }
        public abstract List<Color> ColorToshow { get; }

        public override void CreateAttributes() => m_attributes = new Attribute.Att_Overlaydraw(this);
    }
}
