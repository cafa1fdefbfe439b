// Stand-in for the DGVPrinter library's cell-drawing event arguments, which NuGet does not serve.
// Only DataGridViewPrinter.cs names it, and nothing reads a member, so it has none.
using System;

namespace DGVPrinterHelper
{
    public class DGVCellDrawingEventArgs : EventArgs
    {
    }
}
