/*
 * Generates C# source that declares, with empty bodies, the WPF types and members that a set of
 * built assemblies reference, one file per WPF assembly. References reads each built file's
 * metadata and returns "Assembly:Type  member,member" lines. The main loop resolves each line
 * against Roslyn symbols loaded from the reference assemblies. AddType and AddMember record what
 * is needed in the shared types map, pulling in every stub type a kept signature mentions. Only
 * after all lines are collected does EmitType write each assembly's file, because nested types and
 * partial declarations are looked up in the finished types and hand maps; members already written
 * in hand files under the output folder are skipped.
 */
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Text;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

// Writes stubs/WpfOnMono/<Assembly>/<Assembly>.g.cs: WPF's types and members that the built assemblies reference.
// args: the .NET Framework 4.8 reference assemblies' folder, stubs/WpfOnMono, then the built .dll/.exe files
var refDir = args[0]; var outDir = args[1];
// Only types from these assemblies are emitted; references into any other assembly are ignored by
// InStub and AddRef.
var stubAsms = new HashSet<string> { "PresentationCore", "PresentationFramework", "ReachFramework", "System.Printing", "PresentationFramework.Aero" };
// Assemblies a signature may name besides the stub set; a member whose signature needs a type from
// anywhere else is dropped by Usable.
var monoAsms = new HashSet<string> { "mscorlib", "System", "System.Core", "WindowsBase", "System.Xaml", "System.Xml", "System.Drawing", "System.Windows.Forms", "System.Xml.Linq", "System.Data", "System.Configuration" };
// Facade assemblies are loaded too, so that type forwards in the reference set resolve to their
// real definitions.
var refs = Directory.GetFiles(refDir, "*.dll").Concat(Directory.GetFiles(Path.Combine(refDir, "Facades"), "*.dll"))
    .Select(f => (MetadataReference)MetadataReference.CreateFromFile(f)).ToList();
// The compilation has no syntax trees; it exists only so that each reference can be turned into an
// assembly symbol.
var comp = CSharpCompilation.Create("x", references: refs);
var asmByName = new Dictionary<string, IAssemblySymbol>();
foreach (var r in refs) { if (comp.GetAssemblyOrModuleSymbol(r) is IAssemblySymbol a) asmByName[a.Name] = a; }

// members written by hand beside the generated files: "Ns.Type" -> names (a member name "*" means the whole type is hand-written)
var hand = new Dictionary<string, HashSet<string>>();
// Generated .g.cs files and build output are excluded, so only hand-written declarations count.
foreach (var f in Directory.GetFiles(outDir, "*.cs", SearchOption.AllDirectories).Where(f => !f.EndsWith(".g.cs") && !f.Contains("/obj/")))
{
    var tree = CSharpSyntaxTree.ParseText(File.ReadAllText(f));
    foreach (var td in tree.GetRoot().DescendantNodes().OfType<BaseTypeDeclarationSyntax>())
    {
        // A type outside any namespace gets a key with a leading dot, such as ".Foo". Nested types
        // are keyed by their own name only, not by their containing type.
        var ns = td.Ancestors().OfType<BaseNamespaceDeclarationSyntax>().FirstOrDefault()?.Name.ToString();
        var key = ns + "." + td.Identifier.Text;
        if (!hand.TryGetValue(key, out var set)) hand[key] = set = new();
        // Enums, and classes, structs or interfaces without the partial modifier, get "*", meaning
        // the whole type is hand-written and EmitType skips it.
        if (!(td is TypeDeclarationSyntax t && t.Modifiers.Any(m => m.Text == "partial"))) set.Add("*");
        if (td is TypeDeclarationSyntax tds)
            foreach (var m in tds.Members)
                switch (m)
                {
                    case MethodDeclarationSyntax md: set.Add(md.Identifier.Text); break;
                    case PropertyDeclarationSyntax pd: set.Add(pd.Identifier.Text); break;
                    // Constructors are keyed ".ctor", which matches both the metadata name and the
                    // check in EmitType.
                    case ConstructorDeclarationSyntax: set.Add(".ctor"); break;
                    case FieldDeclarationSyntax fd: foreach (var v in fd.Declaration.Variables) set.Add(v.Identifier.Text); break;
                    case EventFieldDeclarationSyntax ed: foreach (var v in ed.Declaration.Variables) set.Add(v.Identifier.Text); break;
                    case OperatorDeclarationSyntax: set.Add("operator"); break;
                    case IndexerDeclarationSyntax: set.Add("this[]"); break;
                }
    }
}
// True when the type is wholly hand-written or this member name was declared by hand; overloads
// are not distinguished.
bool IsHand(INamedTypeSymbol t, string member) => hand.TryGetValue(t.ContainingNamespace.ToDisplayString() + "." + t.Name, out var s) && (s.Contains("*") || s.Contains(member));

