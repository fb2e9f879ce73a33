// Stand-in for Silverlight's System.Windows.Application, with only what Letter Glide calls: the
// event for an exception that escapes the program, and resource streams, which on the desktop
// are files beside the assembly that the uri names.
using System.IO;
using System.Reflection;
using System.Windows.Resources;

namespace System.Windows
{
    public class Application
    {
        private Application()
        {
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                if (UnhandledException != null) UnhandledException(sender, e);
            };
        }

        public static Application Current { get; } = new Application();

        public event EventHandler<UnhandledExceptionEventArgs> UnhandledException;

        // "/WordGame;component/Content/KidsEnglish.xml" opens Content/KidsEnglish.xml beside WordGame.
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string[] parts = uriResource.OriginalString.TrimStart('/').Split(new[] { ";component/" }, StringSplitOptions.None);
            string folder = Path.GetDirectoryName(Assembly.Load(parts[0]).Location);
            return new StreamResourceInfo(File.OpenRead(Path.Combine(folder, parts[1])));
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream)
        {
            Stream = stream;
        }

        public Stream Stream { get; private set; }
    }
}
