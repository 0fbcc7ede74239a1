using Nucleon.Abstracts;

namespace Nucleon.Helper
{
    /// <summary>
    /// Base of the helper components; everything it needs comes from NucleComp.
    /// </summary>
    public abstract class HelpParser : NucleComp
    {
    }
}