// Each needed stub type maps to the members it must declare; a type can be present with an empty
// set.
var types = new Dictionary<INamedTypeSymbol, HashSet<ISymbol>>(SymbolEqualityComparer.Default);
bool InStub(ITypeSymbol t) => t.ContainingAssembly != null && stubAsms.Contains(t.ContainingAssembly.Name);
// Decides whether a type can be written in generated code: arrays follow their element type, and
// generic types need every type argument to be usable. Pointers, and any kind not listed, are
// rejected.
bool Usable(ITypeSymbol t)
{
    switch (t)
    {
        case IArrayTypeSymbol a: return Usable(a.ElementType);
        case IPointerTypeSymbol: return false;
        case ITypeParameterSymbol: return true;
        case INamedTypeSymbol n:
            if (n.TypeArguments.Any(x => !Usable(x))) return false;
            if (n.ContainingAssembly == null) return false;
            var an = n.ContainingAssembly.Name;
            return stubAsms.Contains(an) || monoAsms.Contains(an);
    }
    return false;
}
// Walks arrays and type arguments so that, for example, List<Brush> registers Brush; generic stub
// types are registered by their open definition.
void AddRef(ITypeSymbol t)
{
    switch (t)
    {
        case IArrayTypeSymbol a: AddRef(a.ElementType); break;
        case INamedTypeSymbol n:
            foreach (var x in n.TypeArguments) AddRef(x);
            if (InStub(n)) AddType(n.OriginalDefinition);
            break;
    }
}
// Collects parameter and return types, property and indexer types, and field or event types; any
// other symbol yields none.
IEnumerable<ITypeSymbol> SigTypes(ISymbol m) => m switch
{
    IMethodSymbol ms => ms.Parameters.Select(p => p.Type).Append(ms.ReturnType),
    IPropertySymbol ps => ps.Parameters.Select(p => p.Type).Append(ps.Type),
    IFieldSymbol fs => new[] { fs.Type },
    IEventSymbol es => new[] { es.Type },
    _ => Array.Empty<ITypeSymbol>()
};
// Dependency order of the stub assemblies: a member of one assembly may only name types from
// itself or from assemblies earlier in this list.
var order = new[] { "PresentationCore", "ReachFramework", "System.Printing", "PresentationFramework", "PresentationFramework.Aero" }.ToList();
// For example, a PresentationCore member whose signature names a PresentationFramework type fails,
// because index 3 is greater than 0.
bool Before(ITypeSymbol t, string asm) => t switch
{
    IArrayTypeSymbol a => Before(a.ElementType, asm),
    INamedTypeSymbol n => n.TypeArguments.All(x => Before(x, asm)) && (!InStub(n) || order.IndexOf(n.ContainingAssembly.Name) <= order.IndexOf(asm)),
    _ => true
};
// Keeps only public, protected or protected internal members with an orderable, usable signature.
// Names that still hold a dot once leading dots are trimmed, such as explicit interface
// implementations, are rejected; ".ctor" survives as "ctor".
bool Accept(ISymbol m) => SigTypes(m).All(x => Before(x, m.ContainingAssembly.Name)) && m.DeclaredAccessibility is Accessibility.Public or Accessibility.Protected or Accessibility.ProtectedOrInternal
    && !m.Name.TrimStart('.').Contains('.') && SigTypes(m).All(Usable);
