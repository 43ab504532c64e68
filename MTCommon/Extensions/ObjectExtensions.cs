using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace MTCommon.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>A copy of the whole object graph (through the binary formatter; the type must be [Serializable]).</summary>
        public static T DeepCopy<T>(this T source)
        {
            var formatter = new BinaryFormatter { Context = new StreamingContext(StreamingContextStates.Clone) };
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, source);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        /// <summary>Copies of the items (one graph, so items sharing an object still share its copy), in a new collection.</summary>
        public static ObservableCollection<T> DeepCopy<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source.ToList().DeepCopy());
        }

        public static bool IsClassOrSubclassOf(this Type type, Type baseType)
        {
            return type == baseType || type.IsSubclassOf(baseType);
        }
    }
}
