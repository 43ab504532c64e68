using System;
using System.Reflection;

namespace ObdaLio
{
    /// <summary>
    /// Reaches the non-public types and members of a referenced framework assembly by name
    /// (FolderSelectDialog drives the Vista folder picker of System.Windows.Forms with it).
    /// </summary>
    public class Reflector
    {
        /// <summary>
        /// Used for constructors and methods so that private and internal members are found as well
        /// as public ones.
        /// </summary>
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private readonly string _ns;
        private readonly Assembly _asmb;

        /// <param name="ns">Name of the assembly, also the namespace its type names are relative to.</param>
        public Reflector(string ns)
        {
            _ns = ns;
            // ns must name an assembly this one references; otherwise _asmb stays null and every
            // later lookup fails.
            foreach (AssemblyName name in Assembly.GetExecutingAssembly().GetReferencedAssemblies())
            {
                if (name.Name == ns)
                {
                    _asmb = Assembly.Load(name);
                    break;
                }
            }
        }

        /// <summary>Gets a type by its name relative to the namespace; nested types are separated by dots.</summary>
        public Type GetType(string typeName)
        {
            string[] names = typeName.Split('.');
            // Example: "A.B" loads ns + ".A" and then its nested type B; a missing level ends the
            // walk with null rather than an exception.
            Type type = _asmb.GetType(_ns + "." + names[0]);
            for (int i = 1; i < names.Length && type != null; i++)
                type = type.GetNestedType(names[i], BindingFlags.Public | BindingFlags.NonPublic);
            return type;
        }

        /// <summary>Creates an instance of the named type with the first constructor that accepts the parameters.</summary>
        public object New(string name, params object[] parameters)
        {
            Type type = GetType(name);
            // Each constructor is tried in turn; a wrong count or argument type throws, and the
            // next one is tried. An exception thrown inside a matching constructor comes back as
            // TargetInvocationException and is not caught.
            foreach (ConstructorInfo ci in type.GetConstructors(AnyInstance))
            {
                try
                {
                    return ci.Invoke(parameters);
                }
                catch (ArgumentException)
                {
                }
                catch (TargetParameterCountException)
                {
                }
            }
            // Null when no constructor accepted the parameters.
            return null;
        }

        public object Call(object obj, string func, params object[] parameters)
        {
            return CallAs2(obj.GetType(), obj, func, parameters);
        }

        /// <summary>
        /// Starts the search at the given type instead of the runtime type of obj.
        /// </summary>
        public object CallAs(Type type, object obj, string func, params object[] parameters)
        {
            return CallAs2(type, obj, func, parameters);
        }

        /// <summary>Calls the method as declared on <paramref name="type"/> or its bases; out and ref values come back in <paramref name="parameters"/>.</summary>
        public object CallAs2(Type type, object obj, string func, object[] parameters)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                // DeclaredOnly plus the walk up BaseType finds private methods of base classes,
                // which GetMethod on the derived type does not return. An overloaded name throws
                // AmbiguousMatchException.
                MethodInfo mi = t.GetMethod(func, AnyInstance | BindingFlags.DeclaredOnly);
                if (mi != null)
                    return mi.Invoke(obj, parameters);
            }
            throw new MissingMethodException(type.FullName, func);
        }

        /// <summary>Gets the value of a member of the named enum.</summary>
        public object GetEnum(string typeName, string name)
        {
            // Enum members are public static fields, so their value is read with a null target.
            return GetType(typeName).GetField(name).GetValue(null);
        }
    }
}