void AddMember(ISymbol m)
{
    if (!Accept(m)) return;
    var t = m.ContainingType; AddType(t);
    // Returning on a duplicate ends the mutual recursion between an operator and its counterpart.
    if (!types[t].Add(m)) return;
    foreach (var st in SigTypes(m)) AddRef(st);
    if (m is IMethodSymbol { MethodKind: MethodKind.UserDefinedOperator } op)
    {
        // C# requires comparison operators in pairs (== with !=, < with >, <= with >=), so taking
        // one brings in its counterpart.
        var pair = op.Name switch { "op_Equality" => "op_Inequality", "op_Inequality" => "op_Equality", "op_LessThan" => "op_GreaterThan", "op_GreaterThan" => "op_LessThan", "op_LessThanOrEqual" => "op_GreaterThanOrEqual", "op_GreaterThanOrEqual" => "op_LessThanOrEqual", _ => null };
        if (pair != null) foreach (var pm in t.GetMembers(pair)) AddMember(pm);
    }
}
// Registers a stub type before recursing, so cyclic references between types stop at the
// ContainsKey check.
void AddType(INamedTypeSymbol t)
{
    if (!InStub(t) || types.ContainsKey(t)) return;
    types[t] = new HashSet<ISymbol>(SymbolEqualityComparer.Default);
    // A nested type needs its container emitted, since EmitType writes nested types inside their
    // parent.
    if (t.ContainingType != null) AddType(t.ContainingType);
    if (t.BaseType != null && Before(t.BaseType, t.ContainingAssembly.Name)) AddRef(t.BaseType);
    // An interface is taken whole: all of its members and the interfaces it extends.
    if (t.TypeKind == TypeKind.Interface) { foreach (var i in t.Interfaces) AddRef(i); foreach (var m in t.GetMembers()) AddMember(m); }
    if (t.TypeKind == TypeKind.Delegate) foreach (var st in SigTypes(t.DelegateInvokeMethod)) AddRef(st);
    // Every enum field is recorded; EmitType writes all constant fields regardless.
    if (t.TypeKind == TypeKind.Enum) foreach (var m in t.GetMembers().OfType<IFieldSymbol>()) types[t].Add(m);
}

// Each line looks like "PresentationFramework:Ns.Outer/Inner  get_Foo,.ctor", with two spaces
// before an empty or comma-separated member list.
foreach (var line in References(stubAsms, args.Skip(2)))
{
    var parts = line.Split(new[] { "  " }, StringSplitOptions.None);
    // Metadata nests types with '/', but GetTypeByMetadataName expects '+'. An assembly name
    // missing from asmByName throws here.
    var ai = parts[0].IndexOf(':'); var asm = parts[0][..ai]; var tn = parts[0][(ai + 1)..].Replace('/', '+');
    var t = asmByName[asm].GetTypeByMetadataName(tn);
    if (t == null) { Console.Error.WriteLine("not found " + parts[0]); continue; }
    AddType(t);
    var names = parts.Length > 1 && parts[1].Length > 0 ? parts[1].Split(',') : Array.Empty<string>();
    foreach (var n in names)
    {
        string name = n; 
        // An accessor name such as "get_Background" is reduced to "Background", so the property or
        // event is found; both names are searched below.
        foreach (var pre in new[] { "get_", "set_", "add_", "remove_" }) if (n.StartsWith(pre)) { name = n[pre.Length..]; break; }
        // Walks up the base types while they are stub types, stopping at the first level that
        // declares a match, so base overloads are not also taken.
        for (var c = t; c != null && InStub(c); c = c.BaseType)
        {
            var found = c.GetMembers(name).Concat(n != name ? c.GetMembers(n) : Enumerable.Empty<ISymbol>()).ToList();
            // Roslyn names indexers "this[]", so a referenced "Item" accessor is matched to the
            // type's indexers instead.
            if (name == "Item") found.AddRange(c.GetMembers().OfType<IPropertySymbol>().Where(p => p.IsIndexer));
            // Accessor methods are skipped because their property or event is added in their place
            // and declares them.
            if (found.Count > 0) { foreach (var m in found) if (m is not IMethodSymbol { AssociatedSymbol: not null }) AddMember(m); break; }
        }
    }
}

