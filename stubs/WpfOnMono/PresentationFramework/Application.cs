// Stand-in for WPF's Application.LoadComponent under Mono (test runs only): there is no XAML reader here, so loading a
// component gives it its named elements (the fields its generated IComponentConnector.Connect sets) as new, blank
// elements (the root's own name: the component): not in a tree, without the XAML's properties, bindings or handlers. Code that fills them (adds children, sets
// texts and visibility) then runs as it does on Windows.
using System.Reflection;

namespace System.Windows
{
    public partial class Application
    {
        public Application()
        {
            Current = this; // the application whose Windows the windows join (Window.cs)
        }

        public static Application Current { get; private set; }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            for (var type = component.GetType(); type != null; type = type.BaseType)
            {
                var connect = type.GetMethod("System.Windows.Markup.IComponentConnector.Connect", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (connect == null)
                    continue;
                byte[] il = connect.GetMethodBody().GetILAsByteArray();
                for (int i = 0; i + 4 < il.Length; i++)
                {
                    if (il[i] != 0x7D)  // stfld
                        continue;
                    FieldInfo field;
                    try { field = connect.Module.ResolveField(BitConverter.ToInt32(il, i + 1)); }
                    catch (Exception) { continue; }
                    if (field.DeclaringType != type || field.FieldType.IsValueType || field.GetValue(component) != null)
                        continue;
                    if (field.FieldType == type)  // the root's own name (x:Name="self"): the component itself
                    {
                        field.SetValue(component, component);
                        continue;
                    }
                    try { field.SetValue(component, Activator.CreateInstance(field.FieldType)); }
                    catch (Exception) { }
                }
                return;
            }
        }

        public static object LoadComponent(Uri resourceLocator)
        {
            return null;
        }
    }
}
