// Stand-in for a part of System.Data.Entity under Mono (test runs only): Mono's assembly is the full Entity Framework 4
// but lacks its schema resources (System.Data.Resources.*: the CSDL, SSDL and MSL schemas, the provider manifest's schema,
// the provider services' conceptual schema definitions), so no ObjectContext can load its model there. The EntityFramework
// 6.4.4 package carries the same 16 resources: this writes a copy of Mono's assembly, same name and key, with them added
// (through Mono.Cecil: a monodis/ilasm round trip loses interface implementations that view generation needs), beside the
// tests, where Mono loads it before the one in its GAC.
// Usage: mono SystemDataEntity.exe <Mono's System.Data.Entity.dll> <EntityFramework.dll> <output>
using System;
using System.IO;
using System.Linq;
using Mono.Cecil;

internal static class SystemDataEntity
{
    private static int Main(string[] args)
    {
        AssemblyDefinition target = AssemblyDefinition.ReadAssembly(args[0]);
        AssemblyDefinition source = AssemblyDefinition.ReadAssembly(args[1]);
        var resources = source.MainModule.Resources.OfType<EmbeddedResource>().Where(r => r.Name.StartsWith("System.Data.Resources.")).ToList();
        if (resources.Count == 0)
        {
            Console.Error.WriteLine("no System.Data.Resources.* in " + args[1]);
            return 1;
        }
        foreach (EmbeddedResource resource in resources)
            if (!target.MainModule.Resources.Any(r => r.Name == resource.Name))
                target.MainModule.Resources.Add(new EmbeddedResource(resource.Name, ManifestResourceAttributes.Public, resource.GetResourceData()));
        target.Write(args[2]);
        return 0;
    }
}