var fq = SymbolDisplayFormat.FullyQualifiedFormat.WithMiscellaneousOptions(SymbolDisplayMiscellaneousOptions.EscapeKeywordIdentifiers);
// void becomes the keyword; any other type is written fully qualified with global:: and keywords
// escaped.
string T(ITypeSymbol t) => (t.SpecialType == SpecialType.System_Void || t.ToDisplayString() is "void" or "System.Void") ? "void" : t.ToDisplayString(fq);
// Anything not public is written as protected, so protected internal loses its internal part.
string Acc(ISymbol m) => m.DeclaredAccessibility == Accessibility.Public ? "public" : "protected";
// Parameter names get '@' so keyword names compile; default values and params modifiers are not
// written.
string Params(IEnumerable<IParameterSymbol> ps) => string.Join(", ", ps.Select(p => (p.RefKind switch { RefKind.Out => "out ", RefKind.Ref => "ref ", RefKind.In => "in ", _ => "" }) + T(p.Type) + " @" + p.Name));
// C# requires out parameters to be assigned before a body returns, so every generated body starts
// with these assignments.
string Outs(IEnumerable<IParameterSymbol> ps) => string.Concat(ps.Where(p => p.RefKind == RefKind.Out).Select(p => "@" + p.Name + " = default; "));
// Only type parameter names are written; constraints are dropped.
string TParams(IEnumerable<ITypeParameterSymbol> tps) => tps.Any() ? "<" + string.Join(", ", tps.Select(x => x.Name)) + ">" : "";
// Integers are cast unchecked to the target type, so a value outside its literal's range still
// compiles as a constant; for instance 3 in enum E becomes "unchecked((global::Ns.E)(3))". Doubles
// use round-trip formatting and named NaN and infinities.
string Lit(object v, ITypeSymbol t)
{
    if (v == null) return "default";
    return v switch
    {
        string s => SymbolDisplay.FormatLiteral(s, true),
        bool b => b ? "true" : "false",
        char c => SymbolDisplay.FormatLiteral(c, true),
        double d => double.IsNaN(d) ? "double.NaN" : double.IsPositiveInfinity(d) ? "double.PositiveInfinity" : double.IsNegativeInfinity(d) ? "double.NegativeInfinity" : d.ToString("R", System.Globalization.CultureInfo.InvariantCulture) + "D",
        float f => float.IsNaN(f) ? "float.NaN" : f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) + "F",
        _ => "unchecked((" + T(t) + ")(" + Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture) + (v is ulong ? "UL" : v is long ? "L" : v is uint ? "U" : "") + "))"
    };
}

