// Stand-in for Silverlight's System.Windows.MessageBox: on the desktop the caption and the text
// go to standard error.
namespace System.Windows
{
    public enum MessageBoxButton
    {
        OK
    }

    public static class MessageBox
    {
        public static void Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.Error.WriteLine(caption + ": " + messageBoxText);
        }
    }
}
