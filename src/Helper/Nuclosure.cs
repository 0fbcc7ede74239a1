/*
 * Nine named options, from All through letters to Hidden.
 */
namespace Nucleon.Helper
{
    public enum Nuclosure
    {
        All,
        A,
        B,
        C,
        D,
        E,
        F,
        G,
        Hidden
    }
}