// Emitted classes are never declared abstract and their members are never abstract, so the
// override loop after the members covers only abstract methods inherited from a base outside the
// stubs, which a concrete class must implement.
void EmitType(StringBuilder sb, INamedTypeSymbol t, string ind)
{
    var members = types[t];
    // A type marked "*" is declared entirely by hand, so nothing is generated for it.
    if (IsHand(t, "*")) return;
    var name = t.Name;
    switch (t.TypeKind)
    {
        case TypeKind.Enum:
            if (t.GetAttributes().Any(a => a.AttributeClass?.Name == "FlagsAttribute")) sb.AppendLine(ind + "[global::System.Flags]");
            sb.AppendLine($"{ind}public enum {name} : {T(t.EnumUnderlyingType)}");
            sb.AppendLine(ind + "{");
            foreach (var f in t.GetMembers().OfType<IFieldSymbol>().Where(f => f.HasConstantValue)) sb.AppendLine($"{ind}    @{f.Name} = {Lit(f.ConstantValue, t.EnumUnderlyingType)},");
            sb.AppendLine(ind + "}");
            return;
        case TypeKind.Delegate:
            var inv = t.DelegateInvokeMethod;
            sb.AppendLine($"{ind}public delegate {T(inv.ReturnType)} {name}{TParams(t.TypeParameters)}({Params(inv.Parameters)});");
            return;
    }
    bool isIface = t.TypeKind == TypeKind.Interface, isStruct = t.TypeKind == TypeKind.Struct;
    bool isStatic = t.IsStatic;
    // Any hand declaration with the same key makes the generated type partial, so both halves
    // merge.
    bool partial = hand.ContainsKey(t.ContainingNamespace.ToDisplayString() + "." + t.Name);
    var kw = isIface ? "interface" : isStruct ? "struct" : isStatic ? "static class" : "class";
    var bases = new List<string>();
    // A class keeps its base only when the base is not object and is allowed by the assembly
    // order; the interface lists of classes and structs are not written.
    if (!isIface && !isStruct && t.BaseType != null && t.BaseType.SpecialType != SpecialType.System_Object && Before(t.BaseType, t.ContainingAssembly.Name)) bases.Add(T(t.BaseType));
    if (isIface) bases.AddRange(t.Interfaces.Where(Usable).Select(T));
    sb.AppendLine($"{ind}public {(partial ? "partial " : "")}{kw} {name}{TParams(t.TypeParameters)}{(bases.Count > 0 ? " : " + string.Join(", ", bases) : "")}");
    sb.AppendLine(ind + "{");
    var mi = ind + "    ";
    // nested
    foreach (var nt in types.Keys.Where(x => SymbolEqualityComparer.Default.Equals(x.ContainingType, t)).OrderBy(x => x.Name)) EmitType(sb, nt, mi);
    bool hasDefaultCtor = false;
    // Only unsealed, non-static classes may declare virtual members, so elsewhere the virtual
    // modifier is left off.
    bool canVirtual = !isStruct && !t.IsSealed && !isStatic && !isIface;
    // Sorting by name and then by full signature gives the same output for the same input.
    foreach (var m in members.OrderBy(x => x.Name).ThenBy(x => x.ToDisplayString()))
    {
        // Members declared by hand are left out so the partial halves do not clash.
        if (IsHand(t, m.Name) || (m is IMethodSymbol { MethodKind: MethodKind.Constructor } && IsHand(t, ".ctor"))) continue;
        var st = m.IsStatic ? "static " : "";
        var virt = canVirtual && !m.IsStatic && (m.IsVirtual || m.IsAbstract || m.IsOverride) ? "virtual " : "";
        switch (m)
        {
            // A static DependencyProperty field whose name ends in "Property" is registered under
            // the name without that 8-character suffix; a generic owner is written as an open
            // type, such as Foo<,> for two type parameters.
            case IFieldSymbol f:
                if (f.IsConst) sb.AppendLine($"{mi}{Acc(f)} const {T(f.Type)} @{f.Name} = {Lit(f.ConstantValue, f.Type)};");
                else if (f.IsStatic && f.Type.Name == "DependencyProperty" && f.Name.EndsWith("Property"))
                    sb.AppendLine($"{mi}{Acc(f)} static readonly {T(f.Type)} @{f.Name} = global::System.Windows.DependencyProperty.Register(\"{f.Name[..^8]}\", typeof(object), typeof({name}{(t.TypeParameters.Length > 0 ? "<" + new string(',', t.TypeParameters.Length - 1) + ">" : "")}));");
                else sb.AppendLine($"{mi}{Acc(f)} {st}{(f.IsReadOnly ? "readonly " : "")}{T(f.Type)} @{f.Name};");
                break;
            case IEventSymbol e:
                if (isIface) sb.AppendLine($"{mi}event {T(e.Type)} @{e.Name};");
                else sb.AppendLine($"{mi}{Acc(e)} {st}event {T(e.Type)} @{e.Name};");
                break;
            // Class-typed collection properties get a getter that creates the object on first
            // read, so callers that add items never see null; a read-only IList property lazily
            // gets an ArrayList.
            case IPropertySymbol p:
                var acc = (p.GetMethod != null ? "get; " : "") + (p.SetMethod != null ? "set; " : "");
                if (p.IsIndexer)
                {
                    if (isIface) sb.AppendLine($"{mi}{T(p.Type)} this[{Params(p.Parameters)}] {{ {acc}}}");
                    else sb.AppendLine($"{mi}{Acc(p)} {virt}{T(p.Type)} this[{Params(p.Parameters)}] {{ {(p.GetMethod != null ? "get { return default; } " : "")}{(p.SetMethod != null ? "set { } " : "")}}}");
                }
                else if (isIface) sb.AppendLine($"{mi}{T(p.Type)} @{p.Name} {{ {acc}}}");
                else if (!p.IsStatic && p.Type is INamedTypeSymbol { TypeKind: TypeKind.Class, IsStatic: false } pt && ((InStub(pt) || pt.Name is "ObservableCollection" or "List") && (p.SetMethod == null || pt.Name.EndsWith("Collection"))
                    || !pt.IsAbstract && pt.AllInterfaces.Any(i => i.ToDisplayString() == "System.Collections.IEnumerable") && pt.InstanceConstructors.Any(c => c.Parameters.Length == 0 && c.DeclaredAccessibility == Accessibility.Public)))
                    sb.AppendLine($"{mi}{Acc(p)} {virt}{T(p.Type)} @{p.Name} {{ get {{ return field ??= new {T(p.Type)}(); }}{(p.SetMethod != null ? " set { field = value; }" : "")} }}"); // a collection or part the caller fills
                else if (!p.IsStatic && p.SetMethod == null && p.Type.ToDisplayString() == "System.Collections.IList")
                    sb.AppendLine($"{mi}{Acc(p)} {virt}{T(p.Type)} @{p.Name} {{ get {{ return field ??= new global::System.Collections.ArrayList(); }} }}"); // a selection the caller reads and fills
                else sb.AppendLine($"{mi}{Acc(p)} {st}{virt}{T(p.Type)} @{p.Name} {{ get; {(p.SetMethod != null || isStruct ? "set; " : "")}}}");
                break;
            case IMethodSymbol ms:
                if (ms.MethodKind == MethodKind.Constructor)
                {
                    // A struct always has an implicit parameterless constructor, so one is never
                    // written.
                    if (isStruct && ms.Parameters.Length == 0) break;
                    if (ms.Parameters.Length == 0) hasDefaultCtor = true;
                    // Constructors of abstract types are made public, and a body only assigns out
                    // parameters.
                    sb.AppendLine($"{mi}{(t.IsAbstract ? "public" : Acc(ms))} {name}({Params(ms.Parameters)}) {{ {Outs(ms.Parameters)}}}");
                }
                else if (ms.MethodKind == MethodKind.UserDefinedOperator || ms.MethodKind == MethodKind.Conversion)
                {
                    // Conversions become implicit or explicit operators; other operators map their
                    // metadata name, such as op_Addition, to the C# token.
                    var opName = ms.MethodKind == MethodKind.Conversion
                        ? (ms.Name == "op_Implicit" ? "implicit" : "explicit") + " operator " + T(ms.ReturnType)
                        : T(ms.ReturnType) + " operator " + SyntaxFacts.GetText(SyntaxFacts.GetOperatorKind(ms.Name));
                    sb.AppendLine($"{mi}public static {opName}({Params(ms.Parameters)}) {{ return default; }}");
                }
                else if (ms.MethodKind == MethodKind.Ordinary)
                {
                    if (isIface) { sb.AppendLine($"{mi}{T(ms.ReturnType)} @{ms.Name}{TParams(ms.TypeParameters)}({Params(ms.Parameters)});"); break; }
                    var ret = ms.ReturnsVoid ? "" : "return default; ";
                    sb.AppendLine($"{mi}{Acc(ms)} {st}{virt}{T(ms.ReturnType)} @{ms.Name}{TParams(ms.TypeParameters)}({Params(ms.Parameters)}) {{ {Outs(ms.Parameters)}{ret}}}");
                }
                break;
        }
    }
    // Generated constructors have no initializer and so implicitly call base(), so every class
    // without a hand-written constructor gets a public parameterless one.
    if (!isIface && !isStruct && !isStatic && !hasDefaultCtor && !IsHand(t, ".ctor")) sb.AppendLine($"{mi}public {name}() {{ }}");
    // abstract members of a base outside the stubs (Freezable.CreateInstanceCore)
    if (!isIface && !isStruct && t.BaseType != null && !InStub(t.BaseType))
        for (var b = t.BaseType; b != null; b = b.BaseType)
            foreach (var am in b.GetMembers().OfType<IMethodSymbol>().Where(x => x.IsAbstract && x.MethodKind == MethodKind.Ordinary))
                sb.AppendLine($"{mi}{Acc(am)} override {T(am.ReturnType)} {am.Name}({Params(am.Parameters)}) {{ {Outs(am.Parameters)}{(am.ReturnsVoid ? "" : "return default; ")}}}");
    sb.AppendLine(ind + "}");
}

