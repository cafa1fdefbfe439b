/*
 * Declares a delegate type taking a sender and DGVCellDrawingEventArgs.
 */
using System.Windows.Forms;
using System.Drawing.Printing;

namespace DGVPrinterHelper
{
    public delegate void CellOwnerDrawEventHandler(object sender, DGVCellDrawingEventArgs e);
}
