using System.Runtime.CompilerServices;

// The tests reach the agreement manager, which the window of this assembly alone uses.
[assembly: InternalsVisibleTo("Privirio.Tests")]
