using System;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using Grasshopper;
using Grasshopper.Kernel.Parameters;
using System.Drawing;

namespace Nucleon.Tools
{
    /// <summary>
    /// Implementation of a basic component
    /// But not writtable
    /// </summary>
    public abstract class ObsNucleonComp : GH_Component
    {

        
        /// <summary>
        /// Starting colour for getColor; only its blue channel is shifted, red and green stay as
        /// they are.
        /// </summary>
        Color BaseColor = Color.SteelBlue;

        /// <summary>
        /// a random number generator
        /// </summary>
        public Random Rand = new Random();
        /// <summary>
        /// Width of the random blue offset: rr falls between about -Range/2 and +Range/2, so with
        /// 10 the blue value moves by at most 5 either way.
        /// </summary>
        public int Range = 10;
        /// <summary>
        /// The name given here is used as both the component name and its nickname, with an empty
        /// description.
        /// </summary>
        public ObsNucleonComp(string name) : base(name, name, "", Properties.Resources.category, "Rage")
        {
        }
        
        /// <summary>
        /// Generates a color based on the base one
        /// </summary>
        public Color getColor => Color.FromArgb(BaseColor.R, BaseColor.G, BaseColor.B + rr);
        /// <summary>
        /// Generates a Color Brush
        /// </summary>
        public Brush br => new SolidBrush(getColor);
        /// <summary>
        /// returns a random color offset
        /// </summary>
        public int rr => Convert.ToInt32((Rand.NextDouble() - 0.5) * Range);
    }
}
