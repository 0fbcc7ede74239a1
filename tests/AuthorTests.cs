/*
 * Tests for the base classes, attribute types and helper extensions that component authors build
 * on, all driven through Host. Each test places components in a fresh document and then presses,
 * releases or double-clicks at points computed from the pivot or bounds. It then renders one
 * channel to a bitmap and checks colours at chosen spots, or reads outputs, Activate flags and
 * solve counts. Pusher, Shower and Obs are minimal subclasses that each expose one base behaviour.
 * A change to an attribute's layout constants shows up here as a missed hit or a missing colour.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Nucleon.Abstracts;
using Nucleon.Attribute;
using Nucleon.Chernobyl;
using Nucleon.Deals;
using Nucleon.Tools;
using Rhino.Geometry;
using Xunit;

namespace Nucleon.Tests
{
    /// <summary>
    /// Records the Activate flag at every solve, so a test can tell which solves ran while the
    /// button was held.
    /// </summary>
    public class Pusher : NucleoComp_Button
    {
        /// <summary>
        /// One entry per SolveInstance in call order; the button test expects [true, false], a
        /// solve on press and another on release.
        /// </summary>
        public readonly List<bool> Seen = new List<bool>();
        /// <summary>
        /// The id comes from the type itself, so each test subclass gets its own component id
        /// without a literal.
        /// </summary>
        public override Guid ComponentGuid => GetType().GUID;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(IGH_DataAccess DA) => Seen.Add(Activate);
    }

    /// <summary>
    /// A line from (0,0) to (3,0) in red, and in blue a circle of radius 1 around (0,2).
    /// </summary>
    public class Shower : CurveToShowComp
    {
        /// <summary>
        /// At ten canvas units per curve unit, the middle of the line lands 15 right of the pivot,
        /// and the circle's rightmost point lands 10 right and 20 up.
        /// </summary>
        public override List<Curve[]> CurveToshow => new List<Curve[]>
        {
            new Curve[] {new LineCurve(new Point3d(0, 0, 0), new Point3d(3, 0, 0))},
            new Curve[] {new ArcCurve(new Circle(new Point3d(0, 2, 0), 1))}
        };

        /// <summary>
        /// Paired with CurveToshow by index: the line is red and the circle is blue.
        /// </summary>
        public override List<Color> ColorToshow => new List<Color> {Color.Red, Color.Blue};
        public override Guid ComponentGuid => GetType().GUID;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
        }
    }

    public class Obs : ObsNucleonComp
    {
        /// <summary>
        /// The name passed here becomes the nickname; the test expects category "Nucleon" and
        /// subcategory "Rage" to come from the base.
        /// </summary>
        public Obs() : base("Obs")
        {
        }

        public override Guid ComponentGuid => GetType().GUID;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
        }
    }

    /// <summary>
    /// The bases and attributes that component authors build on.
    /// </summary>
    public class AuthorTests
    {
        /// <summary>
        /// Used only to check that GetNames turns the underscore in Run_Fast into a space.
        /// </summary>
        private enum Mode
        {
            Run_Fast,
            Stop
        }

        /// <summary>
        /// The centre of radio dot i of a row of ten-unit dots, as Att_radio and Att_Overlaydraw lay
        /// them out: 7 in from the left, 14 apart, 7 above the bottom.
        /// </summary>
        private static PointF Dot(IGH_DocumentObject obj, int i) =>
            new PointF(obj.Attributes.Bounds.X + 7 + 14 * i + 5, obj.Attributes.Bounds.Bottom - 12);

        [Fact]
        public void AddValuList_wires_a_list_of_quoted_names_to_an_input_with_no_source()
        {
            // DoubleClicked runs from OnDoubleClick, so the list is built through AddValuList only
            // once the canvas double-click reaches the component.
            var probe = new Probe {DoubleClicked = p => p.AddList(0, new[] {"Alpha", "Beta"})};
            var document = Host.Place(probe);
            Host.DoubleClick(probe, Host.Center(probe.Attributes.Bounds));
            // Index 1, because the probe is object 0 and the value list is the only object added.
            var list = (GH_ValueList) document.Objects[1];
            Assert.Equal(new[] {"Alpha", "Beta"}, list.ListItems.Select(i => i.Name));
            Assert.Same(list, probe.Params.Input[0].Sources.Single());
            // The list is placed left of the body, upstream of the input it feeds.
            Assert.True(list.Attributes.Pivot.X < probe.Attributes.Bounds.Left);
            // The probe's output carries only "Alpha", the first of the names.
            Assert.Equal(new[] {"Alpha"}, Host.Out(probe, 0));
            // Input 0 already has a source now, so a second call returns null and adds no object.
            Assert.Null(probe.AddList(0, new[] {"Gamma"}));
            Assert.Equal(2, document.Objects.Count);
        }

        [Fact]
        public void Button_component_is_active_from_a_press_on_its_button_to_the_release()
        {
            var pusher = new Pusher();
            Host.Place(pusher);
            var attributes = (Att_Butt) pusher.Attributes;
            Assert.Equal("Commit!", attributes.Namec);
            // The button sits above the body: its bottom edge is at or above the pivot.
            Assert.True(attributes.ButtonBounds.Bottom <= pusher.Attributes.Pivot.Y);
            // The Objects channel fills the button with a dark grey.
            Assert.True(Host.Shows(Host.Draw(pusher, GH_CanvasChannel.Objects), attributes.ButtonBounds, Color.FromArgb(40, 40, 40)));
            // 70 right and 10 down from the pivot is on the body, outside the button.
            var body = new PointF(pusher.Attributes.Pivot.X + 70, pusher.Attributes.Pivot.Y + 10);
            Assert.Equal(GH_ObjectResponse.Ignore, Host.Down(pusher, body));
            // Only a press on the button is captured and sets Activate.
            Assert.Equal(GH_ObjectResponse.Capture, Host.Down(pusher, Host.Center(attributes.ButtonBounds)));
            // The release is answered even away from the button, and it clears Activate.
            Assert.Equal(GH_ObjectResponse.Release, Host.Up(pusher, body));
            // Two solves: one on press with Activate true, one on release with it false.
            Assert.Equal(new[] {true, false}, pusher.Seen);
        }

        [Fact]
        public void Curves_are_drawn_from_the_pivot_with_the_thickness_of_the_chosen_dot()
        {
            var shower = new Shower();
            Host.Place(shower);
            var p = shower.Attributes.Pivot;
            var thin = Host.Draw(shower, GH_CanvasChannel.Objects);
            // Ten canvas units to one curve unit, with y upward.
            Assert.True(Host.Shows(thin, new RectangleF(p.X + 15, p.Y, 1, 1), Color.Red));
            // A 3x3 box around the circle's rightmost point, so anti-aliasing still leaves a blue
            // pixel to find.
            Assert.True(Host.Shows(thin, new RectangleF(p.X + 9, p.Y - 21, 3, 3), Color.Blue));
            // While the line is thin, a point two units below it stays white.
            Assert.False(Host.Shows(thin, new RectangleF(p.X + 15, p.Y + 2, 1, 1), Color.Red));
            // Selecting dot 3 is captured and makes the next drawing use a thicker line.
            Assert.Equal(GH_ObjectResponse.Capture, Host.Down(shower, Dot(shower, 3)));
            var thick = Host.Draw(shower, GH_CanvasChannel.Objects);
            // The thicker line now reaches two units below the axis.
            Assert.True(Host.Shows(thick, new RectangleF(p.X + 15, p.Y + 2, 1, 1), Color.Red));
        }

        [Fact]
        public void Push_buttons_below_the_body_are_active_from_the_press_to_the_release()
        {
            var canvas = new Canvas_Objects();
            Host.Place(canvas);
            var but2 = (Att_but2) canvas.Attributes;
            // The Att_but2 button lies below the last output grip.
            Assert.True(but2.ButtonBounds.Top > canvas.Params.Output.Last().Attributes.Bounds.Bottom);
            var probe = new Probe(p => new Att_Button(p, "Go"));
            Host.Place(probe);
            var button = (Att_Button) probe.Attributes;
            var bounds = probe.Attributes.Bounds;
            // Att_Button draws a dark strip 12 above the bottom in the Wires channel.
            Assert.True(Host.Shows(Host.Draw(probe, GH_CanvasChannel.Wires), new RectangleF(bounds.X + 5, bounds.Bottom - 12, 5, 1), Color.FromArgb(40, 40, 40)));

            // The same press and release sequence runs on both kinds of button; active reads the
            // flag again after each event.
            foreach (var (owner, centre, active) in new (IGH_DocumentObject, PointF, Func<bool>)[]
            {
                (canvas, Host.Center(but2.ButtonBounds), () => but2.Activate),
                (probe, new PointF(bounds.X + bounds.Width / 2, bounds.Bottom - 12), () => button.Activate)
            })
            {
                Assert.Equal(GH_ObjectResponse.Capture, Host.Down(owner, centre));
                Assert.True(active());
                Assert.Equal(GH_ObjectResponse.Release, Host.Up(owner, centre));
                Assert.False(active());
                // A release off the button ends the press as well.
                Host.Down(owner, centre);
                // PointF.Empty is far from either button.
                Assert.Equal(GH_ObjectResponse.Release, Host.Up(owner, PointF.Empty));
                Assert.False(active());
            }
            // Only the probe counts solves: two presses and two releases give 4, one solve per
            // event.
            Assert.Equal(4, probe.Solves);
        }

        [Fact]
        public void Hub_widens_the_body_moves_the_grips_out_and_reports_the_outputs()
        {
            // The test expects the 240 to set the body width.
            var probe = new Probe(p => new Att_hub(p, "Go", 240, true));
            var texts = new[] {new Param_String(), new Param_String()};
            var document = Host.Place(probe, texts[0], texts[1]);
            foreach (var text in texts)
            {
                text.SetPersistentData("abc");
                // Two wired sources with the same text give two branches at the input.
                probe.Params.Input[0].AddSource(text);
            }
            // One solve before any click, so Solves starts at 1.
            document.NewSolution(false);
            var picture = Host.Draw(probe, GH_CanvasChannel.Objects);
            // Both branches reach the output, so the hub does not flatten them.
            Assert.Equal(2, probe.Params.Output[0].VolatileData.StructureProxy.Count);
            var bounds = probe.Attributes.Bounds;
            Assert.Equal(240, bounds.Width);
            // The input grip is moved out to the body's left edge and the output grip to its right
            // edge.
            Assert.Equal(bounds.Left, probe.Params.Input[0].Attributes.Bounds.Left);
            Assert.Equal(bounds.Right, probe.Params.Output[0].Attributes.Bounds.Right);
            // The output report is drawn in maroon 20 below the body; small text needs the wider
            // tolerance of 300.
            Assert.True(Host.Shows(picture, new RectangleF(bounds.Left, bounds.Bottom + 20, 100, 12), Color.Maroon, 300));
            var hub = (Att_hub) probe.Attributes;
            Assert.True(hub.ButtonBounds.Top > probe.Params.Input[0].Attributes.Bounds.Bottom);
            Host.Down(probe, Host.Center(hub.ButtonBounds));
            Assert.True(hub.Activate);
            Host.Up(probe, Host.Center(hub.ButtonBounds));
            // 3 solves: one from NewSolution, one on press, one on release.
            Assert.Equal((false, 3), (hub.Activate, probe.Solves));

            var plain = new Probe(p => new Att_hub(p, false));
            Host.Place(plain);
            // Without the extra arguments, the body keeps a width of 140.
            Assert.Equal(140, plain.Attributes.Bounds.Width);
            // A press near the bottom of this body is ignored.
            Assert.Equal(GH_ObjectResponse.Ignore, Host.Down(plain, new PointF(70 + 100, plain.Attributes.Bounds.Bottom - 5)));
        }

        [Fact]
        public void Radio_dots_take_a_left_click_on_a_dot_only()
        {
            var probe = new Probe(p => new Att_radio(p, 3, 10));
            Host.Place(probe);
            var radio = (Att_radio) probe.Attributes;
            // A left press on dot 2 is captured, sets Activate to 2 and solves once.
            Assert.Equal(GH_ObjectResponse.Capture, Host.Down(probe, Dot(probe, 2)));
            Assert.Equal(2, radio.Activate);
            // The selected dot's centre is drawn black in the Wires channel.
            Assert.True(Host.Shows(Host.Draw(probe, GH_CanvasChannel.Wires), new RectangleF(Dot(probe, 2), new SizeF(1, 1)), Color.Black));
            // 7 right of dot 1's centre is halfway to dot 2, which is 14 away, and 2 past dot 1's
            // radius of 5, so it is inside neither dot.
            var between = new PointF(Dot(probe, 1).X + 7, Dot(probe, 1).Y);
            Assert.Equal(GH_ObjectResponse.Ignore, Host.Down(probe, between));
            // The miss changes nothing: Activate stays 2 and Solves stays 1.
            Assert.Equal((2, 1), (radio.Activate, probe.Solves));

            var tagged = new Probe(p => new Att_radiotag(p, new[] {"a", "b", "c"}, 10, 20));
            Host.Place(tagged);
            var tags = (Att_radiotag) tagged.Attributes;
            var pivot = tagged.Attributes.Pivot;
            // Tag rows are 14 apart and start 20 below the pivot, so pivot.Y + 20 + 14 + 5 is the
            // middle of row 1.
            Host.Down(tagged, new PointF(tagged.Attributes.Bounds.Left + 19, pivot.Y + 20 + 14 + 5));
            Assert.Equal((1, 1), (tags.Activate, tagged.Solves));

            // Nine tags force the column to grow taller.
            var column = new Probe(p => new Att_radiotag(p, Enumerable.Range(0, 9).Select(i => "t" + i).ToArray(), 10, 20));
            Host.Place(column);
            // Row 8 lies at pivot.Y + 20 + 14 * 8 + 5, which is pivot.Y + 137.
            var lowest = new PointF(column.Attributes.Bounds.Left + 19, column.Attributes.Pivot.Y + 20 + 14 * 8 + 5);
            Host.Down(column, lowest);
            Assert.Equal(8, ((Att_radiotag) column.Attributes).Activate);
            // The body is tall enough to hold the lowest dot and its 5-unit half-height.
            Assert.True(column.Attributes.Bounds.Bottom >= lowest.Y + 5);
        }

        [Fact]
        public void Obs_component_takes_the_resource_category_and_moves_steel_blue_by_half_its_range()
        {
            var obs = new Obs();
            Assert.Equal(("Obs", "Nucleon", "Rage"), (obs.NickName, obs.Category, obs.SubCategory));
            // 200 reads, so a value that varies between reads is very likely to show more than one
            // value.
            var colours = Enumerable.Range(0, 200).Select(i => obs.getColor).ToList();
            // Masking with ~0xFF clears the low byte, which is blue in ARGB, so alpha, red and
            // green must equal SteelBlue's.
            Assert.All(colours, i => Assert.Equal(Color.SteelBlue.ToArgb() & ~0xFF, i.ToArgb() & ~0xFF));
            // Blue may move at most 5 either way from SteelBlue's blue.
            Assert.All(colours, i => Assert.InRange(i.B, Color.SteelBlue.B - 5, Color.SteelBlue.B + 5));
            // More than one distinct blue proves that getColor varies between reads.
            Assert.True(colours.Select(i => i.B).Distinct().Count() > 1);
        }

        [Fact]
        public void Clicked_parameter_frame_fills_on_double_click_and_solves_the_owner()
        {
            var probe = new Probe();
            Host.Place(probe);
            var param = probe.Params.Input[0];
            // Swaps the input's own attributes for patt_click, tied to the owner's attributes.
            param.Attributes = new patt_click(param, probe.Attributes);
            var before = Host.Draw(probe, GH_CanvasChannel.Objects);
            var bounds = param.Attributes.Bounds;
            var inside = new RectangleF(bounds.Left - 5, bounds.Top, 1, 1);
            // Before the double-click, the frame is drawn 10 left of the parameter bounds while 5
            // left stays unfilled.
            Assert.True(Host.Shows(before, new RectangleF(bounds.Left - 10, bounds.Top, 1, 1), Color.Crimson));
            Assert.False(Host.Shows(before, inside, Color.Crimson));
            // The double-click is answered with Release and re-solves the owner once.
            Assert.Equal(GH_ObjectResponse.Release, Host.DoubleClick(param, Host.Center(bounds)));
            Assert.Equal(1, probe.Solves);
            // After the double-click, the spot 5 left of the bounds is filled.
            Assert.True(Host.Shows(Host.Draw(probe, GH_CanvasChannel.Objects), inside, Color.Crimson));
        }

        [Fact]
        public void Hub_extensions_follow_their_rules()
        {
            // The new z is 0.
            Assert.Equal(new Vector3d(1, 2, 0), new Vector2d(1, 2).To3D());
            // Compact turns proxies into entries carrying name, nickname, category, subcategory
            // and component guid.
            var compact = new IGH_DocumentObject[] {new Info(), new Canvas_Objects()}.Select(i => new GH_ObjectProxy(i)).Compact();
            Assert.Equal(new[] {"Info|Inf|Nucleon|Tools", "Canvas Objects|CanObj|Nucleon|Tools"},
                compact.Select(i => new[] {i.Name, i.NickName, i.Category, i.SubCategory}.ToStringChain()));
            Assert.Equal(new Info().ComponentGuid, compact[0].Guid);
            // Ties: the first maximum or minimum wins.
            double[] ties = {1, 3, 3, 0, 0};
            // In {1, 3, 3, 0, 0} the maximum 3 is found first at index 1 and the minimum 0 first
            // at index 3; the selector overloads agree.
            Assert.Equal((1, 3, 1, 3), (ties.MaxIndex(), ties.MinIndex(), ties.MaxIndex(i => i), ties.MinIndex(i => i)));
            // An empty sequence throws instead of returning an index.
            Assert.Throws<InvalidOperationException>(() => new double[0].MaxIndex());
            Assert.Throws<InvalidOperationException>(() => new string[0].MinIndex(i => i.Length));
            // The default separator is "|", and a selector is applied to each item before joining.
            Assert.Equal(("1|2", "1, 2", "2;4", "2|4"), (new[] {1, 2}.ToStringChain(), new[] {1, 2}.ToStringChain(", "),
                new[] {1, 2}.ToStringChain(";", i => i * 2), new[] {1, 2}.ToStringChain(i => i * 2)));
            // Names come back in declaration order with underscores turned into spaces.
            Assert.Equal(new[] {"Run Fast", "Stop"}, HubExtensions.GetNames<Mode>());
            // Join defaults to a space; a lone string comes back unchanged; JoinFit joins with no
            // separator.
            Assert.Equal(("a b", "a-b", "ab", "ab"), (new[] {"a", "b"}.Join(), new[] {"a", "b"}.Join("-"), "ab".Join(), new[] {"a", "b"}.JoinFit()));
        }
    }
}
