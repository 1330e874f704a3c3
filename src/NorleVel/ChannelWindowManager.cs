/*
 * Builds, once at construction, a table of pixel layouts for 266-pixel-wide channel display
 * windows and looks them up by window specification. The constructor calls AddWindows for each IO
 * type, source process and utility combination. AddWindows steps the shared Spec through the
 * E_WINDOW_SIZE values, calls CreateWindowDesign to fill the shared scratch Layout, and stores a
 * copy of both as a WindowConfig. CreateWindowDesign branches on IO type, then on collapsed,
 * expanded or normal size and on utility; each size method sets sizes and visibility flags, then
 * walks the shared position field across and down the window to place each item. Spec, Layout,
 * size and position are reused, so any field a design method does not assign keeps the previous
 * design's value, and that value is copied into the stored entry. GetWindowConfig returns the
 * first stored layout whose spec matches, or null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace NorleVel
{   
    /// <summary>
    /// Holds the static size tables and the enums used to index them, plus the per-instance
    /// configuration list. That list is filled only by the constructor, so lookups work only on a
    /// constructed instance.
    /// </summary>
    public class ChannelWindowManager
    {          
        /// <summary>
        /// Ordered like MaximisedWindowSizes: for i from 1 to 5, entry i equals the WindowHeight of
        /// MaximisedWindowSizes[i]. For example, index 2 gives 325, the WindowExpanded1of3 height.
        /// Index 0 holds 401, while WindowHeight gives 397 for WindowFullSize.
        /// </summary>
        static public int[] MaximumHeight = { 401, 363, 325, 288, 250, 212 };

        /// <summary>
        /// Ordered like NormalWindowSizes: index 1 is 199 (WindowNormal1of2) down to index 5, which
        /// is 65 (WindowNormal1of6). These match WindowHeight entries 5 down to 1.
        /// </summary>
        static public int[] NormalHeight = { 401, 199, 132, 99, 78, 65 };

        /// <summary>
        /// Index 0 is 401, as in the other two tables; every other entry is 36, the WindowCollapsed
        /// height in WindowHeight.
        /// </summary>
        static public int[] MinimumHeight = { 401, 36, 36, 36, 36, 36 };

        /// <summary>
        /// Height in pixels for each E_WINDOW_SIZE, read as WindowHeight[(int)Spec.WindowSize] by
        /// both design entry points, so its 13 entries must stay in the enum's numeric order. For
        /// example, WindowNormal1of3 (4) gives 132 and WindowHidden (12) gives 0.
        /// </summary>
        private int[] WindowHeight = {  36,      // Collapsed
                                        65,     // Normal 1 of 6
                                        78,     // Normal 1 of 5
                                        99,     // Normal 1 of 4
                                        132,    // Normal 1 of 3
                                        199,    // Normal 1 of 2
                                        212,    // Maximised 1 of 6
                                        250,    // Maximised 1 of 5
                                        288,    // Maximised 1 of 4
                                        325,    // Maximised 1 of 3
                                        363,    // Maximised 1 of 2
                                        397,     // Full size
                                        0 };

        /// <summary>
        /// Each value is a distinct power of two, so options combine with | and are tested with
        /// &amp;; None is the empty set. The two enums below follow the same scheme.
        /// </summary>
        [Flags]
        public enum E_SECONDARY_ENABLED : int
        {
            None = 0x00,
            CJ = 0x01,
            Trigger = 0x02,
            SensorType = 0x04,
            SensorMode = 0x08
        }

        [Flags]
        public enum E_PROCESSES_ENABLED : int
        {
            None = 0x00,
            Tare = 0x01,
            Flow = 0x02,
            Filter = 0x04,
            Scaling = 0x08,
            Alarm = 0x10
        }

        [Flags]
        public enum E_UTILITIES_ENABLED : int
        {
            None = 0x00,
            MaxMin = 0x01,
            LeakTest = 0x02,
            SwitchTest = 0x04,
            ReliefValve = 0x08
        }

        /// <summary>
        /// The numeric values carry meaning: AddWindows loops over 6 to 10 for expanded sizes and 0
        /// to 5 for normal ones, and WindowHeight and E_Num_Win are indexed by the cast value.
        /// Inserting or reordering members therefore shifts all of them.
        /// </summary>
        public enum E_WINDOW_SIZE:int
        {
            WindowCollapsed = 0x00,
            WindowNormal1of6 = 0x01,
            WindowNormal1of5 = 0x02,
            WindowNormal1of4 = 0x03,
            WindowNormal1of3 = 0x04,
            WindowNormal1of2 = 0x05,
            WindowExpanded1of6 = 0x06,
            WindowExpanded1of5 = 0x07,
            WindowExpanded1of4 = 0x08,
            WindowExpanded1of3 = 0x09,
            WindowExpanded1of2 = 0x0A,
            WindowFullSize = 0x0B, // Fills the screen.
            /// <summary>
            /// The only size whose WindowHeight entry is 0. No size-specific design method has a
            /// case for it, so only the shared setup steps run and the rest of Layout is left from
            /// the previous design.
            /// </summary>
            WindowHidden = 0x0C,   // FOR CHANNEL STATUS WINDOW MANAGER ONLY... Total hidden only.
            /// <summary>
            /// Equals 13, the count of sizes before it, because the values start at 0 and run
            /// without gaps.
            /// </summary>
            NumWindowSizes  // Should always be the last value.
        }

        /// <summary>
        /// Indexed by (int)E_WINDOW_SIZE, with one entry for each size before NumWindowSizes. Each
        /// "1ofM" size maps to its M; for example, WindowExpanded1of4 (8) gives 4, and
        /// WindowFullSize gives 1.
        /// </summary>
        public static int[] E_Num_Win = {0,6,5,4,3,2,6,5,4,3,2,1,12};

        /// <summary>
        /// Expanded sizes from full size down to one sixth, the same order MaximumHeight uses.
        /// MaximisedWindowSizes[3] is WindowExpanded1of4, whose WindowHeight is 288, and
        /// MaximumHeight[3] is also 288.
        /// </summary>
        public static E_WINDOW_SIZE[] MaximisedWindowSizes = { E_WINDOW_SIZE.WindowFullSize,
                                                               E_WINDOW_SIZE.WindowExpanded1of2,
                                                               E_WINDOW_SIZE.WindowExpanded1of3,
                                                               E_WINDOW_SIZE.WindowExpanded1of4,
                                                               E_WINDOW_SIZE.WindowExpanded1of5,
                                                               E_WINDOW_SIZE.WindowExpanded1of6 };

        /// <summary>
        /// Normal counterpart of MaximisedWindowSizes, in the same order. NormalWindowSizes[2] is
        /// WindowNormal1of3, which has height 132 both in WindowHeight and in NormalHeight[2].
        /// </summary>
        public static E_WINDOW_SIZE[] NormalWindowSizes = { E_WINDOW_SIZE.WindowFullSize,
                                                            E_WINDOW_SIZE.WindowNormal1of2,
                                                            E_WINDOW_SIZE.WindowNormal1of3,
                                                            E_WINDOW_SIZE.WindowNormal1of4,
                                                            E_WINDOW_SIZE.WindowNormal1of5,
                                                            E_WINDOW_SIZE.WindowNormal1of6 };
       

        /// <summary>
        /// Key describing which layout is wanted. GetWindowConfig picks a stored layout through
        /// Equals, so changing the fields Equals compares changes which entry a lookup returns.
        /// </summary>
        public class WindowSpec
        {
            /// <summary>
            /// Defaults to a collapsed, non-expanded measure window with no utility and no source
            /// process. The extra button is null and FixedType is false.
            /// </summary>
            public WindowSpec()
            {
                WindowSize = E_WINDOW_SIZE.WindowCollapsed;
                Expanded = false;
                IoType = E_IO_TYPE.IO_MEASURE;
                Utility = E_UTILITY_TYPE.None;
                ProcessType = E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NULL;
                ExtraButtonType = null;
                FixedType = false;
            }

            /// <summary>
            /// The bCanResize argument is stored in Expanded. Equals and CreateWindowDesign use
            /// that flag to choose between the expanded and normal layouts.
            /// </summary>
            public WindowSpec(E_WINDOW_SIZE eWindowSize,
                              bool bCanResize,
                              E_IO_TYPE eIoType,
                              E_UTILITY_TYPE eUtility,
                              E_SOURCE_PROCESS_TYPE eProcessType)
            {
                WindowSize = eWindowSize;
                Expanded = bCanResize;
                IoType = eIoType;
                Utility = eUtility;
                ProcessType = eProcessType;

                ExtraButtonType = null;
                FixedType = false;
            }

            /// <summary>
            /// Same as the five-argument form with ProcessType fixed to SOURCE_PROC_NULL, the value
            /// the constructor uses for every measure window entry.
            /// </summary>
            public WindowSpec(E_WINDOW_SIZE eWindowSize,
                              bool bCanResize,
                              E_IO_TYPE eIoType,
                              E_UTILITY_TYPE eUtility)
            {
                WindowSize = eWindowSize;
                Expanded = bCanResize;
                IoType = eIoType;
                Utility = eUtility;
                ProcessType = E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NULL;

                ExtraButtonType = null;
                FixedType = false;
            }


            public E_WINDOW_SIZE WindowSize;
            public bool Expanded;
            public E_IO_TYPE IoType;
            public E_UTILITY_TYPE Utility;
            public E_SOURCE_PROCESS_TYPE ProcessType;
            /// <summary>
            /// Copied into each WindowConfig but, like FixedType, not compared by Equals, so specs
            /// that differ only in these two fields still match.
            /// </summary>
            public Welvirix.Controls.ChannelWindowButton ExtraButtonType;
            public bool FixedType;

            /// <summary>
            /// Matches field by field on WindowSize, Expanded, IoType, Utility and ProcessType. The
            /// argument is cast directly, so null raises NullReferenceException and any other type
            /// raises InvalidCastException. GetWindowConfig passes the caller's WinSpec here
            /// unchanged.
            /// </summary>
            public override bool Equals(object obj)
            {
                WindowSpec ws = (WindowSpec)obj;
                return ((WindowSize == ws.WindowSize) &&
                        (Expanded == ws.Expanded) &&
                        (IoType == ws.IoType) &&
                        (Utility == ws.Utility) &&
                        (ProcessType == ws.ProcessType));
            }
        }

        /// <summary>
        /// Filled only by the constructor through AddWindows: 14 entries per call, 196 for its 14
        /// calls. GetWindowConfig searches it in insertion order, so the first of any equal specs
        /// wins.
        /// </summary>
        private List<WindowConfig> WindowConfigArray = new List<WindowConfig>();

    
        /// <summary>
        /// Pixel geometry for one window design: the overall size, which elements show, each
        /// element's size, and each element's top-left position within the window. Design methods
        /// fill the shared instance, and WindowConfig copies it field by field.
        /// </summary>
        public class WindowLayout
        {
            /// <summary>
            /// Set to 266 wide, with the WindowHeight entry for the size as height, before any
            /// positions are computed. The collapsed design reads its width.
            /// </summary>
            public Size WindowSize; // Maximum size of each window.
            
            /// <summary>
            /// Copied from Spec.Expanded by the design entry points; the design methods branch on
            /// this copy rather than on Spec.
            /// </summary>
            public bool Expanded;
            /// <summary>
            /// Each Visible flag says whether an element shows. The matching position is sometimes
            /// computed even when the flag is false, for example ResultsDataPosition in the normal
            /// source layouts.
            /// </summary>
            public bool CaptionVisible;
            public bool TaskIconVisible;
            public bool ProcessIconsVisible;
            public bool SwitchStateVisible;
            public bool SecondaryReadingVisible;
            public bool FullScaleVisible;
            public bool UnitsVisible;
            public bool UtilityResultsVisible;

            /// <summary>
            /// These are Size structs, so assigning one copies its value. Some methods then adjust
            /// Width in place, as CreateMeasureUtilsWindow does with CaptionSize and
            /// MainReadingSize.
            /// </summary>
            public Size CaptionSize;
            public Size SecondaryReadingSize;
            public Size MainReadingSize;
            public Size UnitsSize;
            public Size FullScaleSize;
            public Size ResultsDataSize;
            public Size ProcessIconsSize;
            public Size TopRowIconSize;
            public Size SwitchStateSize;
            public Size SensorTypeSize;

            // For sensor deviation indicator on full size menu operate page
            public Size CalIndicatorBarSize;
            /// <summary>
            /// The design methods never set these indicator sizes; WindowConfig gives every stored
            /// layout the same fixed values.
            /// </summary>
            public Size PercentSpanTxtSize;
            public Size UpperSpanToleranceSize;
            public Size LowerSpanToleranceSize;
            public Size ZeroSpanToleranceSize;
            public Size IndicatorNameSize;
            public Size IndicatorArrowSize;

            /// <summary>
            /// CreateWindowDesign overwrites this initial 3 before any position is computed, and
            /// most design methods set it again. Every position step adds the current value.
            /// </summary>
            public int HorizontalSpacing = 3;
            public int VerticalSpacing = 3;

            // Item positions are relative to the paarent window..
            public Point ChannelIconPosition;
            /// <summary>
            /// Filled by walking the shared position field: each step adds the previous element's
            /// width or height plus the spacing.
            /// </summary>
            public Point DirectionIconPosition;            
            public Point CaptionPosition;
            public Point TaskIconPosition;
            public Point SwitchStatePosition;
            public Point ProcessIcon1Position;
            public Point ProcessIcon2Position;
            public Point ProcessIcon3Position;
            public Point ProcessIcon4Position;
            public Point ProcessIcon5Position;            
            public Point SecondaryReadingPosition;
            public Point SensorTypePosition;
            public Point MainReadingPosition;
            public Point FullScalePosition;
            public Point UnitsPosition;
            public Point ResultsDataPosition;            
        }

        /// <summary>
        /// Linear search in insertion order: returns the Layout of the first entry whose Spec
        /// equals WinSpec, or null if none does. The result is the stored instance, not a copy, so
        /// a caller's changes are seen by every later lookup of the same spec.
        /// </summary>
        public WindowLayout GetWindowConfig(WindowSpec WinSpec)
        {
            WindowLayout foundWindowLayout = null;
            foreach (WindowConfig windowConfig in WindowConfigArray)
            {
                // The null test covers list entries only; a null WinSpec still reaches Equals and
                // fails there.
                if (windowConfig != null && windowConfig.Spec.Equals(WinSpec))
                {
                    foundWindowLayout = windowConfig.Layout;
                    break;
                }
            }

            return foundWindowLayout;
        }

        /// <summary>
        /// Pairs a spec with its layout. Each instance owns fresh WindowSpec and WindowLayout
        /// objects, so later changes to the manager's shared scratch objects do not alter it.
        /// </summary>
        private class WindowConfig
        {
            public WindowConfig(WindowSpec WinSpec, WindowLayout WinLayout)
            {
                // Make a copy of the window specification and layout provided.            
                Spec.WindowSize            = WinSpec.WindowSize;
                // Every field is copied rather than the passed references stored, because
                // AddWindows passes the same Spec and Layout objects for every entry and changes
                // them between calls. Stored references would leave every entry showing the last
                // design.
                Spec.Expanded              = WinSpec.Expanded;
                Spec.IoType                = WinSpec.IoType;
                Spec.Utility               = WinSpec.Utility;
                Spec.ProcessType           = WinSpec.ProcessType;
                Spec.ExtraButtonType       = WinSpec.ExtraButtonType;
                Spec.FixedType             = WinSpec.FixedType;

                // Size, Point, int and bool fields are value types, so these assignments give the
                // new Layout its own copies.
                Layout.WindowSize              = WinLayout.WindowSize;
                Layout.Expanded                = WinLayout.Expanded;
                Layout.HorizontalSpacing       = WinLayout.HorizontalSpacing;
                Layout.VerticalSpacing         = WinLayout.VerticalSpacing;
                Layout.CaptionVisible          = WinLayout.CaptionVisible;
                Layout.TaskIconVisible         = WinLayout.TaskIconVisible;
                Layout.ProcessIconsVisible     = WinLayout.ProcessIconsVisible;
                Layout.SwitchStateVisible      = WinLayout.SwitchStateVisible;
                Layout.SecondaryReadingVisible = WinLayout.SecondaryReadingVisible;
                Layout.FullScaleVisible        = WinLayout.FullScaleVisible;
                Layout.UnitsVisible            = WinLayout.UnitsVisible;
                Layout.UtilityResultsVisible   = WinLayout.UtilityResultsVisible;

                Layout.CaptionSize         = WinLayout.CaptionSize;
                Layout.SensorTypeSize      = WinLayout.SensorTypeSize;
                Layout.SecondaryReadingSize = WinLayout.SecondaryReadingSize;
                Layout.MainReadingSize     = WinLayout.MainReadingSize;
                Layout.UnitsSize           = WinLayout.UnitsSize;
                Layout.FullScaleSize       = WinLayout.FullScaleSize;
                Layout.ResultsDataSize     = WinLayout.ResultsDataSize;
                Layout.ProcessIconsSize    = WinLayout.ProcessIconsSize;
                Layout.TopRowIconSize      = WinLayout.TopRowIconSize;
                
                Layout.ChannelIconPosition      = WinLayout.ChannelIconPosition;
                Layout.DirectionIconPosition    = WinLayout.DirectionIconPosition;
                Layout.MainReadingPosition      = WinLayout.MainReadingPosition;
                Layout.SwitchStatePosition      = WinLayout.SwitchStatePosition;
                Layout.CaptionPosition          = WinLayout.CaptionPosition;
                Layout.TaskIconPosition         = WinLayout.TaskIconPosition;
                Layout.ProcessIcon1Position     = WinLayout.ProcessIcon1Position;
                Layout.ProcessIcon2Position     = WinLayout.ProcessIcon2Position;
                Layout.ProcessIcon3Position     = WinLayout.ProcessIcon3Position;
                Layout.ProcessIcon4Position     = WinLayout.ProcessIcon4Position;
                Layout.ProcessIcon5Position     = WinLayout.ProcessIcon5Position;
                Layout.FullScalePosition        = WinLayout.FullScalePosition;
                Layout.UnitsPosition            = WinLayout.UnitsPosition;
                Layout.SecondaryReadingPosition = WinLayout.SecondaryReadingPosition;
                Layout.ResultsDataPosition      = WinLayout.ResultsDataPosition;
                Layout.SwitchStateSize          = WinLayout.SwitchStateSize;
                Layout.SensorTypePosition       = WinLayout.SensorTypePosition;
                
                // The indicator sizes are fixed here for every entry instead of being copied from
                // the design.
                Layout.CalIndicatorBarSize = new System.Drawing.Size(250, 30);
                Layout.IndicatorArrowSize = new System.Drawing.Size(15, 15);
                Layout.PercentSpanTxtSize = new System.Drawing.Size(90, 20);
                Layout.ZeroSpanToleranceSize = new System.Drawing.Size(25, 15);
                Layout.IndicatorNameSize = new System.Drawing.Size(75, 15);
                Layout.UpperSpanToleranceSize = new System.Drawing.Size(50, 15);
                Layout.LowerSpanToleranceSize = new System.Drawing.Size(50, 15);
            }

            /// <summary>
            /// Initialised before the constructor body runs, so the copies above have objects to
            /// write into.
            /// </summary>
            public WindowSpec Spec = new WindowSpec();
            public WindowLayout Layout = new WindowLayout();
        }
        
        /// <summary>
        /// Scratch spec reused for every entry. AddWindows sets the IO type, utility and process
        /// type; CreateWindowDesign sets the size and expanded flag before each design.
        /// </summary>
        private WindowSpec Spec = new WindowSpec();
        /// <summary>
        /// Scratch layout written by all design methods. It is never cleared, so fields a design
        /// does not set keep the previous design's values.
        /// </summary>
        private WindowLayout Layout = new WindowLayout();
    
	    /// <summary>
	    /// Scratch size, used only to set Layout.WindowSize.
	    /// </summary>
	    private Size size;
	    /// <summary>
	    /// Running cursor for positions: each design method sets X and Y, assigns the cursor to a
	    /// position field, then advances it. The order of steps within a method therefore defines
	    /// the layout.
	    /// </summary>
	    private Point position;

        /// <summary>
        /// Builds the whole layout table. Every combination a caller looks up must be listed here,
        /// since GetWindowConfig returns null for anything else.
        /// </summary>
        public ChannelWindowManager()
        {
            // Normal size window, maximised or not, one of each IO / process / utility combination..
            AddWindows(E_IO_TYPE.IO_MEASURE, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NULL, E_UTILITY_TYPE.None);
            AddWindows(E_IO_TYPE.IO_MEASURE, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NULL, E_UTILITY_TYPE.LeakTest);
            AddWindows(E_IO_TYPE.IO_MEASURE, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NULL, E_UTILITY_TYPE.MaxMin);
            AddWindows(E_IO_TYPE.IO_MEASURE, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NULL, E_UTILITY_TYPE.SwitchTest);
            AddWindows(E_IO_TYPE.IO_MEASURE, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NULL, E_UTILITY_TYPE.ReliefValve);

            // Source combinations. The source design methods read ProcessType only to test for
            // SOURCE_PROC_RAMP combined with SwitchTest.
            AddWindows(E_IO_TYPE.IO_SOURCE, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NULL, E_UTILITY_TYPE.None);
            AddWindows(E_IO_TYPE.IO_SOURCE, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NUDGE, E_UTILITY_TYPE.None);
            AddWindows(E_IO_TYPE.IO_SOURCE, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_PC_STEP, E_UTILITY_TYPE.None);
            AddWindows(E_IO_TYPE.IO_SOURCE, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_DEFINED_STEP, E_UTILITY_TYPE.None);
            AddWindows(E_IO_TYPE.IO_SOURCE, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_DEFINED_STEP, E_UTILITY_TYPE.None);
            AddWindows(E_IO_TYPE.IO_SOURCE, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_SPANCHECK, E_UTILITY_TYPE.None);
            AddWindows(E_IO_TYPE.IO_SOURCE, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP, E_UTILITY_TYPE.None);
            // The only combination for which CreateSourceWindow sets SwitchStateVisible and
            // UtilityResultsVisible before dispatching; the expanded source layouts then reserve a
            // results row.
            AddWindows(E_IO_TYPE.IO_SOURCE, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP, E_UTILITY_TYPE.SwitchTest);

            // Nudge utility test with switch...
            AddWindows(E_IO_TYPE.IO_SOURCE, E_SOURCE_PROCESS_TYPE.SOURCE_PROC_NUDGE, E_UTILITY_TYPE.SwitchTest);
        }

        /// <summary>
        /// Adds 14 entries for one IO, process and utility combination: five expanded sizes, six
        /// normal sizes starting with collapsed, full size both not expanded and expanded, and
        /// hidden.
        /// </summary>
        private void AddWindows(E_IO_TYPE eIoSource, E_SOURCE_PROCESS_TYPE eSourceProcessType, E_UTILITY_TYPE eUtilityType)
        {
            // These three Spec fields stay fixed for the whole call, because CreateWindowDesign
            // writes only WindowSize and Expanded.
            Spec.IoType = eIoSource;
            Spec.Utility = eUtilityType;
            Spec.ProcessType = eSourceProcessType;

            // Maximised windows...
            for (int iCount = (int)E_WINDOW_SIZE.WindowExpanded1of6;
                     iCount <= (int)E_WINDOW_SIZE.WindowExpanded1of2;
                     iCount++)
            {
                // Design first, then copy: WindowConfig snapshots Spec and Layout as they are now,
                // and the next iteration overwrites both.
                CreateWindowDesign((E_WINDOW_SIZE)iCount, true);

                WindowConfigArray.Add(new WindowConfig(Spec, Layout));
            }


            // Normal-sized windows...
            for (int iCount = (int)E_WINDOW_SIZE.WindowCollapsed;
                     iCount <= (int)E_WINDOW_SIZE.WindowNormal1of2;
                     iCount++)
            {
                // Starts at WindowCollapsed (0), so the collapsed design is stored with Expanded
                // false. That design reads Layout.WindowSize, which the design entry point sets
                // just before.
                CreateWindowDesign((E_WINDOW_SIZE)iCount, false);

                WindowConfigArray.Add(new WindowConfig(Spec, Layout));
            }


            // Full size as a normal window. The measure and source paths have a WindowFullSize
            // case only in their normal branches.
            CreateWindowDesign(E_WINDOW_SIZE.WindowFullSize, false);
            WindowConfigArray.Add(new WindowConfig(Spec, Layout));

            // Full size window (maximised).
            CreateWindowDesign(E_WINDOW_SIZE.WindowFullSize, true);
            // With Expanded true, no expanded branch has a WindowFullSize case. This entry keeps
            // the positions just computed for the non-expanded full size, while the shared setup
            // resets some sizes, spacing and flags.
            WindowConfigArray.Add(new WindowConfig(Spec, Layout));

            // Hidden window (Channel Status window only)
            CreateWindowDesign(E_WINDOW_SIZE.WindowHidden, false);
            // WindowHidden has height 0 and no size-specific case, so its layout comes from the
            // shared setup plus whatever the previous design left.
            WindowConfigArray.Add(new WindowConfig(Spec, Layout));
        }


        /// <summary>
        /// Single-row layout used for WindowCollapsed by both the measure and source paths: channel
        /// icon, direction icon, main reading, then a task icon or switch state at the right edge.
        /// It reads Layout.WindowSize, so the caller must set that first.
        /// </summary>
        private void CreateCollapsedWindowDesign()
        {            
            Layout.Expanded = false;

            Layout.CaptionVisible = false;
            Layout.ProcessIconsVisible = false;
            Layout.SecondaryReadingVisible = false;
            Layout.FullScaleVisible = false;
            Layout.UnitsVisible = false;
            Layout.UtilityResultsVisible = false;
            
            int HorizontalPadding = 3;
            int VerticalPadding = 3;

            // 28 is button height...
            Layout.HorizontalSpacing = HorizontalPadding;
            Layout.VerticalSpacing = VerticalPadding;

            // With padding and spacing 3: channel icon at (3,3), direction icon at 3+3+28 = 34,
            // main reading at 34+3+28 = 65.
            position.X = HorizontalPadding;
            position.Y = VerticalPadding;
            Layout.ChannelIconPosition = position;
            position.X += Layout.HorizontalSpacing + 28;
            Layout.DirectionIconPosition = position;

            // 266 - 84 - 5*3 = 167, which fills the row exactly: 3+28+3+28+3+167+3+28+3 = 266.
            Layout.MainReadingSize.Width = Layout.WindowSize.Width - 84 - (5 * Layout.HorizontalSpacing);
            Layout.MainReadingSize.Height = 28;
            position.X += Layout.HorizontalSpacing + 28;
            Layout.MainReadingPosition = position;

            // Right-hand slot at 266 - 28 - 3 = 235, leaving 3 pixels after a 28-pixel item.
            position.X = Layout.WindowSize.Width - 28 - Layout.HorizontalSpacing;

            if (Spec.Utility == E_UTILITY_TYPE.SwitchTest)
            {
                Layout.SwitchStateVisible = true;
                Layout.TaskIconVisible = false;

                // !! this size may depend on speed selected (alias, two strings)...
                Layout.SwitchStateSize = new Size(27, 14);

                // Centres the switch state vertically: (36 - 14) / 2 = 11 for the 36-pixel
                // collapsed height.
                position.Y = (Layout.WindowSize.Height - Layout.SwitchStateSize.Height) / 2;
                Layout.SwitchStatePosition = position;
            }
            else
            {
                Layout.SwitchStateVisible = false;
                Layout.TaskIconVisible = true;

                // position.Y is still 3 from above, so the task icon sits at (235, 3).
                Layout.TaskIconPosition = position;
            }
        }

        /// <summary>
        /// Shared entry for one design: resets both spacings, records the size and expanded flag in
        /// the shared Spec, then hands off by IO type.
        /// </summary>
        private void CreateWindowDesign(E_WINDOW_SIZE eWinSize, bool bMaximised)
        {
            // Reset before each design so spacing changed by the previous design does not carry
            // into sizes that do not set their own.
            Layout.VerticalSpacing = 3;
            Layout.HorizontalSpacing = Layout.VerticalSpacing;
            Spec.WindowSize = eWinSize;
            Spec.Expanded = bMaximised;

            // For any other IO type, Layout stays as the previous design left it, and AddWindows
            // still stores a copy.
            switch (Spec.IoType)
            {
                case (E_IO_TYPE.IO_MEASURE):
                    CreateMeasureWindowDesign();
                    break;

                case (E_IO_TYPE.IO_SOURCE):
                    CreateSourceWindowDesign();
                    break;

                default:
                    // Do nothing...
                    break;
            }
        }

        /// <summary>
        /// Sets what every measure design shares: width 266, height from WindowHeight, the expanded
        /// flag and a default switch state size. It then picks a design by collapsed state and
        /// utility.
        /// </summary>
        private void CreateMeasureWindowDesign()
        {
            size.Width = 266;
            // For example, WindowNormal1of4 (3) gives 99 and WindowHidden gives 0.
            size.Height = WindowHeight[(int)Spec.WindowSize];
            Layout.WindowSize = size;            
            Layout.Expanded = Spec.Expanded;            
            Layout.ProcessIconsVisible = false;
            // Default switch state size. The collapsed and switch-test paths replace it with
            // 27x14; the full-size measure layout with a utility relies on this default.
            Layout.SwitchStateSize = new Size(54, 28);

            // Collapsed windows ignore the utility apart from SwitchTest, which the collapsed
            // design checks itself.
            if (Spec.WindowSize == E_WINDOW_SIZE.WindowCollapsed)
            {
                CreateCollapsedWindowDesign();
                return;
            }
                        
            // LeakTest gets four results lines, MaxMin and ReliefValve three, and SwitchTest three
            // plus the switch state. None uses the layout without a results area.
            switch (Spec.Utility)
            {
                case (E_UTILITY_TYPE.LeakTest):
                    CreateMeasureUtilsWindow(4, false);
                    break;

                case (E_UTILITY_TYPE.MaxMin):
                case (E_UTILITY_TYPE.ReliefValve):
                    CreateMeasureUtilsWindow(3, false);
                    break;
                    
                case (E_UTILITY_TYPE.None):
                    CreateMeasureNoUtilsWindow();
                    break;

                case (E_UTILITY_TYPE.SwitchTest):
                    CreateMeasureUtilsWindow(3, true);
                    break;
            }
        }

        /// <summary>
        /// Measure layout without utility results: sets the shared sizes and visibility, then
        /// dispatches by size. Each size method overrides the spacing and some of these flags.
        /// </summary>
        private void CreateMeasureNoUtilsWindow()
        {
            // Set up common layout parameters...
            Layout.HorizontalSpacing = 2;            
            Layout.TopRowIconSize = new Size(28, 28);
            // The size methods that place a caption set its width again.
            Layout.CaptionSize = new Size(175, 28);
            

            Layout.CaptionVisible = true;
            Layout.SecondaryReadingVisible = true;
            Layout.UnitsVisible = true;
            Layout.FullScaleVisible = true;
            Layout.ProcessIconsVisible = true;            
            Layout.SwitchStateVisible = false;
            Layout.UtilityResultsVisible = false;            

            if (Layout.Expanded == true)
            {
                Layout.TaskIconVisible = false;
                
                // Only the five expanded sizes have cases; WindowFullSize and WindowHidden with
                // Expanded true fall through and keep the previous positions.
                switch (Spec.WindowSize)
                {
                    case (E_WINDOW_SIZE.WindowExpanded1of6):
                        CreateMeasureNoUtilsWindowExpanded1of6();
                        break;

                    case (E_WINDOW_SIZE.WindowExpanded1of5):
                        CreateMeasureNoUtilsWindowExpanded1of5();
                        break;

                    case (E_WINDOW_SIZE.WindowExpanded1of4):
                    case (E_WINDOW_SIZE.WindowExpanded1of3):
                    case (E_WINDOW_SIZE.WindowExpanded1of2):
                        CreateMeasureNoUtilsWindowExpanded();
                        break;
                }

                return;
            }
            else
            {
                // The Normal1of6 to Normal1of3 methods called below set this back to false. The
                // method shared with Normal1of2 and full size leaves it true.
                Layout.TaskIconVisible = true;

                switch (Spec.WindowSize)
                {
                    case (E_WINDOW_SIZE.WindowNormal1of6):
                        CreateMeasureNoUtilsWindowNormal1of6();
                        break;

                    case (E_WINDOW_SIZE.WindowNormal1of5):
                        CreateMeasureNoUtilsWindowNormal1of5();
                        break;
                    
                    case (E_WINDOW_SIZE.WindowNormal1of4):
                       CreateMeasureNoUtilsWindowNormal1of4();
                       break;

                    case (E_WINDOW_SIZE.WindowNormal1of3):
                        CreateMeasureNoUtilsWindowNormal1of3();
                        break;

                    // The half-height normal window and the normal full size reuse the expanded
                    // layout. Its last row ends at 182 pixels, inside the 199-pixel
                    // WindowNormal1of2 height.
                    case (E_WINDOW_SIZE.WindowNormal1of2):
                    case (E_WINDOW_SIZE.WindowFullSize):
                        CreateMeasureNoUtilsWindowExpanded();
                        break;                    
                }
            }
        }

        /// <summary>
        /// Four rows for the one-third normal window: icons and caption; process icons with sensor
        /// type and secondary reading; main reading; full scale with units. Padding is 2,
        /// horizontal spacing 1 and vertical spacing 2.
        /// </summary>
        private void CreateMeasureNoUtilsWindowNormal1of3()
        {
	        // setup parameters...
	        int HPadding = 2;
            int VPadding = 2;
             
            Layout.HorizontalSpacing = 1;
            Layout.VerticalSpacing = 2;

            
            Layout.ProcessIconsVisible = true;
            Layout.SecondaryReadingVisible = true;
            Layout.FullScaleVisible = true;
            Layout.UnitsVisible = true;
            Layout.SwitchStateVisible = false;
            Layout.TaskIconVisible = false;
            Layout.UtilityResultsVisible = false;

            
            Layout.CaptionVisible = true;

            // Gets too complicated to ensure the items layout correctly using heights alone.
            Layout.TopRowIconSize = new Size(28, 28);
            Layout.CaptionSize = new Size(175, 28);

            Layout.ProcessIconsSize = new Size(18, 18);
            Layout.SecondaryReadingSize = new Size(81, 19);
            Layout.MainReadingSize = new Size(260, 55);
            Layout.FullScaleSize = new Size(129, 16);

            // Top row: channel icon at (2,2), direction icon at 2+28+1 = 31, caption at 31+28+1 =
            // 60.
            position.X = HPadding;
            position.Y = VPadding;
            Layout.ChannelIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.DirectionIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.CaptionPosition = position;

            Layout.SensorTypeSize = Layout.SecondaryReadingSize;

            // Second row at Y = 2+28+2 = 32. Five 18-pixel process icons sit at X 2, 21, 40, 59
            // and 78, the sensor type at 97, and the secondary reading at 97+81+1 = 179, ending at
            // 260.
            position.X = HPadding;
            position.Y += Layout.TopRowIconSize.Height + Layout.VerticalSpacing;

            Layout.ProcessIcon1Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon2Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon3Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon4Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon5Position = position;

            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.SensorTypePosition = position;

            position.X += Layout.SensorTypeSize.Width + Layout.HorizontalSpacing;
            Layout.SecondaryReadingPosition = position;

            
            // Main reading at Y = 32+19+2 = 53.
            position.X = HPadding;
            position.Y += Layout.SecondaryReadingSize.Height + Layout.VerticalSpacing;
            Layout.MainReadingPosition = position;

            Layout.UnitsSize = Layout.FullScaleSize;

            // Full scale at Y = 53+55+2 = 110 and units at X = 2+129+1 = 132. The row ends at 126,
            // inside the 132-pixel height.
            position.X = HPadding;
            position.Y += Layout.MainReadingSize.Height + Layout.VerticalSpacing;
            Layout.FullScalePosition = position;
            position.X += Layout.FullScaleSize.Width + Layout.HorizontalSpacing;
            Layout.UnitsPosition = position;
        }

        /// <summary>
        /// Three rows for the one-quarter normal window, with process icons and secondary reading
        /// hidden. Channel icon at (2,2), direction icon at (31,2), caption at (60,2); main reading
        /// at Y = 2+28+1 = 31; full scale and units at Y = 31+46+1 = 78, ending at 92 of 99.
        /// </summary>
        private void CreateMeasureNoUtilsWindowNormal1of4()
        {
            // Setup parameters...            
            int HPadding = 2;
            int VPadding = 2;
             
            Layout.HorizontalSpacing = 1;
            Layout.VerticalSpacing = 1;
                       
            Layout.ProcessIconsVisible = false;
            Layout.SecondaryReadingVisible = false;
            Layout.FullScaleVisible = true;
            Layout.UnitsVisible = true;
            
            Layout.SwitchStateVisible = false;
            Layout.TaskIconVisible = false;
            Layout.UtilityResultsVisible = false;            

            Layout.CaptionVisible = true;
            Layout.TopRowIconSize = new Size(28, 28);
            Layout.CaptionSize = new Size(175, 28);

            Layout.MainReadingSize = new Size(260, 46);
            Layout.FullScaleSize = new Size(129, 14);

            position.X = HPadding;
            position.Y = VPadding;
            Layout.ChannelIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.DirectionIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.CaptionPosition = position;

            position.X = HPadding;
            position.Y += Layout.TopRowIconSize.Height + Layout.VerticalSpacing;
            Layout.MainReadingPosition = position;            

            Layout.UnitsSize = Layout.FullScaleSize;

            position.X = HPadding;
            position.Y += Layout.MainReadingSize.Height + Layout.VerticalSpacing;
            Layout.FullScalePosition = position;
            position.X += Layout.FullScaleSize.Width + Layout.HorizontalSpacing;
            Layout.UnitsPosition = position;
        }

        /// <summary>
        /// Two rows for the one-fifth normal window. There is no caption, the main reading shares
        /// the top row with the icons, and full scale with units sits below.
        /// </summary>
        private void CreateMeasureNoUtilsWindowNormal1of5()
        {
            // Setup parameters...            
            int HPadding = 2;
            int VPadding = 3;
             
            Layout.HorizontalSpacing = 1;
            Layout.VerticalSpacing = 3;
                        
            Layout.ProcessIconsVisible = false;
            Layout.SecondaryReadingVisible = false;
            Layout.FullScaleVisible = true;
            Layout.UnitsVisible = true;            
            Layout.SwitchStateVisible = false;
            Layout.TaskIconVisible = false;
            Layout.UtilityResultsVisible = false;
            
            Layout.CaptionVisible = false;
            Layout.TopRowIconSize = new Size(28, 28);
            
            Layout.MainReadingSize = new Size(204, 50);
            Layout.FullScaleSize = new Size(129, 16);


            position.X = HPadding;
            position.Y = VPadding;
            Layout.ChannelIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.DirectionIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            // Main reading at (60,3), 204 wide, so it ends at 264.
            Layout.MainReadingPosition = position;

            
            position.X = HPadding;
            // The next row is measured from the main reading, not from the 28-pixel icons: 3+50+3
            // = 56. It ends at 72 of 78.
            position.Y += Layout.MainReadingSize.Height + Layout.VerticalSpacing;

            Layout.UnitsSize = Layout.FullScaleSize;

            Layout.FullScalePosition = position;
            position.X += Layout.FullScaleSize.Width + Layout.HorizontalSpacing;
            Layout.UnitsPosition = position;
        }

        /// <summary>
        /// Same two-row arrangement as one fifth, with tighter numbers. Icons and main reading sit
        /// at Y = 1, the main reading is 43 high, and full scale with units sits at Y = 1+43+1 =
        /// 45, ending at 61 of 65.
        /// </summary>
        private void CreateMeasureNoUtilsWindowNormal1of6()
        {
            // Setup parameters...
            int HPadding = 2;
            int VPadding = 1;
             
 	        Layout.HorizontalSpacing = 1;
            Layout.VerticalSpacing = 1;
                               
            Layout.ProcessIconsVisible = false;
            Layout.SecondaryReadingVisible = false;
            Layout.FullScaleVisible = true;
            Layout.UnitsVisible = true;
            
            Layout.SwitchStateVisible = false;
            Layout.TaskIconVisible = false;
            Layout.UtilityResultsVisible = false;            

            Layout.CaptionVisible = false;
            Layout.TopRowIconSize = new Size(28, 28);
            
            Layout.MainReadingSize = new Size(204, 43);
            Layout.FullScaleSize = new Size(129, 16);

            position.X = HPadding;
            position.Y = VPadding;
            Layout.ChannelIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.DirectionIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.MainReadingPosition = position;

            position.X = HPadding;
            position.Y += Layout.MainReadingSize.Height + Layout.VerticalSpacing;

            Layout.UnitsSize = Layout.FullScaleSize;

            Layout.FullScalePosition = position;
            position.X += Layout.FullScaleSize.Width + Layout.HorizontalSpacing;
            Layout.UnitsPosition = position;
        }
        
        /// <summary>
        /// Expanded one-fifth measure window: sets the sizes, then delegates positioning. With
        /// padding 3 and spacing 3, the second row lands at Y = 34, the main reading at 56 and full
        /// scale at 56+79+3 = 138.
        /// </summary>
        private void CreateMeasureNoUtilsWindowExpanded1of5()
        {
	        // setup parameters...
	        int HPadding = 2;
            int VPadding = 3;

	        // setup for expanded window...		        
            Layout.HorizontalSpacing = 1;
            Layout.VerticalSpacing = 3;
            
            
            Layout.TopRowIconSize = new Size(28, 28);
            Layout.CaptionSize = new Size(175, 28);

            Layout.ProcessIconsSize = new Size(18, 18);
            Layout.SecondaryReadingSize = new Size(81, 19);
            Layout.SensorTypeSize = Layout.SecondaryReadingSize;
            
            Layout.MainReadingSize = new Size(260, 79);            
            Layout.FullScaleSize = new Size(129, 28);
            
            Layout.UnitsSize = Layout.FullScaleSize;
            
            PositionMeasureNoUtilsWindowItems(HPadding, VPadding);
        }

        /// <summary>
        /// Expanded one-sixth measure window. Padding 4 and spacing 3 place the second row at Y =
        /// 4+28+3 = 35, the 51-high main reading at 57, and full scale at 57+51+3 = 111.
        /// </summary>
        private void CreateMeasureNoUtilsWindowExpanded1of6()
        {
	        // setup parameters...
	        int HPadding = 2;
            int VPadding = 4;
             
	        // setup for expanded window...		        
            Layout.HorizontalSpacing = 1;
            Layout.VerticalSpacing = 3;
            
            
            Layout.TopRowIconSize = new Size(28, 28);
            Layout.CaptionSize = new Size(175, 28);

            Layout.ProcessIconsSize = new Size(18, 18);
            Layout.SecondaryReadingSize = new Size(81, 19);
            Layout.SensorTypeSize = Layout.SecondaryReadingSize;
            
            Layout.MainReadingSize = new Size(260, 51);
            Layout.FullScaleSize = new Size(129, 16);
            
            Layout.UnitsSize = Layout.FullScaleSize;
            
            PositionMeasureNoUtilsWindowItems(HPadding, VPadding);
        }

        /// <summary>
        /// Shared by the expanded one-quarter, one-third and one-half windows, and by the normal
        /// one-half and full-size windows. It does not set TopRowIconSize and uses the 28x28 set by
        /// its caller. With padding and vertical spacing 7, the top row is at Y 7, the second row
        /// at 42, the main reading at 68 and full scale at 154.
        /// </summary>
        private void CreateMeasureNoUtilsWindowExpanded()
        {
	        // setup parameters...
	        int HPadding = 2;
            int VPadding = 7;

	        // setup for expanded window...		        
            Layout.HorizontalSpacing = 1;
            Layout.VerticalSpacing = 7;

            Layout.CaptionSize = new Size(175, 28);            
            Layout.ProcessIconsSize = new Size(18, 18);
            Layout.SecondaryReadingSize = new Size(81, 19);
            Layout.SensorTypeSize = Layout.SecondaryReadingSize;            
            Layout.FullScaleSize = new Size(129, 28);
            Layout.MainReadingSize = new Size(260, 79);            
            Layout.UnitsSize = Layout.FullScaleSize;

            PositionMeasureNoUtilsWindowItems(HPadding, VPadding);
        }

        /// <summary>
        /// Lays out four rows from the sizes already in Layout, so every size it reads must be set
        /// first: TopRowIconSize, ProcessIconsSize, SensorTypeSize, SecondaryReadingSize,
        /// MainReadingSize and FullScaleSize. Each row starts back at hPadding.
        /// </summary>
        private void PositionMeasureNoUtilsWindowItems(int hPadding, int vPadding)
        {
            position.X = hPadding;
            position.Y = vPadding;
            Layout.ChannelIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.DirectionIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.CaptionPosition = position;

            
            // Second row below the top row: five process icons, then sensor type and secondary
            // reading, each separated by HorizontalSpacing.
            position.X = hPadding;
            position.Y += Layout.TopRowIconSize.Height + Layout.VerticalSpacing;
            Layout.ProcessIcon1Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon2Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon3Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon4Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon5Position = position;

            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.SensorTypePosition = position;
            position.X += Layout.SensorTypeSize.Width + Layout.HorizontalSpacing;
            Layout.SecondaryReadingPosition = position;

            
            // The main reading is placed below the secondary reading's height, not the process
            // icons' height.
            position.X = hPadding;            
            position.Y += Layout.SecondaryReadingSize.Height + Layout.VerticalSpacing;
            Layout.MainReadingPosition = position;

            // Units take the full-scale size, whatever the caller set before.
            Layout.UnitsSize = Layout.FullScaleSize;

            position.X = hPadding;
            position.Y += Layout.MainReadingSize.Height + Layout.VerticalSpacing;
            Layout.FullScalePosition = position;
            position.X += Layout.FullScaleSize.Width + Layout.HorizontalSpacing;
            Layout.UnitsPosition = position;
        }

        /// <summary>
        /// Measure layout with a utility. Each expanded size has its own method, which also places
        /// a results area and the top-right task icon or switch state. Normal sizes other than full
        /// size reuse the layouts without a utility, then make room at the top right.
        /// </summary>
        private void CreateMeasureUtilsWindow(int NumResultsLines, bool bSwitchTestState)
        {
            Layout.HorizontalSpacing = 2;            
            Layout.TopRowIconSize = new Size(28, 28);
            // A 201 width remains only where no size method runs; every size case below sets its
            // own caption width.
            Layout.CaptionSize = new Size(201, 28);

            Layout.CaptionVisible          = true;
            Layout.SecondaryReadingVisible = true;
            Layout.UnitsVisible            = true;
            Layout.FullScaleVisible        = true; 
            Layout.ProcessIconsVisible     = true;

            bool bAllDone;
           
            if (Layout.Expanded)
            {
                Layout.SwitchStateVisible = bSwitchTestState;
                Layout.TaskIconVisible = !bSwitchTestState;
                // Callers pass 3 or 4, so expanded measure windows with a utility always show the
                // results area.
                Layout.UtilityResultsVisible = (NumResultsLines > 0);

                switch (Spec.WindowSize)
                {
                    case (E_WINDOW_SIZE.WindowExpanded1of6):
                        CreateMeasureUtilsWindowExpanded1of6(NumResultsLines, bSwitchTestState);
                        break;

                    case (E_WINDOW_SIZE.WindowExpanded1of5):
                        CreateMeasureUtilsWindowExpanded1of5(NumResultsLines, bSwitchTestState);
                        break;

                    case (E_WINDOW_SIZE.WindowExpanded1of4):
                        CreateMeasureUtilsWindowExpanded1of4(NumResultsLines, bSwitchTestState);
                        break;

                    case (E_WINDOW_SIZE.WindowExpanded1of3):
                        CreateMeasureUtilsWindowExpanded1of3(NumResultsLines, bSwitchTestState);
                        break;

                    case (E_WINDOW_SIZE.WindowExpanded1of2):
                        CreateMeasureUtilsWindowExpanded1of2(NumResultsLines, bSwitchTestState);
                        break;
                }

                return;
            }
            else
            {
                // Normal measure windows do not show utility results; the full-size method turns
                // them back on itself.
                Layout.UtilityResultsVisible = false;                

                // Stays true for the layouts borrowed from the no-utility methods, which still
                // need a top-right slot; full size places its own.
                bAllDone = true;

                switch (Spec.WindowSize)
                {
                    case (E_WINDOW_SIZE.WindowNormal1of6):
                        CreateMeasureNoUtilsWindowNormal1of6();                        
                        break;

                    case (E_WINDOW_SIZE.WindowNormal1of5):
                        CreateMeasureNoUtilsWindowNormal1of5();                        
                        break;

                    case (E_WINDOW_SIZE.WindowNormal1of4):
                        CreateMeasureNoUtilsWindowNormal1of4();                        
                        break;

                    case (E_WINDOW_SIZE.WindowNormal1of3):
                        CreateMeasureNoUtilsWindowNormal1of3();                        
                        break;

                    case (E_WINDOW_SIZE.WindowNormal1of2):
                        CreateMeasureNoUtilsWindowExpanded();
                        break;

                    case (E_WINDOW_SIZE.WindowFullSize):
                        CreateMeasureUtilsWindowFullSize(bSwitchTestState);
                        bAllDone = false;
                        break;
                }

                if (bAllDone == true)
                {
                    if (Layout.CaptionVisible == true)
                    {
                        // Narrows the caption by one 28-pixel icon and a gap. For one third: 175 -
                        // (1+28) = 146, so the slot starts at 60+146+1 = 207 and the icon ends at
                        // 235.
                        Layout.CaptionSize.Width -= (Layout.HorizontalSpacing + Layout.TopRowIconSize.Width);
                        position = Layout.CaptionPosition;
                        position.X += (Layout.CaptionSize.Width + Layout.HorizontalSpacing);
                    }
                    else
                    {
                        // Without a caption, the main reading gives up the space instead. For one
                        // fifth: 204 - 29 = 175, putting the slot at 60+175+1 = 236.
                        Layout.MainReadingSize.Width -= (Layout.HorizontalSpacing + Layout.TopRowIconSize.Width);
                        position = Layout.MainReadingPosition;
                        position.X += (Layout.MainReadingSize.Width + Layout.HorizontalSpacing);
                    }

                    if (bSwitchTestState == true)
                    {
                        Layout.SwitchStateVisible = true;
                        Layout.TaskIconVisible = false;

                        // !! this size may depend on speed selected (alias, two strings)...
                        Layout.SwitchStateSize = new Size(27, 14);

                        // Centres the 14-pixel switch state on the 28-pixel top row: Y = 2 +
                        // (28-14)/2 = 9 for one third.
                        position.Y = Layout.ChannelIconPosition.Y + ((Layout.TopRowIconSize.Height - 14) / 2);
                        Layout.SwitchStatePosition = position;
                    }
                    else
                    {
                        Layout.SwitchStateVisible = false;
                        Layout.TaskIconVisible = true;

                        Layout.TaskIconPosition = position;
                    }
                }
            }            
        }

        /// <summary>
        /// Produces the same sizes and positions as CreateMeasureNoUtilsWindowNormal1of3: top row
        /// at Y 2, second row at 32, main reading at 53, full scale at 110.
        /// </summary>
        private void CreateMeasureUtilsWindowNormal1of3(int NumResultsLines, bool bSwitchTestState)
        {
            // setup parameters...
	        int HPadding = 2;
            int VPadding = 2;
            
            Layout.HorizontalSpacing = 1;
            Layout.VerticalSpacing = 2;
           
            Layout.ProcessIconsVisible = true;
            Layout.SecondaryReadingVisible = true;
            Layout.FullScaleVisible = true;
            Layout.UnitsVisible = true;
            Layout.SwitchStateVisible = false;
            Layout.TaskIconVisible = false;
            Layout.UtilityResultsVisible = false;            
        
            Layout.CaptionVisible = true;
            Layout.TopRowIconSize = new Size(28, 28);
            Layout.CaptionSize = new Size(175, 28);

            Layout.ProcessIconsSize = new Size (18, 18);
            Layout.SecondaryReadingSize = new Size(81, 19);
            Layout.MainReadingSize = new Size(260, 55);
            Layout.FullScaleSize = new Size(129, 16);

            position.X = HPadding;
            position.Y = VPadding;
            Layout.ChannelIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.DirectionIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.CaptionPosition = position;
            
            Layout.SensorTypeSize = Layout.SecondaryReadingSize;

            position.X = HPadding;
            position.Y += Layout.TopRowIconSize.Height + Layout.VerticalSpacing;

            Layout.ProcessIcon1Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon2Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon3Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon4Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon5Position = position;

            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.SensorTypePosition = position;

            position.X += Layout.SensorTypeSize.Width + Layout.HorizontalSpacing;
            Layout.SecondaryReadingPosition = position;

            
            position.X = HPadding;
            position.Y += Layout.SecondaryReadingSize.Height + Layout.VerticalSpacing;
            Layout.MainReadingPosition = position;

            Layout.UnitsSize = Layout.FullScaleSize;

            position.X = HPadding;
            position.Y += Layout.MainReadingSize.Height + Layout.VerticalSpacing;
            Layout.FullScalePosition = position;
            position.X += Layout.FullScaleSize.Width + Layout.HorizontalSpacing;
            Layout.UnitsPosition = position;
        }

        /// <summary>
        /// Same sizes and positions as CreateMeasureNoUtilsWindowNormal1of4: main reading at Y 31,
        /// full scale and units at 78.
        /// </summary>
        private void CreateMeasureUtilsWindowNormal1of4(int NumResultsLines, bool bSwitchTestState)
        {        
	        // setup parameters...
	        int HPadding = 2;
            int VPadding = 2;
             
            Layout.HorizontalSpacing = 1;
            Layout.VerticalSpacing = 1;
            Layout.ProcessIconsVisible = false;
            Layout.SecondaryReadingVisible = false;
            Layout.FullScaleVisible = true;
            Layout.UnitsVisible = true;
            Layout.SwitchStateVisible = false;
            Layout.TaskIconVisible = false;
            Layout.UtilityResultsVisible = false;            

            Layout.CaptionVisible = true;
            Layout.TopRowIconSize = new Size(28, 28);
            Layout.CaptionSize = new Size(175, 28);

            Layout.MainReadingSize = new Size(260, 46);
            Layout.FullScaleSize = new Size(129, 14);

            position.X = HPadding;
            position.Y = VPadding;
            Layout.ChannelIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.DirectionIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.CaptionPosition = position;

            position.X = HPadding;
            position.Y += Layout.TopRowIconSize.Height + Layout.VerticalSpacing;
            Layout.MainReadingPosition = position;
            
            Layout.UnitsSize = Layout.FullScaleSize;

            position.X = HPadding;
            position.Y += Layout.MainReadingSize.Height + Layout.VerticalSpacing;
            Layout.FullScalePosition = position;
            position.X += Layout.FullScaleSize.Width + Layout.HorizontalSpacing;
            Layout.UnitsPosition = position;
        }

        /// <summary>
        /// Same sizes and positions as CreateMeasureNoUtilsWindowNormal1of5: main reading on the
        /// icon row at (60,3), full scale and units at Y 56.
        /// </summary>
        private void CreateMeasureUtilsWindowNormal1of5(int NumResultsLines, bool bSwitchTestState)
        {
	        // setup parameters...
	        int HPadding = 2;
            int VPadding = 3;
             
            Layout.HorizontalSpacing = 1;
            Layout.VerticalSpacing = 3;

            Layout.ProcessIconsVisible = false;
            Layout.SecondaryReadingVisible = false;
            Layout.FullScaleVisible = true;
            Layout.UnitsVisible = true;
            Layout.SwitchStateVisible = false;
            Layout.TaskIconVisible = false;
            Layout.UtilityResultsVisible = false;            

            Layout.CaptionVisible = false;
            Layout.TopRowIconSize = new Size(28, 28);
                        
            Layout.MainReadingSize = new Size(204, 50);
            Layout.FullScaleSize = new Size(129, 16);
            
            Layout.UnitsSize = Layout.FullScaleSize;
            
            position.X = HPadding;
            position.Y = VPadding;
            Layout.ChannelIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.DirectionIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.MainReadingPosition = position;

            position.X = HPadding;
            position.Y += Layout.MainReadingSize.Height + Layout.VerticalSpacing;
            Layout.FullScalePosition = position;
            position.X += Layout.FullScaleSize.Width + Layout.HorizontalSpacing;
            Layout.UnitsPosition = position;
        }

        /// <summary>
        /// Same sizes and positions as CreateMeasureNoUtilsWindowNormal1of6: main reading at
        /// (60,1), full scale and units at Y 45.
        /// </summary>
        private void CreateMeasureUtilsWindowNormal1of6(int NumResultsLines, bool bSwitchTestState)
        {
	        // setup parameters...
	        int HPadding = 2;
            int VPadding = 1;
             
	        Layout.HorizontalSpacing = 1;
            Layout.VerticalSpacing = 1;
            
            Layout.ProcessIconsVisible = false;
            Layout.SecondaryReadingVisible = false;
            Layout.FullScaleVisible = true;
            Layout.UnitsVisible = true;
            Layout.SwitchStateVisible = false;
            Layout.TaskIconVisible = false;
            Layout.UtilityResultsVisible = false;            

            Layout.CaptionVisible = false;
            Layout.TopRowIconSize = new Size(28, 28);
            
            Layout.MainReadingSize = new Size(204, 43);
            Layout.FullScaleSize = new Size(129, 16);

            Layout.UnitsSize = Layout.FullScaleSize;

            position.X = HPadding;
            position.Y = VPadding;
            Layout.ChannelIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.DirectionIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.MainReadingPosition = position;

            position.X = HPadding;
            position.Y += Layout.MainReadingSize.Height + Layout.VerticalSpacing;
            Layout.FullScalePosition = position;
            position.X += Layout.FullScaleSize.Width + Layout.HorizontalSpacing;
            Layout.UnitsPosition = position;
        }

        /// <summary>
        /// Full-size measure window with utility results, reached only with Expanded false. It uses
        /// wider spacing and 28-high secondary items, then places the caption, the top-right slot
        /// and the results row.
        /// </summary>
        private void CreateMeasureUtilsWindowFullSize(bool bSwitchTestState)
        {
	        // setup parameters...
	        int HPadding = 2;
            int VPadding = 10;

	        // setup for expanded window...		
            Layout.HorizontalSpacing = 2;
            Layout.VerticalSpacing = 6;
            
            Layout.TopRowIconSize = new Size(28, 28);            
            Layout.ProcessIconsSize = new Size(18, 18);
            Layout.SecondaryReadingSize = new Size(72, 28);
            Layout.SensorTypeSize = Layout.SecondaryReadingSize;            
            Layout.FullScaleSize = new Size(129, 28);
            Layout.MainReadingSize = new Size(260, 79);            
            Layout.UnitsSize = Layout.FullScaleSize;
            
            Layout.ResultsDataSize = new Size(129, 28);
 
            // With padding 2 and 10 and spacings 2 and 6: caption at (62,10); second row at Y 44
            // with the secondary reading at 176; main reading at 78; full scale at 163.
            PositionMeasureUtilsWindowItems(HPadding, VPadding);

            // The caption is narrower for a switch test so that the switch state fits at its 54x28
            // default from CreateMeasureWindowDesign: 62+148+2 = 212, and 212+54 = 266.
            if (bSwitchTestState == true)
            {                
                Layout.CaptionSize = new Size(148, 28);
                Layout.SwitchStateVisible = true;
                Layout.TaskIconVisible = false;
            }
            else
            {
                Layout.CaptionSize = new Size(175, 28);
                Layout.SwitchStateVisible = false;
                Layout.TaskIconVisible = true;
            }

            // Switch state and task icon share this spot; only the visibility flags decide which
            // one shows. Without a switch test, X is 62+175+2 = 239. Y stays at the caption's 10
            // rather than being centred.
            position = Layout.CaptionPosition;
            position.X += Layout.CaptionSize.Width + Layout.HorizontalSpacing;
            Layout.SwitchStatePosition = position;
            Layout.TaskIconPosition = position;

            // Results row below full scale, at 163+28+6 = 197.
            position.X = HPadding;
            position.Y = Layout.FullScalePosition.Y + Layout.FullScaleSize.Height + Layout.VerticalSpacing;
            Layout.ResultsDataPosition = position;

            Layout.UtilityResultsVisible = true;
        }

        /// <summary>
        /// Expanded one-half measure window with a utility. Padding and vertical spacing 7 put the
        /// second row at Y 42, the main reading at 68, full scale at 154 and results at 154+28+7 =
        /// 189.
        /// </summary>
        private void CreateMeasureUtilsWindowExpanded1of2(int NumResultsLines, bool bSwitchTestState)
        {
	        // setup parameters...
	        int HPadding = 2;
            int VPadding = 7;

	        // setup for expanded window...		        
            Layout.HorizontalSpacing = 1;
            Layout.VerticalSpacing = 7;
            
            Layout.TopRowIconSize = new Size(28, 28);
            Layout.CaptionSize = new Size(175, 28);

            Layout.ProcessIconsSize = new Size(18, 18);
            Layout.SecondaryReadingSize = new Size(81, 19);
            Layout.SensorTypeSize = Layout.SecondaryReadingSize;
            
            Layout.FullScaleSize = new Size(129, 28);
            Layout.MainReadingSize = new Size(260, 79);            
            Layout.UnitsSize = Layout.FullScaleSize;
            
            // Three results lines get a 24-pixel area; four, as passed for LeakTest, get 16.
            if (NumResultsLines == 3)
            {
                Layout.ResultsDataSize = new Size(129, 24);
            }
            else
            {
                Layout.ResultsDataSize = new Size(129, 16);
            }

            PositionMeasureUtilsWindowItems(HPadding, VPadding);

            // The top-right slot starts from the caption, at X = 60+175+1 = 236 in each expanded
            // measure layout with a utility.
            position = Layout.CaptionPosition;
            
            if (bSwitchTestState == true)
            {
                Layout.SwitchStateVisible = true;
                Layout.TaskIconVisible = false;
                Layout.SwitchStateSize = new Size(27, 14);
                // Centres the switch state on the icon row at 7 + (28-14)/2 = 14; the task icon
                // keeps the caption's Y of 7.
                position.Y = Layout.ChannelIconPosition.Y + ((Layout.TopRowIconSize.Height - 14) / 2);
            }
            else
            {
                Layout.SwitchStateVisible = false;                
                Layout.TaskIconVisible = true;                
            }

            position.X += Layout.CaptionSize.Width + Layout.HorizontalSpacing;
            Layout.SwitchStatePosition = position;
            Layout.TaskIconPosition = position;

            // Results start one vertical gap below the full-scale row.
            position.X = HPadding;
            position.Y = Layout.FullScalePosition.Y + Layout.FullScaleSize.Height + Layout.VerticalSpacing;
            Layout.ResultsDataPosition = position;

            Layout.UtilityResultsVisible = true;
        }

        /// <summary>
        /// Expanded one third with padding and spacing 2: second row at 32, main reading at 53,
        /// full scale at 110, results at 110+16+2 = 128, ending at 155 of 325.
        /// </summary>
        private void CreateMeasureUtilsWindowExpanded1of3(int NumResultsLines, bool bSwitchTestState)
        {
	        // setup parameters...
	        int HPadding = 2;
            int VPadding = 2;

	        // setup for expanded window...		        
            Layout.HorizontalSpacing = 1;
            Layout.VerticalSpacing = 2;
            
            Layout.TopRowIconSize = new Size(28, 28);
            Layout.CaptionSize = new Size(175, 28);

            Layout.ProcessIconsSize = new Size (18, 18);
            Layout.SecondaryReadingSize = new Size(81, 19);
            Layout.SensorTypeSize = Layout.SecondaryReadingSize;
            
            Layout.FullScaleSize = new Size(129, 16);
            Layout.MainReadingSize = new Size(260, 55);
            Layout.UnitsSize = Layout.FullScaleSize;
            Layout.ResultsDataSize = new Size(129, 27);
            
            PositionMeasureUtilsWindowItems(HPadding, VPadding);

            position = Layout.CaptionPosition;

            if (bSwitchTestState == true)
            {
                Layout.SwitchStateVisible = true;
                Layout.TaskIconVisible = false;
                Layout.SwitchStateSize = new Size(27, 14);
                position.Y = Layout.ChannelIconPosition.Y + ((Layout.TopRowIconSize.Height - 14) / 2);
            }
            else
            {
                Layout.SwitchStateVisible = false;
                Layout.TaskIconVisible = true;
            }

            position.X += Layout.CaptionSize.Width + Layout.HorizontalSpacing;
            Layout.SwitchStatePosition = position;
            Layout.TaskIconPosition = position;

            position.X = HPadding;
            position.Y = Layout.FullScalePosition.Y + Layout.FullScaleSize.Height + Layout.VerticalSpacing;
            Layout.ResultsDataPosition = position;

            Layout.UtilityResultsVisible = true;
        }

        /// <summary>
        /// Expanded one quarter with padding 2 and spacing 1: second row at 31, main reading at 51,
        /// full scale at 98, results (22 high) at 113.
        /// </summary>
        private void CreateMeasureUtilsWindowExpanded1of4(int NumResultsLines, bool bSwitchTestState)
        {
	        // setup parameters...
	        int HPadding = 2;
            int VPadding = 2;

	        // setup for expanded window...		        
            Layout.HorizontalSpacing = 1;
            Layout.VerticalSpacing = 1;
            
            Layout.TopRowIconSize = new Size(28, 28);
            Layout.CaptionSize = new Size(175, 28);

            Layout.ProcessIconsSize = new Size(18, 18);
            Layout.SecondaryReadingSize = new Size(81, 19);
            Layout.SensorTypeSize = Layout.SecondaryReadingSize;

            Layout.FullScaleSize = new Size(129, 14);
            Layout.MainReadingSize = new Size(260, 46);
            Layout.UnitsSize = Layout.FullScaleSize;
            Layout.ResultsDataSize = new Size(129, 22);

            PositionMeasureUtilsWindowItems(HPadding, VPadding);

            position = Layout.CaptionPosition;
            
            if (bSwitchTestState == true)
            {
                Layout.SwitchStateVisible = true;
                Layout.TaskIconVisible = false;
                Layout.SwitchStateSize = new Size(27, 14);
                position.Y = Layout.ChannelIconPosition.Y + ((Layout.TopRowIconSize.Height - 14) / 2);                
            }
            else
            {
                Layout.SwitchStateVisible = false;
                Layout.TaskIconVisible = true;
            }

            position.X += Layout.CaptionSize.Width + Layout.HorizontalSpacing;
            Layout.SwitchStatePosition = position;
            Layout.TaskIconPosition = position;

            position.X = HPadding;
            position.Y = Layout.FullScalePosition.Y + Layout.FullScaleSize.Height + Layout.VerticalSpacing;
            Layout.ResultsDataPosition = position;

            Layout.UtilityResultsVisible = true;
        }

        /// <summary>
        /// Expanded one fifth with padding 3 and spacing 1: second row at 32, main reading at 52,
        /// full scale at 99, results (14 high) at 114.
        /// </summary>
        private void CreateMeasureUtilsWindowExpanded1of5(int NumResultsLines, bool bSwitchTestState)
        {  
	        // setup parameters...
	        int HPadding = 2;
            int VPadding = 3;

	        // setup for expanded window...		        
            Layout.HorizontalSpacing = 1;
            Layout.VerticalSpacing = 1;
            
            Layout.TopRowIconSize = new Size(28, 28);
            Layout.CaptionSize = new Size(175, 28);

            Layout.ProcessIconsSize = new Size(18, 18);
            Layout.SecondaryReadingSize = new Size(81, 19);
            Layout.SensorTypeSize = Layout.SecondaryReadingSize;

            Layout.FullScaleSize = new Size(129, 14);
            Layout.MainReadingSize = new Size(260, 46);
            Layout.UnitsSize = Layout.FullScaleSize;
            Layout.ResultsDataSize = new Size(129, 14);

            PositionMeasureUtilsWindowItems(HPadding, VPadding);

            position = Layout.CaptionPosition;
            
            if (bSwitchTestState == true)
            {
                Layout.SwitchStateVisible = true;
                Layout.TaskIconVisible = false;

                Layout.SwitchStateSize = new Size(27, 14);
                position.Y = Layout.ChannelIconPosition.Y + ((Layout.TopRowIconSize.Height - 14) / 2);
            }
            else
            {
                Layout.SwitchStateVisible = false;
                Layout.TaskIconVisible = true;
            }
            
            position.X += Layout.CaptionSize.Width + Layout.HorizontalSpacing;
            Layout.SwitchStatePosition = position;
            Layout.TaskIconPosition = position;

            position.X = HPadding;
            position.Y = Layout.FullScalePosition.Y + Layout.FullScaleSize.Height + Layout.VerticalSpacing;
            Layout.ResultsDataPosition = position;

            Layout.UtilityResultsVisible = true;
        }

        /// <summary>
        /// Expanded one sixth, the tightest layout: padding and spacing 1, with smaller process
        /// icons and text heights.
        /// </summary>
        private void CreateMeasureUtilsWindowExpanded1of6(int NumResultsLines, bool bSwitchTestState)
        {
	        // setup parameters...
	        int HPadding = 2;
            int VPadding = 1;
             
	        // setup for expanded window...		        
            Layout.HorizontalSpacing = 1;
            Layout.VerticalSpacing = 1;
            
            Layout.TopRowIconSize = new Size(28, 28);
            Layout.CaptionSize = new Size(175, 28);

            // With 13-pixel icons, the second row at Y 30 holds icons at X 2, 16, 30, 44 and 58,
            // the sensor type at 72 and the secondary reading at 154. The main reading sits at 45,
            // full scale at 88 and results at 99.
            Layout.ProcessIconsSize = new Size(13, 13);
            Layout.SecondaryReadingSize = new Size(81, 14);
            Layout.SensorTypeSize = Layout.SecondaryReadingSize;

            Layout.FullScaleSize = new Size(129, 10);            
            Layout.MainReadingSize = new Size(260, 42);
            Layout.UnitsSize = Layout.FullScaleSize;
            Layout.ResultsDataSize = new Size(129, 10);

            PositionMeasureUtilsWindowItems(HPadding, VPadding);

            position = Layout.CaptionPosition;
            
            if (bSwitchTestState == true)
            {
                Layout.SwitchStateVisible = true;
                Layout.TaskIconVisible = false;
                Layout.SwitchStateSize = new Size(27, 14);
                position.Y = Layout.ChannelIconPosition.Y + ((Layout.TopRowIconSize.Height - 14) / 2);
            }
            else
            {
                Layout.SwitchStateVisible = false;
                Layout.TaskIconVisible = true;
            }

            position.X += Layout.CaptionSize.Width + Layout.HorizontalSpacing;
            Layout.SwitchStatePosition = position;
            Layout.TaskIconPosition = position;

            position.X = HPadding;
            position.Y = Layout.FullScalePosition.Y + Layout.FullScaleSize.Height + Layout.VerticalSpacing;
            Layout.ResultsDataPosition = position;

            Layout.UtilityResultsVisible = true;
        }

        /// <summary>
        /// Same four-row placement as PositionMeasureNoUtilsWindowItems. The callers place the
        /// results row and the top-right slot afterwards.
        /// </summary>
        private void PositionMeasureUtilsWindowItems(int hPadding, int vPadding)
        {
            position.X = hPadding;
            position.Y = vPadding;
            Layout.ChannelIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.DirectionIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.CaptionPosition = position;


            position.X = hPadding;
            position.Y += Layout.TopRowIconSize.Height + Layout.VerticalSpacing;
            Layout.ProcessIcon1Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon2Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon3Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon4Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon5Position = position;

            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.SensorTypePosition = position;

            position.X += Layout.SensorTypeSize.Width + Layout.HorizontalSpacing;
            Layout.SecondaryReadingPosition = position;


            position.X = hPadding;
            position.Y += Layout.SecondaryReadingSize.Height + Layout.VerticalSpacing;
            Layout.MainReadingPosition = position;

            Layout.UnitsSize = Layout.FullScaleSize;

            position.X = hPadding;
            position.Y += Layout.MainReadingSize.Height + Layout.VerticalSpacing;
            Layout.FullScalePosition = position;
            position.X += Layout.FullScaleSize.Width + Layout.HorizontalSpacing;
            Layout.UnitsPosition = position;
        }

        /// <summary>
        /// Source counterpart of CreateMeasureWindowDesign, with the same prologue. It does not
        /// branch on utility here, leaving that to CreateSourceWindow and the size methods.
        /// </summary>
        private void CreateSourceWindowDesign()
        {
            size.Width = 266;
            size.Height = WindowHeight[(int)Spec.WindowSize];
            Layout.WindowSize = size;            
            Layout.Expanded = Spec.Expanded;            
            Layout.ProcessIconsVisible = false;
            Layout.SwitchStateSize = new Size(54, 28);

            if (Spec.WindowSize == E_WINDOW_SIZE.WindowCollapsed)
            {
                CreateCollapsedWindowDesign();
                return;
            }

            CreateSourceWindow();
        }

        /// <summary>
        /// Source layout dispatcher. Switch state and results are turned on only for
        /// SOURCE_PROC_RAMP with SwitchTest. Both branches then show caption, task icon, secondary
        /// reading, units, full scale and process icons, and the size method hides what does not
        /// fit.
        /// </summary>
        private void CreateSourceWindow()
        {
            // Set up common layout parameters...
            Layout.HorizontalSpacing = 2;

            // enable switch test state?
            Layout.SwitchStateVisible = ((Spec.ProcessType == E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP) && 
                                         (Spec.Utility == E_UTILITY_TYPE.SwitchTest));

            // Results follow the switch state. The expanded layouts test this flag to decide
            // whether to reserve a results row; the normal layouts clear it.
            Layout.UtilityResultsVisible = Layout.SwitchStateVisible;

            Layout.TopRowIconSize = new Size(28, 28);
            Layout.CaptionSize = new Size(175, 28);

            if (Layout.Expanded == true)
            {
                Layout.TaskIconVisible = true;
                Layout.CaptionVisible = true;
                Layout.SecondaryReadingVisible = true;
                Layout.UnitsVisible = true;
                Layout.FullScaleVisible = true;
                Layout.ProcessIconsVisible = true;


                // Only the five expanded sizes have cases; WindowFullSize and WindowHidden fall
                // through.
                switch (Spec.WindowSize)
                {
                    case (E_WINDOW_SIZE.WindowExpanded1of6):
                        CreateSourceWindowExpanded1of6();
                        break;

                    case (E_WINDOW_SIZE.WindowExpanded1of5):
                        CreateSourceWindowExpanded1of5();
                        break;

                    case (E_WINDOW_SIZE.WindowExpanded1of4):
                        CreateSourceWindowExpanded1of4();
                        break;

                    case (E_WINDOW_SIZE.WindowExpanded1of3):
                        CreateSourceWindowExpanded1of3();
                        break;

                    case (E_WINDOW_SIZE.WindowExpanded1of2):
                        CreateSourceWindowExpanded1of2();
                        break;
                }

                return;
            }
            else
            {
                Layout.TaskIconVisible = true;
                Layout.CaptionVisible = true;
                Layout.SecondaryReadingVisible = true;
                Layout.UnitsVisible = true;
                Layout.FullScaleVisible = true;
                Layout.ProcessIconsVisible = true;
                
                switch (Spec.WindowSize)
                {
                    case (E_WINDOW_SIZE.WindowNormal1of6):
                        CreateSourceWindowNormal1of6();
                        break;

                    case (E_WINDOW_SIZE.WindowNormal1of5):
                        CreateSourceWindowNormal1of5();
                        break;

                    case (E_WINDOW_SIZE.WindowNormal1of4):
                        CreateSourceWindowNormal1of4();                        
                        break;

                    case (E_WINDOW_SIZE.WindowNormal1of3):
                        CreateSourceWindowNormal1of3();                        
                        break;

                    case (E_WINDOW_SIZE.WindowNormal1of2):
                        CreateSourceWindowNormal1of2();
                        break;

                    case (E_WINDOW_SIZE.WindowFullSize):
                        CreateSourceWindowFullSize();
                        break;
                }
            }
        }

        /// <summary>
        /// Expanded one-sixth source window: two height variants, depending on whether a results
        /// row is needed, followed by shared positioning.
        /// </summary>
        private void CreateSourceWindowExpanded1of6()
        {
	        // setup parameters...
	        
            Layout.ProcessIconsSize = new Size(18, 18);
	        Layout.SecondaryReadingSize = new Size(99, 19);

            int HPadding = 2;
            int VPadding;
            
            // With results, the caption sits at (62,1). With the switch state, the caption shrinks
            // to 175-(54+2) = 119 and the switch state sits at X 183. The second row is at Y 30,
            // the main reading at 50, full scale at 99 and results at 110.
            if (Layout.UtilityResultsVisible)
            {
                VPadding = 1;
                Layout.VerticalSpacing = 1;

                Layout.MainReadingSize = new Size(260, 48);
                Layout.FullScaleSize = new Size(129, 10);

                Layout.ResultsDataSize = new Size(129, 10);
            }
            else
            {
                // Without results: second row at Y 2+28+1 = 31, main reading at 51, and 19-high
                // full scale at 125.
                VPadding = 2;
                Layout.VerticalSpacing = 1;

                Layout.MainReadingSize = new Size(260, 73);
                Layout.FullScaleSize = new Size(129, 19);
            }
            
            Layout.SensorTypeSize = Layout.SecondaryReadingSize;
            Layout.UnitsSize = Layout.FullScaleSize;

            PositionExpandedSourceWindowItems(HPadding, VPadding);
        }

        /// <summary>
        /// Expanded one fifth. With results it uses 18-pixel icons and a 99-wide secondary reading;
        /// without, it uses 28-pixel icons and an 86-wide secondary reading, so the second row is a
        /// full icon row.
        /// </summary>
        private void CreateSourceWindowExpanded1of5()
        {
            int HPadding = 2;
            int VPadding;

            // With results, padding 3 and spacing 2: second row at 33, main reading at 54, full
            // scale at 116, results at 132.
            if (Layout.UtilityResultsVisible)
            {
                VPadding = 3;
                Layout.VerticalSpacing = 2;

                Layout.ProcessIconsSize = new Size(18, 18);
	            Layout.SecondaryReadingSize = new Size(99, 19);

                Layout.MainReadingSize = new Size(260, 60);
                Layout.FullScaleSize = new Size(129, 14);

                Layout.ResultsDataSize = new Size(129, 14);
            }
            else
            {
                // Without results: second row at Y 32, with process icons at X 32 and 62 after the
                // task icon, the sensor type at 92 and the secondary reading at 178. The main
                // reading sits at 62 and full scale at 145.
                VPadding = 2;
                Layout.VerticalSpacing = 2;

                Layout.ProcessIconsSize = new Size(28, 28);
                Layout.SecondaryReadingSize = new Size(86, 28);

                Layout.MainReadingSize = new Size(260, 81);
                Layout.FullScaleSize = new Size(129, 28);
            }

            Layout.SensorTypeSize = Layout.SecondaryReadingSize;
            Layout.UnitsSize = Layout.FullScaleSize;

            PositionExpandedSourceWindowItems(HPadding, VPadding);
        }

        /// <summary>
        /// Expanded one quarter. With results, spacing 2 puts the main reading at Y 62, full scale
        /// at 127 and results at 148; without, spacing 7 puts the main reading at 77 and full scale
        /// at 163.
        /// </summary>
        private void CreateSourceWindowExpanded1of4()
        {            
            int HPadding = 2;
            int VPadding;

            // setup for expanded window...		        
            if (Layout.UtilityResultsVisible)
            {
                VPadding = 2;
                Layout.VerticalSpacing = 2;

                Layout.ProcessIconsSize = new Size(28, 28);
                Layout.SecondaryReadingSize = new Size(86, 28);

                Layout.MainReadingSize = new Size(260, 63);
                Layout.FullScaleSize = new Size(129, 19);

                Layout.ResultsDataSize = new Size(129, 19);

            }
            else
            {
                VPadding = 7;
                Layout.VerticalSpacing = 7;

                Layout.ProcessIconsSize = new Size(28, 28);
                Layout.SecondaryReadingSize = new Size(86, 28);

                Layout.MainReadingSize = new Size(260, 79);
                Layout.FullScaleSize = new Size(129, 28);
            }
            
            Layout.SensorTypeSize = Layout.SecondaryReadingSize;
            Layout.UnitsSize = Layout.FullScaleSize;

            PositionExpandedSourceWindowItems(HPadding, VPadding);
        }

        /// <summary>
        /// Expanded one third. Icons, secondary reading and full scale are the same in both cases.
        /// With results, spacing 4 puts the main reading at 66, full scale at 148 and results at
        /// 180; without, spacing 7 gives the same positions as one quarter without results.
        /// </summary>
        private void CreateSourceWindowExpanded1of3()
        {
	        // setup parameters...
            int HPadding = 2;
            int VPadding;

            Layout.ProcessIconsSize = new Size(28, 28);            
            Layout.SecondaryReadingSize = new Size(86, 28);
            Layout.FullScaleSize = new Size(129, 28);

            if (Layout.UtilityResultsVisible)
            {
                VPadding = 2;
                Layout.VerticalSpacing = 4;

                Layout.MainReadingSize = new Size(260, 78);
                Layout.ResultsDataSize = new Size(129, 22);

            }
            else
            {
                VPadding = 7;
                Layout.VerticalSpacing = 7;

                Layout.MainReadingSize = new Size(260, 79);
                
            }

            Layout.SensorTypeSize = Layout.SecondaryReadingSize;            
            Layout.UnitsSize = Layout.FullScaleSize;

            PositionExpandedSourceWindowItems(HPadding, VPadding);
        }

        /// <summary>
        /// Expanded one half reuses the normal one-half layout, which clears UtilityResultsVisible.
        /// The ramp switch-test case turns results back on, with a 25-pixel area at the
        /// ResultsDataPosition already computed there.
        /// </summary>
        private void CreateSourceWindowExpanded1of2()
        {
	        // setup for expanded window...
            CreateSourceWindowNormal1of2();

            if ((Spec.ProcessType == E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP) && 
                (Spec.Utility == E_UTILITY_TYPE.SwitchTest))
            {
                Layout.UtilityResultsVisible = true;
                Layout.ResultsDataSize = new Size(129, 25);
            }
        }

        /// <summary>
        /// Source positioning for the expanded sizes. Unlike the measure version, the second row
        /// starts with the task icon, sets only the ProcessIcon1 and ProcessIcon2 positions, and
        /// places the secondary reading directly after the sensor type. A results position is
        /// computed in every case.
        /// </summary>
        private void PositionExpandedSourceWindowItems(int hPadding, int vPadding)
        {
            position.X = hPadding;
            position.Y = vPadding;
            Layout.ChannelIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.DirectionIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.CaptionPosition = position;


            // Setup switch state...
            if (Layout.SwitchStateVisible == true)
            {
                // Subtracts from the width the caller set, so CaptionSize must be reset before
                // each call (CreateSourceWindow sets 175); otherwise the caption would narrow
                // again.
                Layout.CaptionSize.Width -= Layout.SwitchStateSize.Width + Layout.HorizontalSpacing;
                position.X += Layout.CaptionSize.Width + Layout.HorizontalSpacing;
                Layout.SwitchStatePosition = position;
            }


            // The task icon takes the first slot of the second row, one ProcessIconsSize wide.
            position.X = hPadding;
            position.Y += Layout.TopRowIconSize.Height + Layout.VerticalSpacing;
            Layout.TaskIconPosition = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon1Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon2Position = position;

            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.SensorTypePosition = position;

            // No HorizontalSpacing is added here, so the secondary reading abuts the sensor type.
            position.X += Layout.SensorTypeSize.Width;
            Layout.SecondaryReadingPosition = position;


            position.Y += Layout.SecondaryReadingSize.Height + Layout.VerticalSpacing;
            position.X = hPadding;
            Layout.MainReadingPosition = position;

            position.X = hPadding;
            position.Y += Layout.MainReadingSize.Height + Layout.VerticalSpacing;
            Layout.FullScalePosition = position;
            position.X += Layout.FullScaleSize.Width + Layout.HorizontalSpacing;
            Layout.UnitsPosition = position;

            // The results row is placed even when UtilityResultsVisible is false.
            position.X = hPadding;
            position.Y += Layout.FullScaleSize.Height + Layout.VerticalSpacing;
            Layout.ResultsDataPosition = position;
        }

        /// <summary>
        /// Two-row one-sixth source window: icons and main reading on the top row, a right-hand
        /// task icon or switch state, and full scale with units below. Items are placed from the
        /// spacing values, 2 and 1, with no separate padding.
        /// </summary>
        private void CreateSourceWindowNormal1of6()
        {
            // Set up common layout parameters...
            Layout.CaptionVisible = false;
            Layout.ProcessIconsVisible = false;
            Layout.SecondaryReadingVisible = false;
            Layout.UtilityResultsVisible = false;            

            Layout.FullScaleVisible = true;
            Layout.UnitsVisible = true;

            Layout.HorizontalSpacing = 2;
            Layout.VerticalSpacing = 1;
            
            // Channel icon at (2,1), direction icon at 2+2+28 = 32, and a 171-wide main reading at
            // 62.
            position.X = Layout.HorizontalSpacing;
            position.Y = Layout.VerticalSpacing;
            Layout.ChannelIconPosition = position;
            position.X += Layout.HorizontalSpacing + 28;
            Layout.DirectionIconPosition = position;

            Layout.MainReadingSize = new Size(171, 43);
            position.X += Layout.HorizontalSpacing + 28;
            Layout.MainReadingPosition = position;

            // Right slot at 62+2+171 = 235.
            position.X += Layout.HorizontalSpacing + Layout.MainReadingSize.Width;
            if (Spec.Utility == E_UTILITY_TYPE.SwitchTest)            
            {
                Layout.SwitchStateVisible = true;
                Layout.TaskIconVisible = false;

                // !! this size may depend on speed selected (alias, two strings)...
                Layout.SwitchStateSize = new Size(27, 14);

                // Centred on the top icon row: 1 + (28-14)/2 = 8. TopRowIconSize comes from
                // CreateSourceWindow.
                position.Y = Layout.ChannelIconPosition.Y + ((Layout.TopRowIconSize.Height - 14) / 2);
                Layout.SwitchStatePosition = position;
            }
            else
            {
                Layout.SwitchStateVisible = false;
                Layout.TaskIconVisible = true;
                Layout.TaskIconPosition = position;
            }


            Layout.FullScaleSize = new Size(129, 16);
            Layout.UnitsSize = Layout.FullScaleSize;

            // Continues from position.Y as the branch above left it; in the task-icon case that
            // gives 1+43+1 = 45.
            position.X = Layout.HorizontalSpacing;
            position.Y += Layout.MainReadingSize.Height + Layout.VerticalSpacing;
            Layout.FullScalePosition = position;
            position.X += Layout.FullScaleSize.Width + Layout.HorizontalSpacing;
            Layout.UnitsPosition = position;

            position.X = Layout.HorizontalSpacing;
            position.Y += Layout.FullScaleSize.Height + Layout.VerticalSpacing;
            Layout.ResultsDataPosition = position;
        }

        /// <summary>
        /// One-fifth source window: same arrangement as one sixth, with vertical spacing 3 and a
        /// 50-high main reading.
        /// </summary>
        private void CreateSourceWindowNormal1of5()
        {
            // Set up common layout parameters...            
            Layout.CaptionVisible = false;
            Layout.ProcessIconsVisible = false;
            Layout.SecondaryReadingVisible = false;
            Layout.UtilityResultsVisible = false;            

            Layout.FullScaleVisible = true;
            Layout.UnitsVisible = true;            
            

            Layout.HorizontalSpacing = 2;
            Layout.VerticalSpacing = 3;
            
            position.X = Layout.HorizontalSpacing;
            position.Y = Layout.VerticalSpacing;
            Layout.ChannelIconPosition = position;
            position.X += Layout.HorizontalSpacing + 28;
            Layout.DirectionIconPosition = position;

            Layout.MainReadingSize = new Size(171, 50);
            position.X += Layout.HorizontalSpacing + 28;
            Layout.MainReadingPosition = position;

            // Right slot at 62+2+171 = 235, as in one sixth.
            position.X += Layout.HorizontalSpacing + Layout.MainReadingSize.Width;
            if (Spec.Utility == E_UTILITY_TYPE.SwitchTest)
            {
                Layout.SwitchStateVisible = true;
                Layout.TaskIconVisible = false;

                // !! this size may depend on speed selected (alias, two strings)...
                Layout.SwitchStateSize = new Size(27, 14);

                // Centred on the main reading rather than the icon row: 3 + (50-14)/2 = 21.
                position.Y = Layout.MainReadingPosition.Y + ((Layout.MainReadingSize.Height - 14) / 2);
                Layout.SwitchStatePosition = position;
            }
            else
            {
                Layout.SwitchStateVisible = false;
                Layout.TaskIconVisible = true;
                Layout.TaskIconPosition = position;
            }


            Layout.FullScaleSize = new Size(129, 16);
            Layout.UnitsSize = Layout.FullScaleSize;
            
            position.X = Layout.HorizontalSpacing;
            // Measured from the main reading's position, so the switch-state branch's Y does not
            // carry over: 3+50+3 = 56.
            position.Y = Layout.MainReadingPosition.Y + Layout.MainReadingSize.Height + Layout.VerticalSpacing;
            Layout.FullScalePosition = position;
            position.X += Layout.FullScaleSize.Width + Layout.HorizontalSpacing;
            Layout.UnitsPosition = position;

            position.X = Layout.HorizontalSpacing;
            position.Y += Layout.FullScaleSize.Height + Layout.VerticalSpacing;
            Layout.ResultsDataPosition = position;
        }

        /// <summary>
        /// One-quarter source window: caption row, main reading, then full-scale row.
        /// HorizontalSpacing stays at the 2 set by CreateSourceWindow, and the caption is 172 wide
        /// whether or not a switch test is selected.
        /// </summary>
        private void CreateSourceWindowNormal1of4()
        {
	        // setup parameters...
	        int HPadding = 2;
            int VPadding = 2;
                                     
            Layout.VerticalSpacing = 1;

            
            Layout.SecondaryReadingVisible = false;
            Layout.ProcessIconsVisible = false;
            Layout.UtilityResultsVisible = false;

            
            Layout.MainReadingSize = new Size(260, 46);            
            Layout.FullScaleSize = new Size(129, 14);
            Layout.UnitsSize = Layout.FullScaleSize;
            Layout.CaptionSize = new Size(172, 28);

            
            if (Spec.Utility == E_UTILITY_TYPE.SwitchTest)
            {
                Layout.SwitchStateVisible = true;
                Layout.TaskIconVisible = false;
                // !! this size may depend on speed selected (alias, two strings)...
                Layout.SwitchStateSize = new Size(27, 14);
            }
            else
            {
                Layout.SwitchStateVisible = false;
                Layout.TaskIconVisible = true;
            }
            
            position.X = HPadding;
            position.Y = VPadding;
            Layout.ChannelIconPosition = position;

            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.DirectionIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.CaptionPosition = position;

            // if switch state selected, shorten the caption and position the switch state txt...
            position.X += Layout.CaptionSize.Width + Layout.HorizontalSpacing;
            // Both the switch state and the task icon positions are computed, and the flags set
            // above decide which one shows. The switch state sits at (236, 2+7 = 9) and the task
            // icon at (236,2).
            Layout.SwitchStatePosition = new Point(position.X, Layout.ChannelIconPosition.Y + ((Layout.TopRowIconSize.Height - 14) / 2));
            
            Layout.TaskIconPosition = position;


            position.X = HPadding;
            // Uses CaptionSize.Height (28) for the row step: main reading at 2+28+1 = 31, full
            // scale at 78, results at 93.
            position.Y += Layout.CaptionSize.Height + Layout.VerticalSpacing;            
            Layout.MainReadingPosition = position;

            position.X = HPadding;
            position.Y += Layout.MainReadingSize.Height + Layout.VerticalSpacing;
            Layout.FullScalePosition = position;
            position.X += Layout.FullScaleSize.Width + Layout.HorizontalSpacing;
            Layout.UnitsPosition = position;

            position.X = HPadding;
            position.Y += Layout.FullScaleSize.Height + Layout.VerticalSpacing;
            Layout.ResultsDataPosition = position;
        }

        /// <summary>
        /// One-third source window: a caption row; a second row of task icon, two process icons,
        /// sensor type and secondary reading; then main reading and full scale. The caption stays
        /// 175 wide unless a switch test shortens it to 172.
        /// </summary>
        private void CreateSourceWindowNormal1of3()
        {
            // setup parameters...
            int HPadding = 2;
            int VPadding = 2;

            Layout.VerticalSpacing = 1;

            Layout.UtilityResultsVisible = false;
            
            Layout.ProcessIconsSize = new Size (18, 18);
            Layout.SecondaryReadingSize = new Size(98, 19);
            Layout.SensorTypeSize = Layout.SecondaryReadingSize;
            
            Layout.MainReadingSize = new Size(260, 55);
            Layout.FullScaleSize = new Size(129, 16);
            Layout.UnitsSize = Layout.FullScaleSize;
            

            // TaskIconVisible is not changed here, so it stays true from CreateSourceWindow even
            // with a switch test.
            if (Spec.Utility == E_UTILITY_TYPE.SwitchTest)
            {
                Layout.CaptionSize = new Size(172, 28);

                Layout.SwitchStateVisible = true;
                // !! this size may depend on speed selected (alias, two strings)...
                Layout.SwitchStateSize = new Size(27, 14);
            }
            else
            {
                Layout.SwitchStateVisible = false;
            }
            
            position.X = HPadding;
            position.Y = VPadding;
            Layout.ChannelIconPosition = position;

            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.DirectionIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.CaptionPosition = position;

            // if switch state selected, shorten the caption and position the switch state txt...
            position.X += Layout.CaptionSize.Width + Layout.HorizontalSpacing;
            // Switch state at X 62+172+2 = 236 and Y 2+7 = 9. Without a switch test, X would be
            // 239, but the state is hidden.
            Layout.SwitchStatePosition = new Point(position.X, Layout.ChannelIconPosition.Y + ((Layout.TopRowIconSize.Height - 14) / 2));


            // Second row at Y 2+28+1 = 31: task icon at 2, process icons at 22 and 42, sensor type
            // at 62, secondary reading at 160.
            position.X = HPadding;
            position.Y += Layout.TopRowIconSize.Height + Layout.VerticalSpacing;
            Layout.TaskIconPosition = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon1Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon2Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.SensorTypePosition = position;
            position.X += Layout.SensorTypeSize.Width;
            Layout.SecondaryReadingPosition = position;


            position.X = HPadding;
            // Steps by the 18-pixel process icon height, not the 19-pixel secondary reading: main
            // reading at 31+18+1 = 50, full scale at 106, results at 123.
            position.Y += Layout.ProcessIconsSize.Height + Layout.VerticalSpacing;
            Layout.MainReadingPosition = position;

           
            position.X = HPadding;            
            position.Y += Layout.MainReadingSize.Height + Layout.VerticalSpacing;
            Layout.FullScalePosition = position;
            position.X += Layout.FullScaleSize.Width + Layout.HorizontalSpacing;
            Layout.UnitsPosition = position;

            position.X = HPadding;
            position.Y += Layout.FullScaleSize.Height + Layout.VerticalSpacing;
            Layout.ResultsDataPosition = position;
        }

        /// <summary>
        /// One-half source window, also used by the expanded one-half and full-size source entries.
        /// It uses padding 6, vertical spacing 7 and 28-pixel second-row items.
        /// </summary>
        private void CreateSourceWindowNormal1of2()
        {
            // setup parameters...
            int HPadding = 2;
            int VPadding = 6;

            // HorizontalSpacing is left at the 2 set by CreateSourceWindow.
            Layout.VerticalSpacing = 7;

            Layout.UtilityResultsVisible = false;
            
            Layout.ProcessIconsSize = new Size(28, 28);
            Layout.SecondaryReadingSize = new Size(85, 28);
            Layout.SensorTypeSize = Layout.SecondaryReadingSize;
            
            Layout.MainReadingSize = new Size(260, 79);
            Layout.FullScaleSize = new Size(129, 28);
            Layout.UnitsSize = Layout.FullScaleSize;
            
            

            if (Spec.Utility == E_UTILITY_TYPE.SwitchTest)
            {
                Layout.CaptionSize = new Size(172, 28);

                Layout.SwitchStateVisible = true;
                // !! this size may depend on speed selected (alias, two strings)...
                Layout.SwitchStateSize = new Size(27, 14);
            }
            else
            {
                Layout.SwitchStateVisible = false;
            }
            
            position.X = HPadding;
            position.Y = VPadding;
            Layout.ChannelIconPosition = position;
            
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.DirectionIconPosition = position;
            position.X += Layout.TopRowIconSize.Width + Layout.HorizontalSpacing;
            Layout.CaptionPosition = position;

            // if switch state selected, shorten the caption and position the switch state txt...
            position.X += Layout.CaptionSize.Width + Layout.HorizontalSpacing;
            // Switch state at (62+172+2, 6+7) = (236, 13).
            Layout.SwitchStatePosition = new Point(position.X, Layout.ChannelIconPosition.Y + ((Layout.TopRowIconSize.Height - 14) / 2));


            position.X = HPadding;
            // Second row at Y 6+28+7 = 41: task icon at 2, process icons at 32 and 62, sensor type
            // at 92, secondary reading at 177.
            position.Y += Layout.TopRowIconSize.Height + Layout.VerticalSpacing;
            Layout.TaskIconPosition = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon1Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.ProcessIcon2Position = position;
            position.X += Layout.ProcessIconsSize.Width + Layout.HorizontalSpacing;
            Layout.SensorTypePosition = position;
            position.X += Layout.SensorTypeSize.Width;
            Layout.SecondaryReadingPosition = position;            

           
            position.X = HPadding;
            position.Y += Layout.ProcessIconsSize.Height + Layout.VerticalSpacing;
            Layout.MainReadingPosition = position;

            
            position.X = HPadding;            
            position.Y += Layout.MainReadingSize.Height + Layout.VerticalSpacing;
            Layout.FullScalePosition = position;
            position.X += Layout.FullScaleSize.Width + Layout.HorizontalSpacing;
            Layout.UnitsPosition = position;

            // The main reading sits at 76 and full scale at 162, so results land at 162+28+7 =
            // 197.
            position.X = HPadding;
            position.Y += Layout.FullScaleSize.Height + Layout.VerticalSpacing;
            Layout.ResultsDataPosition = position;
        }

        /// <summary>
        /// The non-expanded full-size source window uses the expanded one-half layout, including
        /// the ramp switch-test results area.
        /// </summary>
        private void CreateSourceWindowFullSize()
        {
            CreateSourceWindowExpanded1of2();
        }
    }
}
