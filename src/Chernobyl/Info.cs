/*
 * Reports identity details of the component that owns whatever parameter is wired into the single
 * input: name, nickname, both GUIDs, pivot, and the type name split into a plugin part and a class
 * part. The data flowing through the input is not read; only the wiring is inspected through
 * Params.Input[0].Sources. Outputs are written by position, so their order must follow the
 * registration order.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Grasshopper.Kernel;
using System.Runtime.InteropServices;
using Rhino.Geometry;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Parameters;

namespace Nucleon.Chernobyl
{
    public class Info : Abstracts.NucleComp
    {
        public Info() : base(System.Drawing.Color.Coral) { }

        public override void CreateAttributes()
        {
            m_attributes = new Attribute.Att_report(this);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("lolo", "ff", "gg", GH_ParamAccess.item);
            // Being optional lets the component solve with nothing connected, in which case it
            // stops at the source check below.
            pManager[0].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "", "", GH_ParamAccess.item);
            pManager.AddTextParameter("NickName", "", "", GH_ParamAccess.item);
            pManager.AddTextParameter("ComponentGuid", "", "", GH_ParamAccess.item);
            pManager.AddTextParameter("InstanceGuid", "", "", GH_ParamAccess.item);
            pManager.AddTextParameter("Pivot", "", "", GH_ParamAccess.item);
            pManager.AddTextParameter("Pluggin", "", "", GH_ParamAccess.item);
            pManager.AddTextParameter("Class", "", "", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {


            // Only the first source is inspected when several wires feed the input.
            IList<IGH_Param> sources = Params.Input[0].Sources;

            if (sources.Count <= 0) return;
            IGH_Param myParent = sources[0];

            // A top-level parameter stands alone on the canvas; returning here lets only a
            // parameter owned by a component reach the Parent lookup, so wiring a component's
            // output makes Parent that component.
            if (myParent.Attributes.IsTopLevel) return;

            


            int index = 0;
            IGH_DocumentObject c = myParent.Attributes.Parent.DocObject;
            // For a type that does not override ToString this is the namespace-qualified type
            // name, which the split below relies on.
            string typeName = myParent.Attributes.Parent.DocObject.ToString();

            GH_Component component = c as GH_Component;

            // index runs 0 to 4 here, matching Name through Pivot, and continues to 5 and 6 for
            // Pluggin and Class.
            DA.SetData(index++, component.Name);
            DA.SetData(index++, component.NickName);
            DA.SetData(index++, component.ComponentGuid);
            DA.SetData(index++, component.InstanceGuid);
            DA.SetData(index++, component.Attributes.Pivot);

            try
            {
                // The type name is split on dots: the first part is reported as the plugin and the
                // last as the class. For example "A.B.C" gives "A" and "C", and a name with no
                // dot throws before Class is set.
                string[] parts = typeName.Split('.');
                DA.SetData(index++, parts[0]);
                DA.SetData(index++, parts.Skip(1).Last());

            }
            catch (Exception)
            {

            }
        }

        public override Guid ComponentGuid => new Guid("{82b0cc5d-c340-4783-a28a-0868674039fa}");
    }
}
