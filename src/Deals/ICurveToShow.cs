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
}
