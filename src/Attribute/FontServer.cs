using System.Drawing;
using Grasshopper.Kernel;

namespace Nucleon.Attribute
{
    /// <summary>
    /// Fonts made from the host's ones.
    /// </summary>
    internal static class FontServer
    {
        /// <summary>
        /// One point smaller than the host's small console font.
        /// </summary>
        public static readonly Font smallerAdjusted = new Font(GH_FontServer.ConsoleSmallAdjusted.FontFamily,
            GH_FontServer.ConsoleSmallAdjusted.Size - 1);
    }
}
