using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Privirio.Tests")]
