// Stand-in for the Odin Inspector attributes (Sirenix.OdinInspector) the game's fields carry. They only
// drive the editor's inspector, so each keeps its arguments and does nothing.
using System;

namespace Sirenix.OdinInspector
{
    public class RequiredAttribute : Attribute { }

    public class SceneObjectsOnlyAttribute : Attribute { }

    public class BoxGroupAttribute : Attribute
    {
        public BoxGroupAttribute(string p_group) { GroupId = p_group; }

        public string GroupId { get; private set; }
    }

    public class FoldoutGroupAttribute : Attribute
    {
        public FoldoutGroupAttribute(string p_group) { GroupId = p_group; }

        public string GroupId { get; private set; }
    }

    public class TabGroupAttribute : Attribute
    {
        public TabGroupAttribute(string p_tab) { TabName = p_tab; }

        public string TabName { get; private set; }
    }

    public class ListDrawerSettingsAttribute : Attribute
    {
        public int NumberOfItemsPerPage { get; set; }
    }

    public class TableMatrixAttribute : Attribute
    {
        public string HorizontalTitle { get; set; }
        public string VerticalTitle { get; set; }
    }

    /// <summary>Only named as an array element type by the game's AOT reference list.</summary>
    public enum InfoMessageType { }
}
