using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Nucleon.Helper;
using Rhino.Geometry;

namespace Nucleon.Abstracts
{
    public static class HubExtensions
    {
        /// <summary>
        ///     Convert 2d to 3d
        /// </summary>
        public static Vector3d To3D(this Vector2d a)
        {
            return new Vector3d(a.X, a.Y, 0);
        }

        /// <summary>
        ///     Convert Objects in the toolbox's tabs to description class (proxyComp).
        /// </summary>
        public static List<proxyComp> Compact(this IEnumerable<IGH_ObjectProxy> a)
        {
            return a.Select(i => new proxyComp(i)).ToList();
        }

        /// <summary>
        ///     Find the index of maximum element
        /// </summary>
        public static int MaxIndex(this IEnumerable<double> a)
        {
            // On ties the first maximum wins because only a strictly greater value replaces it; an
            // empty sequence throws from Aggregate.
            return a.Select((v, i) => new {value = v, index = i})
                .Aggregate((max, next) => next.value > max.value ? next : max).index;
        }

        /// <summary>
        ///     Find the index of minimum element
        /// </summary>
        public static int MinIndex(this IEnumerable<double> a)
        {
            // On ties the first minimum wins; an empty sequence throws.
            return a.Select((v, i) => new {value = v, index = i})
                .Aggregate((min, next) => next.value < min.value ? next : min).index;
        }

        /// <summary>
        ///     Find the index of maximum element
        /// </summary>
        public static int MaxIndex<T>(this IEnumerable<T> a, Func<T, double> f)
        {
            // f is called once per element; ties keep the earliest index and an empty sequence
            // throws.
            return a.Select((v, i) => new {value = f.Invoke(v), index = i})
                .Aggregate((max, next) => next.value > max.value ? next : max).index;
        }

        /// <summary>
        ///     Find the index of minimum element
        /// </summary>
        public static int MinIndex<T>(this IEnumerable<T> a, Func<T, double> f)
        {
            // Same tie and empty rules as the other MinIndex.
            return a.Select((v, i) => new {value = f.Invoke(v), index = i})
                .Aggregate((min, next) => next.value < min.value ? next : min).index;
        }

        /// <summary>
        ///     Join strings with delimiter [|].
        /// </summary>
        public static string ToStringChain<T>(this IEnumerable<T> a)
        {
            return string.Join("|", a);
        }


        /// <summary>
        ///     Join strings with custom delimiter
        /// </summary>
        public static string ToStringChain<T>(this IEnumerable<T> a, string delim)
        {
            return string.Join(delim, a);
        }

        /// <summary>
        ///     Join strings with custom delimiter
        /// </summary>
        public static string ToStringChain<T, G>(this IEnumerable<T> a, string delim, Func<T, G> k)
        {
            return string.Join(delim, a.Select(k));
        }

        /// <summary>
        ///     Join strings with delimiter [|].
        /// </summary>
        public static string ToStringChain<T, G>(this IEnumerable<T> a, Func<T, G> k)
        {
            return string.Join("|", a.Select(k));
        }

        /// <summary>
        ///     Get string array out of enum
        /// </summary>
        public static string[] GetNames<T>()
        {
            // Underscores become spaces, so a member named Run_Fast gives "Run Fast".
            return Enum.GetNames(typeof(T)).Select(i => i.Replace("_", " ")).ToArray();
        }

        /// <summary>
        ///     Fill param integer out of strings
        /// </summary>
        public static void Fill(this Param_Integer a, string[] names)
        {
            // Each name gets its array position as value, so { "a", "b" } maps a to 0 and b to 1.
            for (var i = 0; i < names.Length; i++)
                a.AddNamedValue(names[i], i);
        }

        /// <summary>
        ///     Join strings with a space
        /// </summary>
        public static string Join(this IEnumerable<string> w)
        {
            return string.Join(" ", w);
        }


        /// <summary>
        ///     Join with delimiter
        /// </summary>
        public static string Join(this IEnumerable<string> w, string a)
        {
            return string.Join(a, w);
        }

        /// <summary>
        ///     join the characters of string
        /// </summary>
        public static string Join(this IEnumerable<char> w)
        {
            return new string(w.ToArray());
        }

        /// <summary>
        /// Joins with no separator, e.g. { "Abc", "Def" } gives "AbcDef".
        /// </summary>
        public static string JoinFit(this IEnumerable<string> w)
        {
            return string.Join("", w);
        }
    }
}
