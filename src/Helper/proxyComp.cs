using System;
using Grasshopper.Kernel;

namespace Nucleon.Helper
{
    /// <summary>
    /// Description of an object in the toolbox's tabs, taken from its proxy.
    /// </summary>
    public class proxyComp
    {
        public proxyComp(IGH_ObjectProxy proxy)
        {
            Guid = proxy.Guid;
            Name = proxy.Desc.Name;
            NickName = proxy.Desc.NickName;
            Category = proxy.Desc.Category;
            SubCategory = proxy.Desc.SubCategory;
        }

        public Guid Guid { get; }
        public string Name { get; }
        public string NickName { get; }
        public string Category { get; }
        public string SubCategory { get; }
    }
}
