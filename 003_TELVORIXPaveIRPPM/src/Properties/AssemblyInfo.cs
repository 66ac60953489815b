using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("PaveIR.Tests")]
