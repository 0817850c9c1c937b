/*
 * Dialog abstraction: the controller's CreateNewMessageBox returns a box whose title, message,
 * buttons and icon are set before Show is called, and Show returns the user's choice as an
 * IMessageBoxResult.
 */
using Talvobex.CrossPlatform.TypeCode;
using ThreadState = System.Threading.ThreadState;

namespace Talvobex.CrossPlatform
{
    public interface IMessageBoxController
    {
        IMessageBox CreateNewMessageBox();
    }

    public interface IMessageBox
    {
        string Title { get; set; }

        string Message { get; set; }

        IMessageBoxButtons Buttons { get; set; }

        IMessageBoxIcon Icon { get; set; }

        IMessageBoxResult Show();
    }
}
