/*
 * Maps property names to handlers and runs the matching handler when the source raises
 * PropertyChanged. The constructor hooks a WeakEventListener to the source, so the source's event
 * reaches the observer only weakly. Once the observer is collected, the next event unhooks the
 * listener. RegisterHandler and UnregisterHandler take a lambda such as x => x.Name and reduce it
 * to the member name. Both return the observer, so calls can be chained.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using ObdaLio.Helpers.WeakEventListener;

// The program's callers name this class from LORRIRIA.Helper_Classes.
namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Runs a handler when a given property of a source object changes. The source is held weakly and
    /// does not keep the observer alive.
    /// </summary>
    public class PropertyObserver<TPropertySource> where TPropertySource : INotifyPropertyChanged
    {
        private readonly Dictionary<string, Action<TPropertySource>> _propertyNameToHandlerMap = new Dictionary<string, Action<TPropertySource>>();
        private readonly WeakReference _propertySourceRef;

        public PropertyObserver(TPropertySource propertySource)
        {
            if (propertySource == null)
                throw new ArgumentNullException("propertySource");

            _propertySourceRef = new WeakReference(propertySource);
            var listener = new WeakEventListener<PropertyObserver<TPropertySource>, PropertyChangedEventArgs>(this,
                (me, sender, e) => me.OnPropertyChanged(e.PropertyName),
                l => propertySource.PropertyChanged -= l.OnEvent);
            propertySource.PropertyChanged += listener.OnEvent;
        }

        public PropertyObserver<TPropertySource> RegisterHandler(Expression<Func<TPropertySource, object>> expression, Action<TPropertySource> handler)
        {
            if (handler == null)
                throw new ArgumentNullException("handler");

            // One handler per name: registering the same property again replaces the previous
            // handler.
            _propertyNameToHandlerMap[GetPropertyName(expression)] = handler;
            return this;
        }

        public PropertyObserver<TPropertySource> UnregisterHandler(Expression<Func<TPropertySource, object>> expression)
        {
            _propertyNameToHandlerMap.Remove(GetPropertyName(expression));
            return this;
        }

        private void OnPropertyChanged(string propertyName)
        {
            // When the weak reference finds the source gone, no handler runs.
            object source = _propertySourceRef.Target;
            if (source == null)
                return;

            // An empty name means every property changed.
            if (string.IsNullOrEmpty(propertyName))
            {
                // The handlers are copied first, so a handler that registers or unregisters
                // another does not change the dictionary under the loop.
                foreach (Action<TPropertySource> handler in _propertyNameToHandlerMap.Values.ToArray())
                    handler((TPropertySource)source);
            }
            else
            {
                Action<TPropertySource> handler;
                if (_propertyNameToHandlerMap.TryGetValue(propertyName, out handler))
                    handler((TPropertySource)source);
            }
        }

        private static string GetPropertyName(Expression<Func<TPropertySource, object>> expression)
        {
            Expression body = expression.Body;
            // x => x.Count arrives as a conversion of x.Count to object. A reference-type property
            // such as x => x.Name is a member expression already.
            if (body is UnaryExpression)
                body = ((UnaryExpression)body).Operand;   // boxing of a value-type property

            MemberExpression member = body as MemberExpression;
            if (member == null)
                throw new ArgumentException("Expression must name a property: " + expression, "expression");
            // Only the last member is taken, so x => x.A.B gives B.
            return member.Member.Name;
        }
    }
}
