/*
 * Rebuilds a split-element tree made by the legacy layout generator into a fresh SplitElement tree
 * for a message, gateway or communication-matrix instrument. ImportLegacyInstrument first walks
 * the old tree to collect its grid leaves and its used captions, both in depth-first,
 * First-before-Second order. It then replaces the caller's root and hands both lists to the
 * importer for the instrument type. Each importer opens one LinearVerticalLayout group per grid,
 * moves the existing grid into the new tree and hooks a one-shot Deserialized handler that refits
 * the grid's parent container. The old root is disposed only after this, once the import has taken
 * over its grids and first caption.
 */
using torneTec.BusNavigator.BusNavigatorLayoutGenerator.GenericImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.GenericImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.VariableGridImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Specialization;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.VariableGrid.API2;
using torneTec.Visualization.Instruments.VariableGrid.AdapterInterface;
using torneTec.Visualization.Instruments.VariableGrid.Caption;
using torneTec.Visualization.Instruments.VariableGrid.Common;
using torneTec.Visualization.Instruments.VariableGrid.Grid;
using System;
using System.Collections.Generic;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
     public static class LegacyLayoutImporter
    {
        /// <summary>
        /// A caption counts as used when it exists and is either visible or has text other than the
        /// default "Caption"; a null caption, or a hidden one still reading "Caption", is skipped.
        /// </summary>
        private static bool IsCaptionUsed(this MultiStateBackGroundLEDCaption c)
        {
            return c != null && (c.Visible || c.Text != "Caption");
        }

        /// <summary>
        /// Pre-order walk: a container's own caption is added before the captions of its First and
        /// then its Second subtree, so captions[0] is the outermost used caption. Elements that are
        /// neither SplitContainerElementWrapper nor GridWrapper end the walk without adding
        /// anything.
        /// </summary>
        private static void FindCaptionsRecursive(List<MultiStateBackGroundLEDCaption> captions, ISplitElement root)
        {
            if (root is SplitContainerElementWrapper)
            {
                var cw = (SplitContainerElementWrapper)root;
                if (cw.MCaption.IsCaptionUsed())
                    captions.Add(cw.MCaption);

                FindCaptionsRecursive(captions, cw.First);
                FindCaptionsRecursive(captions, cw.Second);
                return;
            }

            if (root is GridWrapper)
            {
                var cw = (GridWrapper)root;
                if (cw.MCaption.IsCaptionUsed())
                    captions.Add(cw.MCaption);

                return;
            }
        }

        /// <summary>
        /// Imports a VariableGrid Layout created with the legacy BusNavigator Layout Generator.
        /// </summary>
        public static void ImportLegacyInstrument(ref ISplitElement root, IInstrumentAccess ia, IControlContainer c, BusInstrumentType busInstrumentType)
        {
            // Both lists must be gathered before root is replaced below, because the walks read
            // the old tree; the grid order decides which grid lands in which group.
            var gridWrappers = new List<IGrid>();
            GatherGridWrappersRecursivly(gridWrappers, root);

            var captions = new List<MultiStateBackGroundLEDCaption>();
            FindCaptionsRecursive(captions, root);
            
            // oldRoot keeps the legacy tree for the disposal at the end; root is a ref parameter,
            // so the caller receives the new SplitElement.
            var oldRoot = root;
            //This method does not require GUIs, thus it creates VariableGrids instead of GridControls.
            root = new SplitElement(null, ia, c);

            // Any other instrument type leaves the new root empty and still disposes the old tree.
            switch (busInstrumentType)
            {
                case BusInstrumentType.Message:
                    ImportMessageLayout(gridWrappers, captions, root, ia);
                    break;
                case BusInstrumentType.Gateway:
                    ImportGatewayLayout(gridWrappers, captions, root, ia);
                    break;
                case BusInstrumentType.CommMatrix:
                    ImportStatusLayout(gridWrappers, captions, root, ia);
                    break;
            }

            //Dispose Complete tree but do not dispose trees that have been adopted
            ((IDisposable)oldRoot).Dispose();
            
        }

        /// <summary>
        /// Builds one group per grid, and every grid must be a GridWrapper or the cast throws.
        /// captions must hold at least one entry even when there are no grids, because captions[0]
        /// is read before the loop.
        /// </summary>
        private static void ImportStatusLayout(List<IGrid> gridWrappers, List<MultiStateBackGroundLEDCaption> captions, ISplitElement root, IInstrumentAccess ia)
        {
            var tracker = new VariableGridLayouter2(root);
            var creator = new VariableGridRenderer(tracker, ia);

            var rootCaption = captions[0];
            var layout = new LinearVerticalLayout(tracker, creator);

            var firstTime = true;
            foreach (var grid in gridWrappers)
            {
                layout.NewGroup();
                // Only the first group's caption takes over the legacy root caption; after
                // NewGroup, the peek element's parent container is the captioned element that
                // holds it. The legacy caption is marked undisposable before the old tree is
                // disposed.
                if (firstTime)
                {
                    ((MultiStateLEDCaption)((ISplitCaptionElement)tracker.PeekElement.ParentContainer).Caption).ImportLegacyCaption(captions[0]);
                    ia.RegisterRegion((IEnableAccess)((ISplitCaptionElement)tracker.PeekElement.ParentContainer).Caption);
                    captions[0].MarkUndisposable();
                    firstTime = false;
                }
                
                var gridWrapper = (GridWrapper)grid;
                var gwGrid = gridWrapper.Grid;

                // AdoptGrid moves the legacy grid into the group's split element and returns the
                // element that becomes the new peek.
                tracker.SetPeek(((SplitElement)tracker.PeekElement).AdoptGrid(gwGrid));
                // The peek is copied into a local so the handler refits the container of this
                // grid's element, not whatever tracker.PeekElement points to when the event fires.
                var tmpPeek = tracker.PeekElement;
                //Need to update variablesplitter after deserialize
                EventHandler eh = null;
                // eh is set to null first so the lambda can refer to itself and unsubscribe after
                // its first call, which makes the refit one-shot.
                eh = (sender, e) =>
                {
                    tmpPeek.ParentContainer.ReFit();
                    gwGrid.Deserialized -= eh;
                };
                gwGrid.Deserialized += eh;
            }
            layout.Finish();
        }

        /// <summary>
        /// Expects at least two GridWrapper entries; only the first two are adopted, and captions
        /// are not used. The group titles reuse the generator's direction constants, so an imported
        /// gateway shows the same headings as a freshly generated one.
        /// </summary>
        private static void ImportGatewayLayout(List<IGrid> gridWrappers, List<MultiStateBackGroundLEDCaption> captions, ISplitElement root, IInstrumentAccess ia)
        {
            var tracker = new VariableGridLayouter2(root);
            var creator = new VariableGridRenderer(tracker, ia);

            var layout = new LinearVerticalLayout(tracker, creator);

            for (int i = 0; i < 2; i++)
            {
                layout.NewGroup(i == 0 ? CANGatewayLayoutGenerator.CanBus1ToCanBus2 : CANGatewayLayoutGenerator.CanBus2ToCanBus1, Color.Blue, Color.White);
                var gridWrapper = (GridWrapper)gridWrappers[i];
                //Gateway only uses the gridWrappers Grid
                var gwGrid = gridWrapper.Grid;
                tracker.SetPeek(((SplitElement)tracker.PeekElement).AdoptGrid(gwGrid));
                var tmpPeek = tracker.PeekElement;
                //Need to update variablesplitter after deserialize
                EventHandler eh = null;
                eh = (sender, e) =>
                {
                    tmpPeek.ParentContainer.ReFit();
                    gwGrid.Deserialized -= eh;
                    };
                gwGrid.Deserialized += eh;
            }
            layout.Finish();
        }

        /// <summary>
        /// Works like the status import, but each grid may be a SignalsView or a GridWrapper, and
        /// captions must be non-empty once there is at least one grid.
        /// </summary>
        private static void ImportMessageLayout(List<IGrid> gridWrappers, List<MultiStateBackGroundLEDCaption> captions, ISplitElement root, IInstrumentAccess ia)
        {
            var tracker = new VariableGridLayouter2(root);
            var creator = new VariableGridRenderer(tracker, ia);

            var layout = new LinearVerticalLayout(tracker, creator);

            var firstTime = true;
            foreach (var grid in gridWrappers)
            {
                layout.NewGroup();
                if (firstTime)
                {
                    ((MultiStateLEDCaption)((ISplitCaptionElement)tracker.PeekElement.ParentContainer).Caption).ImportLegacyCaption(captions[0]);
                    captions[0].MarkUndisposable();
                    ia.RegisterRegion((IEnableAccess)((ISplitCaptionElement)tracker.PeekElement.ParentContainer).Caption);
                    firstTime = false;
                }

                VariableGrid.Grid.VariableGrid grid2Adopt = null;
                // A SignalsView is itself a split element: it takes the current peek's place via
                // AdoptFrom and becomes the peek, while its inner Grid is the one watched for
                // deserialization. A GridWrapper is reduced to its Grid and adopted as in the
                // other importers.
                if (grid is SignalsView)
                {
                    var signalGrid = (SignalsView)grid;
                    signalGrid.AdoptFrom(tracker.PeekElement);

                    tracker.SetPeek(signalGrid);
                    grid2Adopt = signalGrid.Grid;
                }
                else if (grid is GridWrapper)
                {
                    var gridWrapper = (GridWrapper)grid;
                    grid2Adopt = gridWrapper.Grid;
                    tracker.SetPeek(((SplitElement) tracker.PeekElement).AdoptGrid(grid2Adopt));
                }
                
                var tmpPeek = tracker.PeekElement;
                //Need to update variablesplitter after deserialize
                EventHandler eh = null;
                eh = (sender, e) =>
                {
                    tmpPeek.ParentContainer.ReFit();
                    grid2Adopt.Deserialized -= eh;
                };
                grid2Adopt.Deserialized += eh;
            }
            layout.Finish();
        }

        /// <summary>
        /// Depth-first, First before Second, collecting only leaves: any ISplitContainer is
        /// descended into and never added itself, and leaves that are not IGrid are ignored. For a
        /// container whose First is grid A and whose Second is a container of B and C, the list
        /// becomes A, B, C.
        /// </summary>
        private static void GatherGridWrappersRecursivly(List<IGrid> gridWrappers, ISplitElement e)
        {
            if (e is ISplitContainer)
            {
                var c = (ISplitContainer)e;
                GatherGridWrappersRecursivly(gridWrappers, c.First);
                GatherGridWrappersRecursivly(gridWrappers, c.Second);
                return;
            }
            if (e is IGrid)
                gridWrappers.Add((IGrid)e);
        }

    }
}
