// Stand-in for the host: Grasshopper's kernel (document, objects, components, parameter managers
// and data access), written from the plug-in's callers. It is plain: no expression language, no
// undo, no file format, no viewport; a solution runs every component once, in document order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper
{
    public static class Utility
    {
        /// <summary>
        /// Whole-string wildcard match, as Visual Basic's Like operator.
        /// </summary>
        public static bool LikeOperator(string text, string pattern) =>
            Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(text, pattern,
                Microsoft.VisualBasic.CompareMethod.Binary);
    }
}

namespace Grasshopper.Kernel
{
    public enum GH_ParamAccess
    {
        item,
        list,
        tree
    }

    /// <summary>
    /// This stub has only two levels, unlike Grasshopper, whose enum also has secondary, tertiary
    /// and other levels.
    /// </summary>
    public enum GH_Exposure
    {
        primary,
        hidden
    }

    public interface IGH_InstanceDescription
    {
        string Name { get; set; }
        string NickName { get; set; }
        string Description { get; set; }
        string Category { get; set; }
        string SubCategory { get; set; }
    }

    public interface IGH_DocumentObject : IGH_InstanceDescription
    {
        Guid ComponentGuid { get; }
        Guid InstanceGuid { get; }
        IGH_Attributes Attributes { get; set; }
        Bitmap Icon_24x24 { get; }
        void CreateAttributes();
        void ExpireSolution(bool recompute);
        GH_Document OnPingDocument();
    }

    public interface IGH_Param : IGH_DocumentObject
    {
        IList<IGH_Param> Sources { get; }
        int SourceCount { get; }
        IGH_Structure VolatileData { get; }
        bool Optional { get; set; }
        void AddSource(IGH_Param source);
        void SetPersistentData(params object[] values);
    }

    public interface IGH_Component : IGH_DocumentObject
    {
        GH_ComponentParamServer Params { get; }
        bool Locked { get; set; }
    }

