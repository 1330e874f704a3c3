// Part of the stand-in for the Resco library: namespaces that the application imports but takes no type from.

namespace Resco.OutlookControls
{
    internal static class NamespaceDoc
    {
    }
}

namespace Resco.MessageBox
{
    internal static class NamespaceDoc
    {
    }
}

namespace Resco.CompactChart
{
    internal static class NamespaceDoc
    {
    }
}

namespace Resco.Charting
{
    internal static class NamespaceDoc
    {
    }
}

namespace Resco.AdvancedControls
{
    internal static class NamespaceDoc
    {
    }
}

namespace Resco.Controls.AdvancedList
{
    internal static class NamespaceDoc
    {
    }
}

namespace Resco.Controls.AdvancedTree
{
    internal static class NamespaceDoc
    {
    }
}

namespace Resco.Controls.CommonControls
{
    internal static class NamespaceDoc
    {
    }
}

namespace Resco.Controls.CommonDialogs
{
    internal static class NamespaceDoc
    {
    }
}

namespace Resco.Data.SQLite
{
    internal static class NamespaceDoc
    {
    }
}

namespace Resco.Rendering
{
    internal static class NamespaceDoc
    {
    }
}

namespace Resco.UI.WinCE
{
    internal static class NamespaceDoc
    {
    }
}
