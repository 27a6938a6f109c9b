// Stand-in for AnotherFileBrowser: the system's file dialog becomes a path read from standard
// input. Not AnotherFileBrowser's code.
using System;

namespace AnotherFileBrowser.Windows
{
    public class BrowserProperties
    {
        public string filter;
        public int filterIndex;
    }

    public class FileBrowser
    {
        // An empty line cancels and calls nothing.
        public void OpenFileBrowser(BrowserProperties browserProperties, Action<string> filepath)
        {
            Console.WriteLine("Open file (" + browserProperties.filter + "), empty line to cancel:");
            string path = Console.ReadLine();
            if (!string.IsNullOrEmpty(path))
            {
                filepath(path);
            }
        }
    }
}
