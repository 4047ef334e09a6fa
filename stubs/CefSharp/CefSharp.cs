// Stand-in for the CefSharp browser engine library (no registry serves it here): the two
// enums that 002's event and certificate classes carry. No engine is behind them.
namespace CefSharp
{
    public enum CefErrorCode
    {
        None = 0,
        Failed = -2,
        Aborted = -3,
    }

    [System.Flags]
    public enum CertStatus
    {
        None = 0,
    }
}

namespace CefSharp.Wpf
{
    /// <summary>The WPF browser control of the engine; 002 only imports its namespace.</summary>
    public class ChromiumWebBrowser
    {
    }
}
