namespace PRIVIRIO.Controls.GIF
{
    using System.Drawing.Imaging;

    /// <summary>
    /// Kinds of blocks in a GIF stream.
    /// </summary>
    internal enum GifBlockKind
    {
        /// <summary>
        /// A control block such as a graphics control and image descriptor
        /// </summary>
        Control,

        /// <summary>
        /// A graphics rendering block such as plain text extension
        /// </summary>
        GraphicRendering,

        /// <summary>
        /// A special purpose block such as application extension
        /// </summary>
        SpecialPurpose,

        /// <summary>
        /// Any other block. This must be the last one.
        /// </summary>
        Other
    }
}
