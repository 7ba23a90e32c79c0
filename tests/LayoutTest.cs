/*
 * Saves array instruments to a stream and loads them back into a new shown window through Reload,
 * then compares tabs with Snapshot, a text dump of a tab's item, regions, captions and cells. For
 * older layouts, LoadLegacy fills a tab by a drop and replaces its views with a tree of captioned
 * one-cell grids built by LegacyTree. It then serializes the tab through a BinaryFormatter whose
 * Version3 surrogate rewrites the tab's entries to the version 3 form. The loaded tab shows how
 * the import keeps grids and captions. Another test writes its own configuration file and renames
 * a message in it, to reload a tab whose item is missing and then present again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusNavigatorLayoutGenerator.GenericImplementation;
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization.Instruments.BusNavigatorInstrument;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.VariableGrid.Common;
using torneTec.Visualization.Instruments.VariableGrid.Grid;
using torneTec.Visualization.Instruments.VariableGrid.GridInterfaces;
using torneTec.Visualization.Layouter;
using Xunit;
using Instrument = torneTec.Visualization.Instruments.BusNavigatorInstrument.BusNavigatorInstrument;

namespace BusNavigatorInstrument.Tests
{
    public class LayoutTest
    {
        [Fact]
        public void ArrayWithCanTxAndGatewayTabsIsRestoredFromItsLayout()
        {
            var array = InstrumentHost.CreateArray(out var window);
            string before;
            BusNavigatorArrayInstrument loaded;
            Form restored;
            using (window)
            {
                // Tab 0 becomes the CAN TX message tab and tab 1 the gateway tab, since messages
                // come first.
                InstrumentHost.Drop(array, InstrumentHost.Item("EngineData"), InstrumentHost.Item("BodyChassisGateway"));
                Instrument tx = InstrumentHost.Tab(array, 0), gw = InstrumentHost.Tab(array, 1);
                ((ISplitContainer)tx.RootElement).Caption.Text = "Renamed";
                ((RegionItem)gw.Regions.Item(1)).Enabled = false;
                VariableStore.Write("Host/Extra", 42.0);
                // The first alphanumeric display cell of the TX view is bound to Host/Extra, so
                // the snapshot carries a variable path and value that the generator did not
                // produce.
                Walk(tx.RootElement).OfType<IGrid>().SelectMany(Cells).OfType<IAlphaNumericDisplayCell>().First()
                    .VariableAccessor.ChangeVariable(VaVariableAccessManager.Instance.GetVariableInfo("Host/Extra"));
                array.ActiveTab = tx;
                array.Name = "Bus panel";
                // Control bounds are added to the snapshots, so a restored tab must also keep its
                // size and position in the window.
                before = Snapshot(tx) + Snapshot(gw) + tx.Control.Bounds + gw.Control.Bounds;
                // These guard that the edits reached the snapshot, so that the later equality does
                // not pass on an unchanged tab.
                Assert.Contains("Renamed", before);
                Assert.Contains("42", before);
                // Reload runs inside the using, so the original window is closed only after the
                // array has been saved. The restored window comes back through the out parameter.
                loaded = Reload(array, out restored);
            }
            using (restored)
            {
                Assert.Equal(2, loaded.SubInstruments.Count);
                // The saved active tab (tx) comes back as the active tab of the loaded array.
                Assert.Same(InstrumentHost.Tab(loaded, 0), loaded.ActiveTab);
                Assert.Equal("Bus panel", loaded.Name);
                Instrument tx = InstrumentHost.Tab(loaded, 0), gw = InstrumentHost.Tab(loaded, 1);
                Assert.Equal(before, Snapshot(tx) + Snapshot(gw) + tx.Control.Bounds + gw.Control.Bounds);
                // The rebinding made before the save is part of the restored tab's connections.
                Assert.Contains("Host/Extra", tx.Connections);
                // the views are in the tabs' windows, not only in their panels' lists
                Assert.Same(tx.GetRootPanel(), tx.Control.Parent);
                Assert.Same(gw.GetRootPanel(), gw.Control.Parent);
                // the restored cell is bound: it shows what the platform writes now
                VariableStore.Write("Host/Extra", 7.0);
                var cell = Walk(tx.RootElement).OfType<IGrid>().SelectMany(Cells).OfType<IAlphaNumericDisplayCell>().First();
                Assert.Equal("Host/Extra", cell.VariableAccessor.VariableInfo.VariablePath);
                // Only the start is checked, since the formatted text of 7.0 depends on the cell's
                // format.
                Assert.StartsWith("7", ((DataGridViewCell)cell).FormattedValue.ToString());
            }
        }

        [Fact]
        public void EmptyTabIsRestoredEmptyAndTakesTheNextDrop()
        {
            var array = InstrumentHost.CreateArray(out var window);
            BusNavigatorArrayInstrument loaded;
            Form restored;
            using (window)
            {
                // A tab with no item, holding the empty root element.
                array.SubInstruments.AddNew();
                loaded = Reload(array, out restored);
            }
            using (restored)
            {
                Assert.Equal(BusInstrumentType.None, InstrumentHost.Tab(loaded, 0).BusInstrumentType);
                Assert.Equal(ElementType.Empty, InstrumentHost.Tab(loaded, 0).RootElement.Type);
                InstrumentHost.Drop(loaded, InstrumentHost.Item("BrakeData"));
                // The drop fills the restored empty tab instead of adding another one.
                Assert.Equal(1, loaded.SubInstruments.Count);
                Assert.Equal("BrakeData", InstrumentHost.Tab(loaded, 0).SubInstrumentDisplayName);
            }
        }

        [Fact]
        public void LegacyMessageLayoutKeepsItsGridsItsSignalsViewAndItsFirstUsedCaption()
        {
            // Pairs of caption and grid: ("Legacy caption", g1), (null, g2), ("Not taken", g3),
            // then the CANTXSignalsView taken from the generated tree and moved in. Only the first
            // used caption is expected to survive.
            var tab = LoadLegacy("EngineData", out var window, source => new object[]
            {
                "Legacy caption", "g1", null, "g2", "Not taken", "g3",
                null, Walk(source.RootElement).Single(e => e.GetType().Name == "CANTXSignalsView"),
            });
            using (window)
            {
                Assert.Equal(BusInstrumentType.Message, tab.BusInstrumentType);
                Assert.Equal("EngineData", tab.SubInstrumentDisplayName);
                var grids = Walk(tab.RootElement).OfType<IGrid>().ToList();
                Assert.Equal(new[] { "g1", "g2", "g3" }, grids.Take(3).Select(g => FirstText(g)));
                Assert.Equal("CANTXSignalsView", grids[3].GetType().Name);
                // The moved signals view keeps its rows, three here.
                Assert.Equal(3, grids[3].Rows.Count);
                Assert.Equal(new[] { "Legacy caption" }, Captions(tab));
                // The first region is named after the kept legacy caption.
                Assert.Equal("Legacy caption", tab.Regions.Item(0).ToString());
                // The imported tab gets a root of its own, not the wrapper type that LegacyTree
                // built.
                Assert.IsNotType<SplitContainerElementWrapper>(tab.RootElement);
            }
        }

        [Fact]
        public void LegacyGatewayLayoutGetsTheGeneratedGroupsAroundItsFirstTwoGrids()
        {
            // Three legacy grids go in, but only the first two are expected back, each under one
            // of the two captions the gateway generator supplies. "Old" is not kept.
            var tab = LoadLegacy("BodyChassisGateway", out var window, source => new object[] { "Old", "g1", null, "g2", null, "g3" });
            using (window)
            {
                Assert.Equal(BusInstrumentType.Gateway, tab.BusInstrumentType);
                Assert.Equal(new[] { "g1", "g2" }, Walk(tab.RootElement).OfType<IGrid>().Select(g => FirstText(g)));
                Assert.Equal(new[] { CANGatewayLayoutGenerator.CanBus1ToCanBus2, CANGatewayLayoutGenerator.CanBus2ToCanBus1 }, Captions(tab));
            }
        }

        [Fact]
        public void LegacyStatusLayoutKeepsItsGridsAndItsFirstUsedCaptionAndReplaceGivesTheNewView()
        {
            // The first pair has no caption, so "Status" on the second pair is the first used
            // caption and the only one expected.
            var tab = LoadLegacy("Chassis", out var window, source => new object[] { null, "g1", "Status", "g2" });
            using (window)
            {
                Assert.Equal(BusInstrumentType.CommMatrix, tab.BusInstrumentType);
                Assert.Equal(new[] { "g1", "g2" }, Walk(tab.RootElement).OfType<IGrid>().Select(g => FirstText(g)));
                Assert.Equal(new[] { "Status" }, Captions(tab));

                // Replace after a legacy load: Reset, then the drop fills the tab; no legacy import runs again
                var data = BusAccessManager.CreateDataObject(new[] { InstrumentHost.Item("BrakeData") });
                // Right button (key state 2) at the origin of the tab itself, without routing
                // through the array.
                var e = new DragEventArgs(data, 2, 0, 0, DragDropEffects.All, DragDropEffects.None);
                tab.GetContextMenuDragDrop(System.Drawing.Point.Empty, e).Items.Cast<ToolStripItem>().Single(i => i.Text == "Replace").PerformClick();
                var fresh = InstrumentHost.CreateArray(out var freshWindow);
                using (freshWindow)
                {
                    InstrumentHost.Drop(fresh, InstrumentHost.Item("BrakeData"));
                    // The replaced tab must equal a tab made by a plain drop of BrakeData into a
                    // fresh array.
                    Assert.Equal(Snapshot(InstrumentHost.Tab(fresh, 0)), Snapshot(tab));
                }
            }
        }

        [Fact]
        public void TabOfAnItemMissingFromTheConfigurationIsWrittenBackAndShowsTheItemOnceItIsThere()
        {
            // A configuration of its own, loaded again with the tab's message renamed, then as it was.
            XElement configuration = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleBusConfiguration.xml")).Root;
            // Only the first BusConfiguration is kept, and it is given a name of its own before
            // being saved.
            configuration.Elements().Skip(1).Remove();
            configuration.Element("BusConfiguration").SetAttributeValue("Name", "MissingItemBus");
            // Single throws if the kept bus has no EngineData message or has more than one.
            XElement message = configuration.Descendants("CANMessage").Single(m => (string)m.Attribute("Name") == "EngineData");
            string file = Path.GetTempFileName();
            try
            {
                configuration.Save(file);
                var array = InstrumentHost.CreateArray(out var window);
                string before;
                BusNavigatorArrayInstrument missing;
                Form missingWindow;
                using (window)
                {
                    // The item is dropped from the configuration loaded from this file, not from
                    // the sample.
                    InstrumentHost.Drop(array, BusConfigurationFile.Load(file).ViewItems.Single(i => i.ToString() == "EngineData"));
                    before = Snapshot(InstrumentHost.Tab(array, 0));
                    message.SetAttributeValue("Name", "EngineDataX");
                    configuration.Save(file);
                    // The file is loaded again after the rename. The returned object is not kept,
                    // and only the call itself is relied on here.
                    BusConfigurationFile.Load(file);
                    // The layout is read while EngineData exists in the file only under the new
                    // name.
                    missing = Reload(array, out missingWindow);
                }
                BusNavigatorArrayInstrument back;
                Form backWindow;
                using (missingWindow)
                {
                    // With its message missing, the tab still keeps the item's name.
                    Assert.Equal("EngineData", InstrumentHost.Tab(missing, 0).SubInstrumentDisplayName);
                    message.SetAttributeValue("Name", "EngineData");
                    configuration.Save(file);
                    BusConfigurationFile.Load(file);
                    // The layout saved from the missing state is read after the old name is back.
                    // Equal snapshots then show that the tab was written back unchanged and shows
                    // the item again.
                    back = Reload(missing, out backWindow);
                }
                using (backWindow)
                {
                    Assert.Equal(before, Snapshot(InstrumentHost.Tab(back, 0)));
                }
            }
            finally
            {
                // The temp file is removed even when an assertion fails.
                File.Delete(file);
            }
        }

        /// <summary>Saves the array and reads it back into a new layout window, as the example does with its layout file.</summary>
        private static BusNavigatorArrayInstrument Reload(BusNavigatorArrayInstrument array, out Form window, ISurrogateSelector selector = null)
        {
            var stream = new MemoryStream();
            // Without a selector the layout goes through InstrumentRoot.Save. With one, a
            // BinaryFormatter applies the surrogates while writing.
            if (selector == null)
                InstrumentRoot.Save(array, stream);
            else
                new BinaryFormatter { SurrogateSelector = selector }.Serialize(stream, array);
            stream.Position = 0;
            // Reading always goes through InstrumentRoot.Load, with no surrogate, so a layout
            // written by Version3 is read as the loader reads old layouts.
            var loaded = (BusNavigatorArrayInstrument)InstrumentRoot.Load(stream);
            window = new Form { Width = 1000, Height = 700 };
            var panel = new Panel { Dock = DockStyle.Fill };
            window.Controls.Add(panel);
            window.Show();
            // The loaded array is created in a window that is already shown and then sized to its
            // panel, the same steps as InstrumentHost.CreateArray.
            loaded.Create(new InstrumentContainer(panel), null);
            loaded.Extent = panel.ClientRectangle;
            return loaded;
        }

        /// <summary>
        /// A one-tab layout of version 3 for a dropped item: the tab's own entries, but no panel, no
        /// CaptionsEnabled and no Regions, and as root element the legacy tree of (caption, grid) pairs:
        /// a caption (null: unused) and the cell text of a legacy grid, or an element moved in.
        /// </summary>
        private static Instrument LoadLegacy(string item, out Form window, Func<Instrument, object[]> pairs)
        {
            var array = InstrumentHost.CreateArray(out var source);
            using (source)
            {
                InstrumentHost.Drop(array, InstrumentHost.Item(item));
                var tab = InstrumentHost.Tab(array, 0);
                var generated = tab.RootElement;
                // pairs is called with the tab while its generated tree still exists, so it can
                // move a generated element into the legacy tree.
                var legacy = LegacyTree(tab, pairs(tab));
                // the generated views go, with their variable managers: an old layout has none of them
                ((IDisposable)generated).Dispose();
                var selector = new SurrogateSelector();
                // The surrogate is registered for the exact Instrument type, so only the tabs are
                // rewritten and the array around them is saved as usual.
                selector.AddSurrogate(typeof(Instrument), new StreamingContext(StreamingContextStates.All), new Version3(legacy));
                // Tab 0 of the array read back from the version 3 stream.
                return InstrumentHost.Tab(Reload(array, out window, selector), 0);
            }
        }

        private static ISplitElement LegacyTree(Instrument tab, object[] pairs)
        {
            // Even indices of pairs are captions and odd indices are grids, so a chain of three
            // pairs gives root(First g1, Second c2(First g2, Second c3(First g3))).
            var root = new SplitContainerElementWrapper(tab.InstrumentAccess, tab);
            var container = root;
            for (int i = 0; i < pairs.Length; i += 2)
            {
                // A value that is an ISplitElement is moved in as it is. Any other value is read
                // as the text of a new grid.
                var element = pairs[i + 1] as ISplitElement;
                if (element == null)
                {
                    // A one-column, one-row grid whose only cell is turned into a text cell
                    // holding the given text.
                    var grid = new GridWrapper(container, tab.InstrumentAccess, tab);
                    grid.Columns.Add();
                    grid.Rows.Add();
                    ((ILabelableCell)grid.Rows.Get(0).Cells.Get(0).ChangeType(CellType.ctText)).Text = (string)pairs[i + 1];
                    // A null caption leaves the grid's default caption text in place.
                    grid.MCaption.Text = (string)pairs[i] ?? grid.MCaption.Text;
                    element = grid;
                }
                container.First.ChangeTo(element);
                // A further container is chained into Second only while pairs remain, so the last
                // element sits in First and its container's Second is left as created.
                if (i + 2 < pairs.Length)
                    container = (SplitContainerElementWrapper)container.Second.ChangeTo(new SplitContainerElementWrapper(tab.InstrumentAccess, tab));
            }
            return root;
        }

        /// <summary>Writes a tab the way a layout of version 3 stored it.</summary>
        private sealed class Version3 : ISerializationSurrogate
        {
            /// <summary>
            /// The legacy tree written in place of the tab's own RootElement.
            /// </summary>
            private readonly ISplitElement root;

            public Version3(ISplitElement root)
            {
                this.root = root;
            }

            /// <summary>
            /// Asks the tab for its current entries in a fresh SerializationInfo, then copies them
            /// across. The version is set to 3 (as a uint), RootElement is swapped for the legacy
            /// tree, and Panel, CaptionsEnabled and Regions are left out.
            /// </summary>
            public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
            {
                var current = new SerializationInfo(obj.GetType(), new FormatterConverter());
                ((ISerializable)obj).GetObjectData(current, context);
                foreach (SerializationEntry entry in current)
                {
                    if (entry.Name == "BusNavigatorInstrumentVersion")
                        info.AddValue(entry.Name, 3u);
                    else if (entry.Name == "RootElement")
                        info.AddValue(entry.Name, root);
                    else if (entry.Name != "Panel" && entry.Name != "CaptionsEnabled" && entry.Name != "Regions")
                        info.AddValue(entry.Name, entry.Value, entry.ObjectType);
                }
            }

            /// <summary>
            /// Only writing goes through this surrogate, because Reload reads without a selector.
            /// </summary>
            public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Pre-order depth first: an element, then the subtree of First, then the subtree of
        /// Second, with null children skipped.
        /// </summary>
        private static IEnumerable<ISplitElement> Walk(ISplitElement e)
        {
            yield return e;
            var c = e as ISplitContainer;
            if (c != null)
                foreach (var child in new[] { c.First, c.Second }.Where(x => x != null))
                    foreach (var inner in Walk(child))
                        yield return inner;
        }

        private static IEnumerable<ICell> Cells(IGrid grid)
        {
            // Cells row by row, left to right within each row.
            return Enumerable.Range(0, grid.Rows.Count).SelectMany(r => Enumerable.Range(0, grid.Rows.Get(r).Cells.Count).Select(c => grid.Rows.Get(r).Cells.Get(c)));
        }

        private static string FirstText(IGrid grid)
        {
            // Throws if the grid has no cells or if its first cell is not a labelable cell.
            return ((ILabelableCell)Cells(grid).First()).Text;
        }

        /// <summary>The texts of the captions that are switched on.</summary>
        private static IEnumerable<string> Captions(Instrument tab)
        {
            // Containers whose caption is disabled are left out, so a caption that is set but
            // switched off does not count.
            return Walk(tab.RootElement).OfType<ISplitContainer>().Where(c => c.Caption.Enabled).Select(c => c.Caption.Text);
        }

        /// <summary>What a tab shows: its item, connections, regions, captions and every cell's kind, value, colour, variable, LED states and selection items.</summary>
        private static string Snapshot(Instrument tab)
        {
            // The header line holds the type, name, caption switch and connections. Then come one
            // line per region and one line per container caption, in Walk order.
            var s = new StringBuilder($"{tab.BusInstrumentType} {tab.SubInstrumentDisplayName} {tab.CaptionsEnabled} {string.Join(",", tab.Connections)}\n");
            for (int i = 0; i < tab.Regions.Count; i++)
                s.Append($"region {tab.Regions.Item(i)} {((RegionItem)tab.Regions.Item(i)).Enabled}\n");
            foreach (var e in Walk(tab.RootElement))
            {
                var c = e as ISplitContainer;
                if (c != null)
                    s.Append($"[{c.Caption.Text} {c.Caption.Enabled} {c.Caption.EnabledMultiStateLED} {c.Caption.BackColor.ToArgb()} {((Control)c.Caption).Font.Style} {c.Expanded}]\n");
                var g = e as IGrid;
                if (g != null)
                    foreach (DataGridViewCell cell in Cells(g))
                        s.Append($"{((ICell)cell).Type}:{cell.FormattedValue}:{cell.Style.BackColor.ToArgb()}:{cell.ReadOnly}:"
                            + $"{(cell as IVariableAccessCell)?.VariableAccessor.VariableInfo?.VariablePath}:{(cell as IMultiStateLEDCell)?.LEDStateList.Count}:{(cell as ISelectionCell)?.Mapping.Count}|");
            }
            return s.ToString();
        }
    }
}
