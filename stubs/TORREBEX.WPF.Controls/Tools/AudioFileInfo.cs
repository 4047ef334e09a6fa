// Stand-in for the platform's sound-file entry (TORREBEX.Tools.Entity.AudioFileInfo).
namespace TORREBEX.Tools.Entity
{
    public partial class AudioFileInfo
    {
        public string FilePath { get; set; }
        public bool IsDefault { get; set; }
    }
}
