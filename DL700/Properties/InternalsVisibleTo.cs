// The tests reach the program's internal classes (the csproj's InternalsVisibleTo item is not generated: GenerateAssemblyInfo is off).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("DL700.Tests")]
