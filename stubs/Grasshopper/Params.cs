// Stand-in for the host: Grasshopper's data trees, parameters, groups and value lists, written from
// the plug-in's callers. A data tree is a list of branches, each a list of plain items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;

namespace Grasshopper.Kernel.Data
{
    /// <summary>
    /// A branch address. The stand-in keeps branches in order only, so a path has nothing in it.
    /// </summary>
    public class GH_Path
    {
    }

    public interface IGH_Structure
    {
        bool IsEmpty { get; }
        IList<IList> StructureProxy { get; }
        IList get_Branch(int index);
        void Flatten(GH_Path path);
    }

    public class GH_Structure : IGH_Structure
    {
        private readonly List<List<object>> m_branches = new List<List<object>>();

        public bool IsEmpty => m_branches.All(i => i.Count == 0);
        public IList<IList> StructureProxy => m_branches.Cast<IList>().ToList();
        public IList get_Branch(int index) => m_branches[index];

        /// <summary>
        /// Every item goes into one branch.
        /// </summary>
        public void Flatten(GH_Path path)
        {
            var items = m_branches.SelectMany(i => i).ToList();
            m_branches.Clear();
            m_branches.Add(items);
        }

        internal void Clear() => m_branches.Clear();
        internal void AppendBranch(IEnumerable<object> items) => m_branches.Add(items.ToList());
    }
}

namespace Grasshopper.Kernel.Types
{
    internal static class GH_TypeCast
    {
        public static bool TryCast<T>(object value, ref T destination)
        {
            if (value is T same)
            {
                destination = same;
                return true;
            }
            try
            {
                destination = (T) Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

namespace Grasshopper.Kernel
{
    public abstract class GH_Param : GH_DocumentObject, IGH_Param
    {
        private readonly GH_Structure m_data = new GH_Structure();
        private readonly GH_Structure m_persistentData = new GH_Structure();

        protected GH_Param(string name, string nickname) : base(name, nickname, "", "Params", "Primitive")
        {
        }

        public IList<IGH_Param> Sources { get; } = new List<IGH_Param>();
        public int SourceCount => Sources.Count;
        public IGH_Structure VolatileData => m_data;
        public bool Optional { get; set; }
        public override Guid ComponentGuid => GetType().GUID;

        public void AddSource(IGH_Param source) => Sources.Add(source);

        /// <summary>
        /// Values typed in by the user; used when the parameter has no source.
        /// </summary>
        public void SetPersistentData(params object[] values)
        {
            m_persistentData.Clear();
            m_persistentData.AppendBranch(values.Select(Cast));
        }

        public override void CreateAttributes() => m_attributes = new GH_Attributes<IGH_Param>(this);

        /// <summary>
        /// The data is the sources' data, or the persistent data when there is no source.
        /// </summary>
        internal virtual void CollectData()
        {
            var branches = Sources.Count > 0
                ? Sources.SelectMany(i => i.VolatileData.StructureProxy).ToList()
                : m_persistentData.StructureProxy;
            ClearData();
            foreach (var branch in branches) AppendBranch(branch);
        }

        internal void ClearData() => m_data.Clear();
        internal void AppendBranch(IEnumerable items) => m_data.AppendBranch(items.Cast<object>().Select(Cast));

        /// <summary>
        /// How this kind of parameter stores a value.
        /// </summary>
        protected virtual object Cast(object value) => value;
    }
}

namespace Grasshopper.Kernel.Parameters
{
    public class Param_String : GH_Param
    {
        public Param_String() : base("Text", "Txt")
        {
        }

        protected override object Cast(object value) => value?.ToString();
    }

    public class Param_Integer : GH_Param
    {
        public Param_Integer() : base("Integer", "Int")
        {
        }

        public Dictionary<string, int> NamedValues { get; } = new Dictionary<string, int>();

        public void AddNamedValue(string name, int value) => NamedValues[name] = value;

        protected override object Cast(object value) => Convert.ToInt32(value, CultureInfo.InvariantCulture);
    }

    public class Param_Colour : GH_Param
    {
        public Param_Colour() : base("Colour", "Col")
        {
        }
    }

    public class Param_GenericObject : GH_Param
    {
        public Param_GenericObject() : base("Data", "Data")
        {
        }
    }
}

namespace Grasshopper.Kernel.Special
{
    public enum GH_GroupBorder
    {
        Invisible,
        Rectangle,
        Box,
        Blob
    }

    public class GH_Group : GH_DocumentObject
    {
        public GH_Group() : base("Group", "Group", "", "Params", "Util")
        {
        }

        public Color Colour { get; set; } = Color.Thistle;
        public GH_GroupBorder Border { get; set; } = GH_GroupBorder.Blob;
        public override Guid ComponentGuid => new Guid("{3b1a6f0e-52c4-4d8e-9a57-0f2d6c9e8b14}");
        public override void CreateAttributes() => m_attributes = new GH_Attributes<GH_Group>(this);
    }

    public class GH_ValueList : GH_Param
    {
        public GH_ValueList() : base("Value List", "List")
        {
        }

        public List<GH_ValueListItem> ListItems { get; } = new List<GH_ValueListItem>();
        public override Guid ComponentGuid => new Guid("{c7d2e941-8a3b-4f60-b1e5-6a9d04f37c28}");

        /// <summary>
        /// The data is the first item's value.
        /// </summary>
        internal override void CollectData()
        {
            ClearData();
            AppendBranch(ListItems.Take(1).Select(i => i.Value));
        }
    }

    public class GH_ValueListItem
    {
        public GH_ValueListItem(string name, string expression)
        {
            Name = name;
            Expression = expression;
        }

        public string Name { get; }
        public string Expression { get; }

        /// <summary>
        /// An expression in double quotes gives the text inside; any other gives a number.
        /// </summary>
        internal object Value => Expression.StartsWith("\"")
            ? Expression.Trim('"')
            : (object) double.Parse(Expression, CultureInfo.InvariantCulture);
    }
}