// Only the output folder is created here; each assembly's subfolder must already exist for the
// write below.
Directory.CreateDirectory(outDir);
// Nested types are left out here because EmitType writes them inside their containing types.
foreach (var g in types.Keys.Where(t => t.ContainingType == null).GroupBy(t => t.ContainingAssembly.Name))
{
    var sb = new StringBuilder();
    sb.AppendLine("// Stand-in for WPF's " + g.Key + " under Mono, which has no WPF: the types and members that this program's assemblies");
    sb.AppendLine("// reference, with the signatures of .NET Framework 4.8 and empty bodies; written by tools/WpfOnMono from the built");
    sb.AppendLine("// assemblies' references. Only the test runs under Mono load it; on Windows the real WPF in the GAC is loaded.");
    sb.AppendLine("#pragma warning disable");
    foreach (var ns in g.GroupBy(t => t.ContainingNamespace.ToDisplayString()).OrderBy(x => x.Key))
    {
        sb.AppendLine($"namespace {ns.Key}");
        sb.AppendLine("{");
        foreach (var t in ns.OrderBy(x => x.Name)) EmitType(sb, t, "    ");
        sb.AppendLine("}");
    }
    // The output path is outDir/Assembly/Assembly.g.cs.
    File.WriteAllText(Path.Combine(outDir, g.Key, g.Key + ".g.cs"), sb.ToString());
    // The member count is summed over nested types too, since the types map holds them all.
    Console.WriteLine(g.Key + ": " + g.Count() + " types, " + types.Where(kv => kv.Key.ContainingAssembly.Name == g.Key).Sum(kv => kv.Value.Count) + " members");
}

