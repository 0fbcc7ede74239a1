/*
 * Draws text under the component on the overlay channel, one line per output that holds data,
 * giving the output's name and its first item.
 */
using System;
using System.Linq;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;

namespace Nucleon.Attribute
{
    internal class Att_report : GH_ComponentAttributes
    {
        public Att_report(IGH_Component component) : base(component)
        {
        }

        protected override void Render(GH_Canvas canvas, System.Drawing.Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            if (channel != GH_CanvasChannel.Overlay) return;
            var res = string.Join("\n", Owner.Params.Output
                .Where(i =>
                {
                    // Every branch's items in order, as one list, read without changing the
                    // output's data.
                    var structureProxy = i.VolatileData.StructureProxy.SelectMany(b => b.Cast<object>()).ToList();
                    // Outputs with no items, or with a null first item, are skipped, so First()
                    // below always has an item to print.
                    return structureProxy.Count > 0
                           && structureProxy[0] != null;
                })
                .Select(i =>
                    i.Name + ": " +
                    i.VolatileData.StructureProxy.SelectMany(b => b.Cast<object>()).First().ToString()
                ));

            // The text starts at the component's left edge, 20 px below its bounds.
            graphics.DrawString(res, GH_FontServer.ConsoleSmallAdjusted, System.Drawing.Brushes.Maroon,
                new System.Drawing.PointF(Bounds.Left, Bounds.Bottom + 20));
        }
    }
}
