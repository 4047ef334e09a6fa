// Stand-in for the platform's file helper (TORREBEX.Tools.FileHelper): the text of a file, empty
// when it does not exist.
using System.IO;

namespace TORREBEX.Tools
{
    public static partial class FileHelper
    {
        public static string LoadTxtFromFile(string path)
        {
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }
    }
}