// The types and members that the built assemblies reference in the given assemblies, as "Assembly:Type  member,member"
static List<string> References(HashSet<string> wpf, IEnumerable<string> files)
{

// Sorted keys and member sets keep the output ordered and free of duplicate member names.
var types = new SortedDictionary<string, SortedSet<string>>();
// WPF's own assemblies and WindowsBase.dll are not scanned, only the files that use them.
foreach (var file in files.Where(f => !wpf.Contains(Path.GetFileNameWithoutExtension(f)) && Path.GetFileName(f) != "WindowsBase.dll")) {
  // Files without metadata, or that are not PE images at all, are skipped.
  using var fs = File.OpenRead(file); using var pe = new PEReader(fs); bool managed; try { managed = pe.HasMetadata; } catch (BadImageFormatException) { managed = false; } if (!managed) continue; var md = pe.GetMetadataReader();
  // Follows a nested type reference out to its outermost type to find the referenced assembly;
  // module or nil scopes give null, and those references are ignored.
  string Scope(TypeReferenceHandle h) { var tr = md.GetTypeReference(h); var s = tr.ResolutionScope;
    if (s.Kind == HandleKind.AssemblyReference) return md.GetString(md.GetAssemblyReference((AssemblyReferenceHandle)s).Name);
    if (s.Kind == HandleKind.TypeReference) return Scope((TypeReferenceHandle)s); return null; }
  // Nested names are joined with '/' to the outer name, for example "Ns.Outer/Inner".
  string Name(TypeReferenceHandle h) { var tr = md.GetTypeReference(h); var s = tr.ResolutionScope;
    var n = (tr.Namespace.IsNil ? "" : md.GetString(tr.Namespace) + ".") + md.GetString(tr.Name);
    if (s.Kind == HandleKind.TypeReference) return Name((TypeReferenceHandle)s) + "/" + n; return n; }
  // Every WPF type reference is registered first, even with no members, which guarantees the
  // member loop below finds its key.
  foreach (var h in md.TypeReferences) { var sc = Scope(h); if (sc != null && wpf.Contains(sc)) { var k = sc + ":" + Name(h); if (!types.ContainsKey(k)) types[k] = new(); } }
  foreach (var mh in md.MemberReferences) { var mr = md.GetMemberReference(mh);
    // A member on a generic instantiation has a type specification parent; the blob starting with
    // ECMA-335 GENERICINST (0x15) is followed by a class or valuetype byte and then the generic
    // type, whose members are recorded.
    if (mr.Parent.Kind == HandleKind.TypeReference) { var th=(TypeReferenceHandle)mr.Parent; var sc = Scope(th); if (sc != null && wpf.Contains(sc)) types[sc + ":" + Name(th)].Add(md.GetString(mr.Name)); }
    else if (mr.Parent.Kind == HandleKind.TypeSpecification) { /* generic instantiations */ var ts = md.GetTypeSpecification((TypeSpecificationHandle)mr.Parent); var br = md.GetBlobReader(ts.Signature); var b = br.ReadByte(); if (b==0x15){ var k2=br.ReadByte(); var th2 = br.ReadTypeHandle(); if (th2.Kind==HandleKind.TypeReference){var sc=Scope((TypeReferenceHandle)th2); if(sc!=null&&wpf.Contains(sc)) types[sc+":"+Name((TypeReferenceHandle)th2)].Add(md.GetString(mr.Name));}} }
  }
}
return types.Select(kv => kv.Key + "  " + string.Join(",", kv.Value)).ToList();

}
