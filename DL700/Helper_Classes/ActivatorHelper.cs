/*
 * Creates one instance of T and of each concrete subclass of T declared in T's own assembly,
 * through each type's public parameterless constructor. The instances are then sorted by T's
 * IComparable ordering before being returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORRIRIA.Helper_Classes
{
    static class ActivatorHelper
    {
        public static IList<T> Activate<T>() where T : class, IComparable
        {
            Type[] allTypes = System.Reflection.Assembly.GetAssembly(typeof(T)).GetTypes();
            List<T> activatedTypes = new List<T>(allTypes.Where(t => (t == typeof(T) || t.IsSubclassOf(typeof(T))) && !t.IsAbstract).Select(t => (System.Activator.CreateInstance(t, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, null, System.Threading.Thread.CurrentThread.CurrentCulture)) as T));
            activatedTypes.Sort();
            return activatedTypes;
        }
    }
}
