using System;
using System.Drawing;
using System.Linq;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Nucleon.Chernobyl;

namespace Nucleon.Example
{
    /// <summary>
    /// Plays the host's part: places the components in a document, enters their values, solves it,
    /// prints what each gives and draws the canvas into canvas.png.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            var canvasObjects = new Canvas_Objects();
            var extract = new Extract_Output_Data();
            var regularize = new Regularize_Groups();
            var info = new Info();
            // Order matters: the stub host solves components in document order, so canvasObjects
            // must come before info for Info to read a filled output.
            var objects = new IGH_DocumentObject[] {new GH_Group(), new GH_Group(), canvasObjects, extract, regularize, info};
            var document = new GH_Document();
            for (var i = 0; i < objects.Length; i++)
            {
                // Lays the objects on a grid of three columns 240 apart and rows 220 apart, so
                // object 4 sits at (260, 240); the 820 by 540 bitmap holds both rows.
                objects[i].Attributes.Pivot = new PointF(20 + 240 * (i % 3), 20 + 220 * (i / 3));
                document.AddObject(objects[i], false);
            }
            extract.Params.Input[0].SetPersistentData("Canvas*");
            extract.Params.Input[1].SetPersistentData(0);
            regularize.Params.Input[0].SetPersistentData(Color.LightSkyBlue);
            regularize.Params.Input[1].SetPersistentData("Reactor");
            // The border input is an integer parameter, so the enum goes in as its number; Box is
            // 2.
            regularize.Params.Input[2].SetPersistentData((int) GH_GroupBorder.Box);
            info.Params.Input[0].AddSource(canvasObjects.Params.Output[0]);
            document.NewSolution(false);

            foreach (var component in objects.OfType<IGH_Component>())
            {
                Console.WriteLine("== " + component.Name);
                foreach (var output in component.Params.Output)
                    Console.WriteLine(output.Name + ": " +
                                      string.Join(", ", output.VolatileData.StructureProxy.SelectMany(i => i.Cast<object>())));
            }
            foreach (var group in objects.OfType<GH_Group>())
                Console.WriteLine($"Group: colour {group.Colour.Name}, nickname {group.NickName}, border {group.Border}");

            using (var bitmap = new Bitmap(820, 540))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                var canvas = new GH_Canvas {Graphics = graphics};
                // Each channel is drawn for every object before the next channel starts, so later
                // channels paint over earlier ones.
                foreach (var obj in objects) obj.Attributes.PerformLayout();
                foreach (GH_CanvasChannel channel in Enum.GetValues(typeof(GH_CanvasChannel)))
                foreach (var obj in objects)
                    obj.Attributes.RenderToCanvas(canvas, channel);
                bitmap.Save("canvas.png");
            }
            Console.WriteLine("canvas.png written");
        }
    }
}