    public interface IGH_Attributes
    {
        IGH_DocumentObject DocObject { get; }
        IGH_Attributes Parent { get; }
        bool IsTopLevel { get; }
        Guid InstanceGuid { get; }
        RectangleF Bounds { get; set; }
        PointF Pivot { get; set; }
        bool Selected { get; set; }
        void PerformLayout();
        void RenderToCanvas(GH_Canvas canvas, GH_CanvasChannel channel);
        GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e);
        GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e);
        GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e);
    }

    /// <summary>
    /// The toolbar entry of an object type.
    /// </summary>
    public interface IGH_ObjectProxy
    {
        Guid Guid { get; }
        IGH_InstanceDescription Desc { get; }
    }

    public class GH_ObjectProxy : IGH_ObjectProxy
    {
        public GH_ObjectProxy(IGH_DocumentObject obj)
        {
            Guid = obj.ComponentGuid;
            Desc = obj;
        }

        public Guid Guid { get; }
        public IGH_InstanceDescription Desc { get; }
    }

    public abstract class GH_DocumentObject : IGH_DocumentObject
    {
        protected IGH_Attributes m_attributes;
        internal GH_Document Document;

        protected GH_DocumentObject(string name, string nickname, string description, string category,
            string subCategory)
        {
            Name = name;
            NickName = nickname;
            Description = description;
            Category = category;
            SubCategory = subCategory;
        }

        public string Name { get; set; }
        public string NickName { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
        public abstract Guid ComponentGuid { get; }
        public Guid InstanceGuid { get; } = Guid.NewGuid();
        public virtual GH_Exposure Exposure => GH_Exposure.primary;
        protected virtual Bitmap Icon => null;
        public Bitmap Icon_24x24 => Icon;

        public IGH_Attributes Attributes
        {
            get
            {
                if (m_attributes == null) CreateAttributes();
                return m_attributes;
            }
            set => m_attributes = value;
        }

        public abstract void CreateAttributes();

        /// <summary>
        /// With recompute, the document solves again, which clears and sets every output anew.
        /// </summary>
        public void ExpireSolution(bool recompute)
        {
            if (recompute) OnPingDocument()?.NewSolution(false);
        }

        /// <summary>
        /// A parameter of a component knows the document through its component.
        /// </summary>
        public GH_Document OnPingDocument() => Document ?? m_attributes?.Parent?.DocObject.OnPingDocument();
    }

    public class GH_ComponentParamServer
    {
        public List<IGH_Param> Input { get; } = new List<IGH_Param>();
        public List<IGH_Param> Output { get; } = new List<IGH_Param>();
    }

    public abstract class GH_Component : GH_DocumentObject, IGH_Component
    {
        protected GH_Component(string name, string nickname, string description, string category,
            string subCategory) : base(name, nickname, description, category, subCategory)
        {
            RegisterInputParams(new GH_InputParamManager(Params.Input));
            RegisterOutputParams(new GH_OutputParamManager(Params.Output));
        }

        public GH_ComponentParamServer Params { get; } = new GH_ComponentParamServer();
        public bool Locked { get; set; }

        public override void CreateAttributes() => m_attributes = new GH_ComponentAttributes(this);
        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);

        internal void Solve()
        {
            foreach (var param in Params.Input.OfType<GH_Param>()) param.CollectData();
            foreach (var param in Params.Output.OfType<GH_Param>()) param.ClearData();
            SolveInstance(new GH_DataAccess(this));
        }
    }

    public class GH_InputParamManager
    {
        private readonly List<IGH_Param> m_params;

        internal GH_InputParamManager(List<IGH_Param> parameters) => m_params = parameters;

        public IGH_Param this[int index] => m_params[index];

        /// <summary>
        /// The access argument is ignored in this stub, unlike Grasshopper, which stores it on the
        /// new parameter.
        /// </summary>
        public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) =>
            Add(new Param_String(), name, nickname, description);

        public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access) =>
            Add(new Param_Integer(), name, nickname, description);

        /// <summary>
        /// The default value becomes the parameter's persistent data.
        /// </summary>
        public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access,
            int defaultValue)
        {
            var index = AddIntegerParameter(name, nickname, description, access);
            m_params[index].SetPersistentData(defaultValue);
            return index;
        }

        public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access) =>
            Add(new Param_Colour(), name, nickname, description);

        public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) =>
            Add(new Param_GenericObject(), name, nickname, description);

        private int Add(GH_Param param, string name, string nickname, string description)
        {
            param.Name = name;
            param.NickName = nickname;
            param.Description = description;
            m_params.Add(param);
            return m_params.Count - 1;
        }
    }

    public class GH_OutputParamManager
    {
        private readonly GH_InputParamManager m_manager;

        internal GH_OutputParamManager(List<IGH_Param> parameters) => m_manager = new GH_InputParamManager(parameters);

        public void Register_StringParam(string name, string nickname, string description, GH_ParamAccess access) =>
            m_manager.AddTextParameter(name, nickname, description, access);

        public void Register_GenericParam(string name, string nickname, string description, GH_ParamAccess access) =>
            m_manager.AddGenericParameter(name, nickname, description, access);

        public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) =>
            m_manager.AddTextParameter(name, nickname, description, access);
    }

    public interface IGH_DataAccess
    {
        bool GetData<T>(int index, ref T destination);
        bool GetData<T>(string name, ref T destination);
        void SetData(int index, object data);
        void SetDataList(int index, IEnumerable data);
        void SetDataTree(int index, IGH_Structure tree);
    }

    internal class GH_DataAccess : IGH_DataAccess
    {
        private readonly GH_Component m_component;

        public GH_DataAccess(GH_Component component) => m_component = component;

        /// <summary>
        /// The first item of the input, converted to T; false, with the destination left alone,
        /// when there is none or it does not convert.
        /// </summary>
        public bool GetData<T>(int index, ref T destination)
        {
            // This stub always takes the first item and calls SolveInstance once per solution,
            // unlike Grasshopper, which runs it once per item for item access.
            var items = m_component.Params.Input[index].VolatileData.StructureProxy
                .SelectMany(i => i.Cast<object>()).Take(1).ToList();
            return items.Count > 0 && GH_TypeCast.TryCast(items[0], ref destination);
        }

        public bool GetData<T>(string name, ref T destination) =>
            GetData(m_component.Params.Input.FindIndex(i => i.Name == name), ref destination);

        public void SetData(int index, object data) => Output(index).AppendBranch(new[] {data});

        public void SetDataList(int index, IEnumerable data) => Output(index).AppendBranch(data);

        public void SetDataTree(int index, IGH_Structure tree)
        {
            foreach (var branch in tree.StructureProxy) Output(index).AppendBranch(branch);
        }

        private GH_Param Output(int index) => (GH_Param) m_component.Params.Output[index];
    }

    public class GH_Document
    {
        public IList<IGH_DocumentObject> Objects { get; } = new List<IGH_DocumentObject>();

        /// <summary>
        /// An index past the end appends; the object is laid out with its attributes.
        /// </summary>
        public bool AddObject(IGH_DocumentObject obj, bool update, int index = int.MaxValue)
        {
            Objects.Insert(Math.Min(index, Objects.Count), obj);
            ((GH_DocumentObject) obj).Document = this;
            obj.Attributes.PerformLayout();
            return true;
        }

        /// <summary>
        /// Free-standing parameters collect their data first, then every component solves once, in
        /// document order.
        /// </summary>
        public void NewSolution(bool expireAllObjects)
        {
            foreach (var param in Objects.OfType<GH_Param>().ToList()) param.CollectData();
            foreach (var component in Objects.OfType<GH_Component>().ToList()) component.Solve();
        }
    }

    public static class GH_FontServer
    {
        public static Font StandardBold { get; } = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Bold);
        public static Font ConsoleSmallAdjusted { get; } = new Font(FontFamily.GenericMonospace, 6f);

        public static float StringWidth(string text, Font font)
        {
            using (var bitmap = new Bitmap(1, 1))
            using (var graphics = Graphics.FromImage(bitmap))
                return graphics.MeasureString(text, font).Width;
        }
    }

    public static class GH_Convert
    {
        public static Rectangle ToRectangle(RectangleF rectangle) => Rectangle.Round(rectangle);
        public static PointF ToPointF(Point3d point) => new PointF((float) point.X, (float) point.Y);
    }
}
