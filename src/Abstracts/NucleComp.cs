/*
 * Base for the plug-in's Grasshopper components, which derives each component's name, nickname,
 * subcategory, colour and icon from its class name and namespace instead of constructor arguments.
 * The constructor splits the type name into parts and reads the last namespace segment. Tint maps
 * that segment to a colour, and Icon draws the parts' initials on it. AddValuList wires a new
 * value list into an empty input, and OnDoubleClick is the hook that Att_Reset's double-click
 * calls.
 */
using System;
using Nucleon.Attribute;
using Grasshopper.Kernel;
using System.Linq;
using System.Drawing;
using Grasshopper.Kernel.Special;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Nucleon.Abstracts
{
    public abstract class NucleComp : GH_Component
    {
        public override void CreateAttributes() => m_attributes = new Attribute.Att_Reset(this);

        private string Taxonomy;

        private readonly string[] ChunkyName;

        public NucleComp() : base("", "", "", "Nucleon", "M")
        {
            var n = this.GetType();
            // Parts shorter than three characters are dropped, so the Substring(0, 3) below always
            // succeeds. For example, Add_Frame_Tool gives the Name "Add Frame Tool", the NickName
            // "AddFraToo" and the icon text "AFT".
            ChunkyName = n.Name.Split('_').Where(i => i.Length >= 3).ToArray();
            Taxonomy = n.Namespace.Split('.').Last();
            // Taxonomy keeps the raw segment for Tint, so a Chernobyl component sits under Tools
            // but is still coloured red.
            switch (Taxonomy)
            {
                case "Chernobyl":
                    SubCategory = "Tools";
                    break;
                case "Meccabis":
                    SubCategory = "Tools";
                    break;
                case "Deals":
                    SubCategory = "Tools";
                    break;
                default:
                    SubCategory = Taxonomy;
                    break;
            }


            Name = ChunkyName.Join();
            NickName = ChunkyName.Select(i => i.Substring(0, 3)).JoinFit();
        }

        private Color _tint = Color.Empty;
        public NucleComp(Color c) : this() => _tint = c;

        /// <summary>
        /// A SubCategory of Hidden, which the constructor sets for a namespace ending in Hidden,
        /// hides the component; any other value shows it in the primary section.
        /// </summary>
        public sealed override GH_Exposure Exposure
        {
            get => SubCategory switch
            {
                "Hidden" => GH_Exposure.hidden,
                _ => GH_Exposure.primary
            };
        }

        protected GH_ValueList AddValuList(int index, System.Collections.Generic.IEnumerable<string> names)
        {
            // Each name doubles as its own value, wrapped in quotes so the list outputs it as
            // text; for example, Reset yields "\"Reset\"".
            return AddValuList(index, names, names.Select(i => "\"" + i + "\""));
        }

        protected GH_ValueList AddValuList(int index, System.Collections.Generic.IEnumerable<string> names, System.Collections.Generic.IEnumerable<string> values)
        {
            // An input that is already connected is left alone, and null is returned.
            if (Params.Input[index].Sources.Count > 0)
                return null;
            var gh_valuelist = new GH_ValueList();
            gh_valuelist.CreateAttributes();
            var count = Params.Input[index].SourceCount;
            // Places the list left of the component's body, by half the list's width plus 30 px,
            // level with the input.
            gh_valuelist.Attributes.Pivot = new PointF(Attributes.DocObject.Attributes.Bounds.Left - gh_valuelist.Attributes.Bounds.Width / 2f - 30f, Params.Input[index].Attributes.Bounds.Y + count * 30);
            gh_valuelist.ListItems.Clear();
            // Names and values are paired by index, so values needs at least as many items as
            // names.
            for (var i = 0; i < names.Count(); i++)
                gh_valuelist.ListItems
                    .Add(new GH_ValueListItem(
                        names.ElementAt(i),
                        values.ElementAt(i)));
            OnPingDocument().AddObject(gh_valuelist, false, int.MaxValue);
            Params.Input[index].AddSource(gh_valuelist);
            return gh_valuelist;
        }

        private string abr()
        {
            return ChunkyName.Select(i => i[0].ToString().ToUpper()).JoinFit();
        }

        private string GetSpace() => GetType().Namespace.Split('.').Last();

        public virtual Color Tint
        {
            get
            {
                // A colour passed to the Color constructor takes precedence; otherwise the
                // namespace segment picks one, falling back to light grey.
                if (!_tint.IsEmpty)
                    return _tint;
                return Taxonomy switch
                {
                    "Helper" => Color.FromArgb(39, 99, 120),
                    "Tools" => Color.FromArgb(141, 171, 189),
                    "Chernobyl" => Color.FromArgb(143, 31, 38),
                    "Deals" => Color.FromArgb(66, 71, 125),
                    _ => Color.FromArgb(235, 235, 235)
                };
            }
        }

        static Bitmap CreateIcon(string text, Color textcolor, Brush backColor)
        {
            //icon defaults
            var size = GH_FontServer.StandardBold.Size;
            var center = new PointF(12, 14);
            if (text.Length > 2)
            {
                // Text longer than two characters is shrunk to fit 20 px. A string 30 px wide
                // gives a scale of 0.667, and the centre moves up by (1 - 0.667) * 2, about 0.67
                // px.
                var scale = 20 / GH_FontServer.StringWidth(text, GH_FontServer.StandardBold);
                size *= scale;
                center.Y -= (1 - scale) * 2;
            }


            var bitmap = new Bitmap(24, 24, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            var graphics = Graphics.FromImage(bitmap);

            graphics.Clear(Color.Transparent);
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            var bounds = new Rectangle(2, 2, 20, 20);
            var path = GH_CapsuleRenderEngine.CreateRoundedRectangle(bounds, 4);

            graphics.FillPath(backColor, path);
            graphics.DrawPath(Pens.DimGray, path);

            var font = new Font(GH_FontServer.StandardBold.FontFamily, size / GH_GraphicsUtil.UiScale,
                GH_FontServer.StandardBold.Style);
            GH_GraphicsUtil.RenderCenteredText(graphics, text, font, textcolor, center);
            graphics.Flush();
            graphics.Dispose();
            font.Dispose();
            return bitmap;
        }

        protected sealed override Bitmap Icon
        {
            get
            {
                var col = Tint;
                using var brush = new SolidBrush(col);
                // Bright tints, with brightness above 0.5 such as the default grey, get dark text;
                // darker tints get light text.
                var textColor = col.GetBrightness() > 0.5 ? Color.FromArgb(56, 63, 65) : Color.FromArgb(209, 224, 227);
                return CreateIcon(abr(), textColor, brush);
            }
        }



        /// <summary>
        /// GetNames and GetValues list the members in the same order, so index i of one matches
        /// index i of the other. Underscores become spaces for display.
        /// </summary>
        public static string[] GetNames<T>() => Enum.GetNames(typeof(T)).Select(i => i.Replace("_", " ")).ToArray();

        public static T[] GetValues<T>() => Enum.GetValues(typeof(T)).Cast<T>().ToArray();


        public virtual void OnDoubleClick()
        {
        }
    }
}
