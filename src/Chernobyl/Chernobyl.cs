/*
 * Canvas-inspection components that read the live Grasshopper document through OnPingDocument on
 * each solve. Canvas_Objects lists every document object's names, GUIDs and pivot as parallel
 * string lists. Extract_Output_Data copies one output's volatile data from the first object whose
 * name matches a wildcard pattern. Regularize_Groups restyles every group in the document.
 * patt_click is a parameter attribute that draws a crimson frame around its parameter and toggles
 * a fill on double-click, expiring its owner so the solution runs again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Nucleon.Abstracts;

namespace Nucleon.Chernobyl
{
    internal class patt_click : GH_LinkedParamAttributes
    {
        /// <summary>
        /// Flipped by each double-click and read by Render to decide whether the frame is filled;
        /// the state lives only on this attribute instance.
        /// </summary>
        bool filled = false;
        public patt_click(IGH_Param param, IGH_Attributes parent) : base(param, parent)
        {

        }
        protected override void Render(GH_Canvas canvas, System.Drawing.Graphics graphics, GH_CanvasChannel channel)
        {
            // Bounds is rounded to whole pixels and then grown by 10 on every side, so a 40×20
            // parameter gets a 60×40 frame that sits outside it.
            var b = System.Drawing.Rectangle.Round(Bounds);
            b.Inflate(10, 10);
            graphics.DrawRectangle(System.Drawing.Pens.Crimson, b);
            // The fill is drawn after the outline and covers the whole inflated rectangle.
            if (filled) graphics.FillRectangle(System.Drawing.Brushes.Crimson, b);

        }
        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            filled = !filled;
            // Expiring with recompute reruns the owner's solution, and Refresh repaints the canvas
            // so the changed fill shows at once.
            Owner.ExpireSolution(true);
            sender.Refresh();
            return GH_ObjectResponse.Release;
        }
    }


    public class Canvas_Objects : Abstracts.NucleComp
    {
        public Canvas_Objects() : base()
        {

        }

        public override void CreateAttributes()
        {
            // SolveInstance casts m_attributes back to Att_but2 with "as", so using another
            // attribute type here makes that cast yield null.
            m_attributes = new Attribute.Att_but2(this, "Refresh", 120);

        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_StringParam("Names", "", "", GH_ParamAccess.list);
            pManager.Register_StringParam("NickNames", "", "", GH_ParamAccess.list);
            pManager.Register_StringParam("C-GUID", "", "", GH_ParamAccess.list);
            pManager.Register_StringParam("I-GUID", "", "", GH_ParamAccess.list);
            pManager.Register_StringParam("Att-ID", "", "", GH_ParamAccess.list);
            pManager.Register_StringParam("Pivot", "", "", GH_ParamAccess.list);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // While the attribute's Activate flag is true, the solve ends before any output is
            // set.
            if ((m_attributes as Attribute.Att_but2).Activate) return;
            List<string>
                n = new List<string>(),
                nn = new List<string>(),
                c_guid = new List<string>(),
                i_guid = new List<string>(),
                A_id = new List<string>(),
                p = new List<string>();
            // The object list is copied before iterating, and each object adds one entry to every
            // list, so index k in all six outputs describes the same object.
            foreach (var i in OnPingDocument().Objects.ToList())
            {
                n.Add(i.Name);
                nn.Add(i.NickName);
                c_guid.Add(i.ComponentGuid.ToString());
                i_guid.Add(i.InstanceGuid.ToString());
                // This is the attributes' own InstanceGuid, reported separately from the object's
                // InstanceGuid.
                A_id.Add(i.Attributes.InstanceGuid.ToString());
                p.Add(i.Attributes.Pivot.ToString());

            }
            // g advances after each call, so the lists land on outputs 0 to 5 in registration
            // order; reordering RegisterOutputParams needs the same reordering here.
            int g = 0;
            DA.SetDataList(g++, n);
            DA.SetDataList(g++, nn);
            DA.SetDataList(g++, c_guid);
            DA.SetDataList(g++, i_guid);
            DA.SetDataList(g++, A_id);
            DA.SetDataList(g++, p);
        }




        public override Guid ComponentGuid
        {
            get { return new Guid("{688fd6e8-7984-4b02-91ca-1f8c71946702}"); }
        }
    }

    #region

    public class Extract_Output_Data : Abstracts.NucleComp
    {
        public Extract_Output_Data() : base()
        {

        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Pattern", "Pattern", "WildCard Name", GH_ParamAccess.item);
            // The default of 0 selects the first output parameter of the matched component.
            pManager.AddIntegerParameter("I", "I", "The index of the output param to get data from", GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_GenericParam(">>", ">>", ">>", GH_ParamAccess.tree);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string Pattern = "";
            int i = 0;

            DA.GetData(1, ref i);
            DA.GetData(0, ref Pattern);

            GH_Document D = OnPingDocument();
            // Objects are visited in document order and names are tested with Grasshopper's
            // wildcard match, so the pattern "Cir*" matches an object named "Circle".
            foreach (var item in D.Objects)
                if (Grasshopper.Utility.LikeOperator(item.Name, Pattern))
                {
                    try
                    {
                        // A matched object that is not a component gives null from the cast, and
                        // an index past its outputs also throws; the empty catch then moves on to
                        // the next matching object, and if none succeeds the output stays unset.
                        DA.SetDataTree(0, (item as IGH_Component).Params.Output[i].VolatileData);
                        // Stopping here means only the first readable match supplies data.
                        break;
                    }
                    catch (Exception)
                    {

                    }
                }
        }




        public override Guid ComponentGuid
        {
            get { return new Guid("{77af253c-58b2-4ed6-b0f6-863f4c3216cc}"); }
        }
    }
    /// <summary>
    /// Applies a colour, a nickname and a border type to every group of the document.
    /// </summary>
    public class Regularize_Groups : Abstracts.NucleComp
    {


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddColourParameter("Color", "C", "Color", GH_ParamAccess.item);
            pManager.AddTextParameter("NickName", "N", "Name", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Type", "T", "", GH_ParamAccess.item);

            // All three inputs are optional, so any subset of colour, nickname and border can be
            // applied in one solve.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;

            (pManager[2] as Param_Integer).Fill(GetNames<GH_GroupBorder>());
        }

        /// <summary>
        /// The Component Dosen't gets ann output
        /// There is no need to preview something done inside the pluggin
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {

        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Groups are gathered again from the document on every solve.
            List<GH_Group> groups = OnPingDocument().Objects.Where(i => i is GH_Group).Cast<GH_Group>().ToList();

            string nk = "";
            System.Drawing.Color color = System.Drawing.Color.Aqua;
            int type = 0;

            // Each property is written only when its input yields a value; unset inputs leave that
            // property of the groups as it was, and the Aqua default is not applied by itself.
            if (DA.GetData("Color", ref color))
                groups.ForEach(i => i.Colour = color);

            if (DA.GetData("NickName", ref nk))
                groups.ForEach(i => i.NickName = nk);

            if (DA.GetData("Type", ref type))
            {
                // The integer is cast straight to GH_GroupBorder, so it selects the enum member
                // with that numeric value.
                var mode = (GH_GroupBorder)type;
                groups.ForEach(i => i.Border = mode);
            }
        }



        /// <summary>
        /// Gets the Guid
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("122c470b-69cf-460f-b4bf-af3d686b8dde"); }
        }
    }


}
#endregion
