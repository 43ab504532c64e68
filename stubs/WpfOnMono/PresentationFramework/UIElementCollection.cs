// Stand-in for WPF's UIElementCollection under Mono (test runs only): a panel's children in their order, which the Docking
// stand-in adds, enumerates and removes as a report window opens and closes.
using System.Collections;
using System.Collections.Generic;

namespace System.Windows.Controls
{
    public class UIElementCollection : IEnumerable
    {
        private readonly List<UIElement> items = new List<UIElement>();

        public virtual int Count => items.Count;

        public virtual UIElement this[int index] { get { return items[index]; } set { items[index] = value; } }

        public virtual int Add(UIElement element)
        {
            items.Add(element);
            return items.Count - 1;
        }

        public virtual void Insert(int index, UIElement element) => items.Insert(index, element);

        public virtual void Remove(UIElement element) => items.Remove(element);

        public virtual void Clear() => items.Clear();

        public virtual bool Contains(UIElement element) => items.Contains(element);

        public virtual int IndexOf(UIElement element) => items.IndexOf(element);

        public virtual IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
