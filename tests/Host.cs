/*
 * Stands in for the Grasshopper canvas: Host places objects in a new document, sends left-button
 * events straight to their attributes, renders one channel into a bitmap and reads outputs as
 * strings. Probe is a minimal text component whose attributes each test chooses. Tests call Place
 * first, because pivots and the document are set there. Down, Up, DoubleClick, Draw and Out then
 * act on the attributes or data as they stand at that moment.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Nucleon.Abstracts;
using Grasshopper.Kernel.Special;

namespace Nucleon.Tests
{
    /// <summary>
    /// Plays the host's part: places objects in a document, clicks them and draws them.
    /// </summary>
    internal static class Host
    {
        public static GH_Document Place(params IGH_DocumentObject[] objects)
        {
            var document = new GH_Document();
            foreach (var obj in objects)
            {
                // Objects are stacked at x 100, 200 apart, using the count before adding: the
                // first at y 60, the second at 260, the third at 460.
                obj.Attributes.Pivot = new PointF(100, 60 + 200 * document.Objects.Count);
                document.AddObject(obj, false);
            }
            return document;
        }

        /// <summary>
        /// Each event gets a fresh canvas, so no canvas state carries over from one event to the
        /// next.
        /// </summary>
        public static GH_ObjectResponse Down(IGH_DocumentObject obj, PointF p) =>
            obj.Attributes.RespondToMouseDown(new GH_Canvas(), new GH_CanvasMouseEvent(MouseButtons.Left, p));

        public static GH_ObjectResponse Up(IGH_DocumentObject obj, PointF p) =>
            obj.Attributes.RespondToMouseUp(new GH_Canvas(), new GH_CanvasMouseEvent(MouseButtons.Left, p));

        public static GH_ObjectResponse DoubleClick(IGH_DocumentObject obj, PointF p) =>
            obj.Attributes.RespondToMouseDoubleClick(new GH_Canvas(), new GH_CanvasMouseEvent(MouseButtons.Left, p));

        /// <summary>
        /// Lays the object out and draws one channel of it on white.
        /// </summary>
        public static Bitmap Draw(IGH_DocumentObject obj, GH_CanvasChannel channel)
        {
            // 400 by 1000 is tall enough for the stacked pivots the tests draw.
            var bitmap = new Bitmap(400, 1000);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                // Layout runs first, so bounds match the current state, such as a newly selected
                // dot.
                obj.Attributes.PerformLayout();
                obj.Attributes.RenderToCanvas(new GH_Canvas {Graphics = graphics}, channel);
            }
            return bitmap;
        }

        /// <summary>
        /// Whether any pixel of the area is near the colour; small text wants a wider tolerance.
        /// </summary>
        public static bool Shows(Bitmap bitmap, RectangleF area, Color colour, int tolerance = 60) =>
            Enumerable.Range((int) area.Left, (int) area.Width).Any(x => Enumerable.Range((int) area.Top, (int) area.Height)
                .Select(y => bitmap.GetPixel(x, y))
                .Any(c => Math.Abs(c.R - colour.R) + Math.Abs(c.G - colour.G) + Math.Abs(c.B - colour.B) < tolerance));

        /// <summary>
        /// Branches are flattened in order, with each item turned into a string; no data gives an
        /// empty list.
        /// </summary>
        public static List<string> Out(IGH_Component component, int index) =>
            component.Params.Output[index].VolatileData.StructureProxy.SelectMany(i => i.Cast<object>())
                .Select(i => i.ToString()).ToList();

        public static PointF Center(RectangleF r) => new PointF(r.X + r.Width / 2, r.Y + r.Height / 2);
    }

    /// <summary>
    /// A component author's component: echoes its text input, branch by branch, and counts its
    /// solves; its attributes are the ones given, or NucleComp's own.
    /// </summary>
    public class Probe : NucleComp
    {
        /// <summary>
        /// Null means the base attributes are used.
        /// </summary>
        private readonly Func<Probe, IGH_Attributes> make;
        /// <summary>
        /// A no-op by default, so a double-click does nothing unless a test sets this.
        /// </summary>
        public Action<Probe> DoubleClicked = p => { };
        /// <summary>
        /// Incremented once per SolveInstance; the tests count on it.
        /// </summary>
        public int Solves;

        public Probe(Func<Probe, IGH_Attributes> attributes = null) => make = attributes;

        public override Guid ComponentGuid => GetType().GUID;

        public override void CreateAttributes()
        {
            if (make == null) base.CreateAttributes();
            else m_attributes = make(this);
        }

        /// <summary>
        /// Hands the double-click to whatever action the test set.
        /// </summary>
        public override void OnDoubleClick() => DoubleClicked(this);

        /// <summary>
        /// Exposes the protected AddValuList to tests.
        /// </summary>
        public GH_ValueList AddList(int index, string[] names) => AddValuList(index, names);

        protected override void RegisterInputParams(GH_InputParamManager pManager) =>
            pManager.AddTextParameter("In", "I", "", GH_ParamAccess.item);

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) =>
            pManager.AddTextParameter("Out", "O", "", GH_ParamAccess.item);

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Solves++;
            // The whole input tree is copied, so two wires give two output branches.
            DA.SetDataTree(0, Params.Input[0].VolatileData);
        }
    }
}
