/*
 * Tests for the components a Grasshopper user places: Canvas_Objects, Info, Extract_Output_Data
 * and Regularize_Groups, plus the toolbar entry the base derives from class and namespace. Each
 * test builds a document with Host.Place and sets persistent data on inputs. It then either runs
 * NewSolution(false) and reads outputs flattened to strings, or presses and double-clicks through
 * Host. The order of objects given to Place fixes document order, which the listing and
 * first-match tests depend on.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Nucleon.Attribute;
using Nucleon.Chernobyl;
using Xunit;

namespace Nucleon.Tests.Hidden
{
    /// <summary>
    /// Exists only so that a component in a namespace ending in Hidden can be checked for
    /// subcategory "Hidden" and a hidden exposure.
    /// </summary>
    public class Secret : Probe
    {
    }
}

namespace Nucleon.Tests
{
    /// <summary>
    /// The components a Grasshopper user places.
    /// </summary>
    public class ComponentTests
    {
        [Fact]
        public void Toolbar_entry_comes_from_the_class_name_and_namespace()
        {
            var canvas = new Canvas_Objects();
            // The underscore in the class name Canvas_Objects becomes a space in the toolbar name.
            Assert.Equal(("Canvas Objects", "CanObj", "Nucleon", "Tools", GH_Exposure.primary),
                (canvas.Name, canvas.NickName, canvas.Category, canvas.SubCategory, canvas.Exposure));
            Assert.Equal("Inf", new Info().NickName);
            Assert.Equal(("Hidden", GH_Exposure.hidden), (new Hidden.Secret().SubCategory, new Hidden.Secret().Exposure));
            // The tint fills the icon: Chernobyl's colour, or the one Info passes.
            Assert.Equal(Color.FromArgb(143, 31, 38).ToArgb(), canvas.Icon_24x24.GetPixel(12, 4).ToArgb());
            Assert.Equal(Color.Coral.ToArgb(), new Info().Icon_24x24.GetPixel(12, 4).ToArgb());
            // "EOD" is scaled into the 20-pixel box, so nothing is drawn in the outer columns.
            var eod = new Extract_Output_Data().Icon_24x24;
            // Columns 0, 1 and 23 are fully transparent in every row.
            Assert.All(new[] {0, 1, 23}, x => Assert.All(Enumerable.Range(0, 24), y => Assert.Equal(0, eod.GetPixel(x, y).A)));
            // Some pixel of the lettering is close to the icon's text colour.
            Assert.True(Host.Shows(eod, new RectangleF(3, 6, 18, 14), Color.FromArgb(209, 224, 227)));
        }

        [Fact]
        public void Canvas_objects_lists_every_object_and_sets_nothing_while_refresh_is_held()
        {
            var group = new GH_Group();
            var canvas = new Canvas_Objects();
            // The group is object 0 and the canvas is object 1; the outputs follow this order.
            var document = Host.Place(group, canvas);
            document.NewSolution(false);
            // Six outputs give one item per document object: name, nickname, component guid,
            // instance guid, attributes' guid and pivot.
            Assert.Equal(new[] {"Group", "Canvas Objects"}, Host.Out(canvas, 0));
            Assert.Equal(new[] {"Group", "CanObj"}, Host.Out(canvas, 1));
            Assert.Equal(new[] {group.ComponentGuid.ToString(), canvas.ComponentGuid.ToString()}, Host.Out(canvas, 2));
            Assert.Equal(new[] {group.InstanceGuid.ToString(), canvas.InstanceGuid.ToString()}, Host.Out(canvas, 3));
            Assert.Equal(new[] {group.Attributes.InstanceGuid.ToString(), canvas.Attributes.InstanceGuid.ToString()}, Host.Out(canvas, 4));
            Assert.Equal(new[] {group.Attributes.Pivot.ToString(), canvas.Attributes.Pivot.ToString()}, Host.Out(canvas, 5));

            var button = Host.Center(((Att_but2) canvas.Attributes).ButtonBounds);
            // While the button is held, every output is left empty.
            Host.Down(canvas, button);
            Assert.All(Enumerable.Range(0, 6), i => Assert.Empty(Host.Out(canvas, i)));
            Host.Up(canvas, button);
            // The release solves again and lists both objects.
            Assert.Equal(2, Host.Out(canvas, 0).Count);
        }

        [Fact]
        public void Extract_output_data_copies_output_I_of_the_first_match()
        {
            var canvas = new Canvas_Objects();
            var extract = new Extract_Output_Data();
            var document = Host.Place(canvas, extract);
            // "Canvas*" matches Canvas Objects and not Extract Output Data.
            extract.Params.Input[0].SetPersistentData("Canvas*");
            document.NewSolution(false);
            // The copied output is the canvas's name list, covering both objects in document
            // order.
            Assert.Equal(new[] {"Canvas Objects", "Extract Output Data"}, Host.Out(extract, 0));
        }

        [Fact]
        public void Extract_output_data_passes_over_matches_that_are_not_components_or_lack_output_I()
        {
            var canvas = new Canvas_Objects();
            var info = new Info();
            var extract = new Extract_Output_Data();
            var document = Host.Place(new GH_Group(), canvas, info, extract);
            // The wire gives Info something to report, so its output 6 has a value.
            info.Params.Input[0].AddSource(canvas.Params.Output[0]);
            extract.Params.Input[0].SetPersistentData("*");
            extract.Params.Input[1].SetPersistentData(6);
            document.NewSolution(false);
            // "*" matches every object in order. The group is no component, and the canvas has
            // outputs 0 to 5 only, so no output 6. Info is the first match with an output 6, and
            // its value "Canvas_Objects" is copied.
            Assert.Equal(new[] {"Canvas_Objects"}, Host.Out(extract, 0));
        }

        [Fact]
        public void Regularize_groups_sets_colour_nickname_and_border_on_every_group()
        {
            var groups = new[] {new GH_Group(), new GH_Group()};
            var regularize = new Regularize_Groups();
            var document = Host.Place(groups[0], regularize, groups[1]);
            regularize.Params.Input[0].SetPersistentData(Color.Gold);
            regularize.Params.Input[1].SetPersistentData("Stage");
            // Integer 1 selects Rectangle through the named values checked below.
            regularize.Params.Input[2].SetPersistentData(1);
            document.NewSolution(false);
            Assert.All(groups, i => Assert.Equal((Color.Gold, "Stage", GH_GroupBorder.Rectangle), (i.Colour, i.NickName, i.Border)));
            Assert.Equal(new Dictionary<string, int> {{"Invisible", 0}, {"Rectangle", 1}, {"Box", 2}, {"Blob", 3}},
                ((Param_Integer) regularize.Params.Input[2]).NamedValues);
        }

        [Fact]
        public void Regularize_groups_leaves_a_property_alone_when_its_input_is_empty()
        {
            var group = new GH_Group();
            var regularize = new Regularize_Groups();
            var document = Host.Place(group, regularize);
            // Captures the defaults before the solve.
            var before = (group.Colour, group.Border);
            regularize.Params.Input[1].SetPersistentData("Stage");
            document.NewSolution(false);
            // Only the nickname changes; empty colour and border inputs leave their properties as
            // they were.
            Assert.Equal((before.Colour, "Stage", before.Border), (group.Colour, group.NickName, group.Border));
        }

        [Fact]
        public void Info_reports_the_component_its_wire_comes_from_and_draws_the_report()
        {
            var canvas = new Canvas_Objects();
            var info = new Info();
            var probe = new Probe(p => new Att_report(p));
            var document = Host.Place(canvas, info, probe);
            // Info reports the component behind the wire, not the data on it.
            info.Params.Input[0].AddSource(canvas.Params.Output[2]);
            probe.Params.Input[0].AddSource(canvas.Params.Output[0]);
            probe.Params.Input[0].AddSource(canvas.Params.Output[1]);
            document.NewSolution(false);
            // Seven outputs, each with one item: name, nickname, component guid, instance guid,
            // pivot, category and class name.
            Assert.Equal(new[]
            {
                "Canvas Objects", "CanObj", canvas.ComponentGuid.ToString(), canvas.InstanceGuid.ToString(),
                canvas.Attributes.Pivot.ToString(), "Nucleon", "Canvas_Objects"
            }, Enumerable.Range(0, 7).Select(i => Host.Out(info, i).Single()));
            var report = Host.Draw(info, GH_CanvasChannel.Overlay);
            var bounds = info.Attributes.Bounds;
            // The report is drawn in maroon below the body in the Overlay channel.
            Assert.True(Host.Shows(report, new RectangleF(bounds.Left, bounds.Bottom + 20, 150, 90), Color.Maroon, 300));
            // The report reads a two-branch output without merging its branches.
            Host.Draw(probe, GH_CanvasChannel.Overlay);
            // Two wires give two branches, and drawing the report leaves them separate.
            Assert.Equal(2, probe.Params.Output[0].VolatileData.StructureProxy.Count);
        }

        [Fact]
        public void Info_gives_nothing_without_a_wire_or_from_a_free_standing_parameter()
        {
            var free = new Param_String();
            var info = new Info();
            var document = Host.Place(free, info);
            document.NewSolution(false);
            // With no wire, output 0 is empty.
            Assert.Empty(Host.Out(info, 0));
            // A free-standing parameter has no owning component, so all seven outputs stay empty.
            info.Params.Input[0].AddSource(free);
            document.NewSolution(false);
            Assert.All(Enumerable.Range(0, 7), i => Assert.Empty(Host.Out(info, i)));
        }

        [Fact]
        public void Double_click_in_the_body_solves_again_and_elsewhere_is_left_to_the_default()
        {
            var group = new GH_Group();
            var regularize = new Regularize_Groups();
            Host.Place(group, regularize);
            Assert.Contains("Double-Click", regularize.Description);
            regularize.Params.Input[1].SetPersistentData("Stage");
            var grip = Host.Center(regularize.Params.Input[1].Attributes.Bounds);
            // A double-click on an input grip is ignored and triggers no solve, so the group keeps
            // its nickname.
            Assert.Equal(GH_ObjectResponse.Ignore, Host.DoubleClick(regularize, grip));
            Assert.Equal("Group", group.NickName);
            // A double-click on the body is answered with Release and solves again, applying the
            // nickname.
            Assert.Equal(GH_ObjectResponse.Release, Host.DoubleClick(regularize, Host.Center(regularize.Attributes.Bounds)));
            Assert.Equal("Stage", group.NickName);
        }
    }
}
