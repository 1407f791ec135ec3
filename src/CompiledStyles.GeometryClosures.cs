using System;
using Avalonia.Media;

namespace CompiledAvaloniaXaml
{
    public partial class CompiledStyles
    {
        /// <summary>MinimizeIcon: a bar along the bottom.</summary>
        private class MinimizeIconClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("M0,8 H10 V10 H0 Z");
        }

        /// <summary>MaximizeIcon: a box with a thick top.</summary>
        private class MaximizeIconClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("F0 M0,0 H10 V10 H0 Z M1,2 H9 V9 H1 Z");
        }

        /// <summary>ArrowLeftIcon: a filled arrow pointing left.</summary>
        private class ArrowLeftIconClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("M10,0 L0,5 L10,10 Z");
        }

        /// <summary>ArrowUpIcon: a filled arrow pointing up.</summary>
        private class ArrowUpIconClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("M0,10 L5,0 L10,10 Z");
        }

        /// <summary>ArrowRightIcon: a filled arrow pointing right.</summary>
        private class ArrowRightIconClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("M0,0 L10,5 L0,10 Z");
        }

        /// <summary>ArrowDownIcon: a filled arrow pointing down.</summary>
        private class ArrowDownIconClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("M0,0 L10,0 L5,10 Z");
        }

        /// <summary>EmptyArrowLeftIcon: an open arrow (chevron) pointing left.</summary>
        private class EmptyArrowLeftIconClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("M8,0 L3,5 L8,10 L6,10 L1,5 L6,0 Z");
        }

        /// <summary>EmptyArrowUpIcon: an open arrow (chevron) pointing up.</summary>
        private class EmptyArrowUpIconClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("M0,8 L5,3 L10,8 L10,6 L5,1 L0,6 Z");
        }

        /// <summary>EmptyArrowRightIcon: an open arrow (chevron) pointing right.</summary>
        private class EmptyArrowRightIconClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("M2,0 L7,5 L2,10 L4,10 L9,5 L4,0 Z");
        }

        /// <summary>EmptyArrowDownIcon: an open arrow (chevron) pointing down.</summary>
        private class EmptyArrowDownIconClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("M0,2 L5,7 L10,2 L10,4 L5,9 L0,4 Z");
        }

        /// <summary>RestoreIcon: two overlapping boxes, the back one showing above and right of the front one.</summary>
        private class RestoreIconClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("F0 M3,0 H10 V7 H7 V6 H9 V2 H4 V3 H3 Z M0,3 H7 V10 H0 Z M1,5 H6 V9 H1 Z");
        }

        /// <summary>CloseIcon: a cross.</summary>
        private class CloseIconClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("M1,0 L5,4 L9,0 L10,1 L6,5 L10,9 L9,10 L5,6 L1,10 L0,9 L4,5 L0,1 Z");
        }

        /// <summary>Pencil: a pencil lying from bottom left to top right.</summary>
        private class PencilClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("M7,0 L10,3 L3,10 L0,10 L0,7 Z");
        }

        /// <summary>BorderTop: a box with its top side thick.</summary>
        private class BorderTopClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("F0 M0,0 H10 V10 H0 Z M1,3 H9 V9 H1 Z");
        }

        /// <summary>BorderBottom: a box with its bottom side thick.</summary>
        private class BorderBottomClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("F0 M0,0 H10 V10 H0 Z M1,1 H9 V7 H1 Z");
        }

        /// <summary>BorderLeft: a box with its left side thick.</summary>
        private class BorderLeftClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("F0 M0,0 H10 V10 H0 Z M3,1 H9 V9 H3 Z");
        }

        /// <summary>BorderRight: a box with its right side thick.</summary>
        private class BorderRightClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("F0 M0,0 H10 V10 H0 Z M1,1 H7 V9 H1 Z");
        }

        /// <summary>LockClosed: a lock with its shackle closed.</summary>
        private class LockClosedClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("M1,5 H9 V10 H1 Z M2,5 V3 A3,3 0 0 1 8,3 V5 H6.8 V3 A1.8,1.8 0 0 0 3.2,3 V5 Z");
        }

        /// <summary>LockOpen: a lock with its shackle open on the right.</summary>
        private class LockOpenClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("M1,5 H9 V10 H1 Z M2,5 V3 A3,3 0 0 1 8,3 V3.5 H6.8 V3 A1.8,1.8 0 0 0 3.2,3 V5 Z");
        }

        /// <summary>Anchor: an anchor: a ring, a shank with a stock, and the arms curving up.</summary>
        private class AnchorClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("M3.5,1.5 A1.5,1.5 0 1 1 6.5,1.5 A1.5,1.5 0 1 1 3.5,1.5 Z M4.3,1.5 A0.7,0.7 0 1 0 5.7,1.5 A0.7,0.7 0 1 0 4.3,1.5 Z M4.5,3 H5.5 V9 H4.5 Z M3,4 H7 V5 H3 Z M0,6 H1 A4,3 0 0 0 9,6 H10 A5,4 0 0 1 0,6 Z");
        }

        /// <summary>Plus: a plus.</summary>
        private class PlusClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("M4,0 H6 V4 H10 V6 H6 V10 H4 V6 H0 V4 H4 Z");
        }

        /// <summary>CheckMark: a check mark.</summary>
        private class CheckMarkClosure
        {
            public static object Build(IServiceProvider serviceProvider) => StreamGeometry.Parse("M0,5 L1.5,3.5 L4,6 L8.5,1.5 L10,3 L4,9 Z");
        }
    }
}
