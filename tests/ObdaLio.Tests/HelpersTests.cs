/*
 * Tests ObdaLio's helper classes. RelayCommand is checked for following its predicate and passing
 * on the parameter. PropertyObserver must run only the handlers registered for the announced
 * property. A weak collection-changed relay must forward events only from the source it was last
 * given. The converter must turn a XAML FlowDocument into HTML. Model raises PropertyChanged on
 * demand, so the observer test controls exactly which property names are announced.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using LORRIRIA.Helper_Classes;
using ObdaLio.Helpers;
using ObdaLio.Helpers.WeakEventListener;
using ObdaLio.Helpers.XAMLtoHTML;
using Xunit;

namespace ObdaLio.Tests
{
    public class HelpersTests
    {
        private class Model : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public string Name { get; set; }
            public int Count { get; set; }
            /// <summary>
            /// Raise invokes the event directly, so it needs a subscriber, otherwise the call on a
            /// null delegate throws. The observer subscribes before any raise.
            /// </summary>
            public void Raise(string name) { PropertyChanged(this, new PropertyChangedEventArgs(name)); }
        }

        [Fact]
        public void RelayCommand_CanExecuteFollowsItsPredicate_AndExecutePassesTheParameter()
        {
            bool allowed = false;
            object executed = null;
            var command = new RelayCommand(p => executed = p, p => allowed);

            Assert.False(command.CanExecute(null));
            allowed = true;
            Assert.True(command.CanExecute(null));
            // A command made without a predicate can always execute.
            Assert.True(new RelayCommand(p => { }).CanExecute(null));

            command.Execute("x");
            Assert.Equal("x", executed);
            // The execute action is required, and a null one is refused when the command is
            // constructed.
            Assert.Throws<ArgumentNullException>(() => new RelayCommand(null));
        }

        [Fact]
        public void PropertyObserver_RunsOnlyTheRegisteredHandlers()
        {
            var model = new Model();
            int names = 0, counts = 0;
            var observer = new PropertyObserver<Model>(model)
                .RegisterHandler(m => m.Name, m => names++)
                .RegisterHandler(m => m.Count, m => counts++);

            model.Raise("Name");
            Assert.Equal(new[] { 1, 0 }, new[] { names, counts });

            // An empty property name counts as a change to every property, so both registered
            // handlers run once more: names goes from 1 to 2, counts from 0 to 1.
            model.Raise(string.Empty);   // all properties changed
            Assert.Equal(new[] { 2, 1 }, new[] { names, counts });

            observer.UnregisterHandler(m => m.Name);
            model.Raise("Name");
            Assert.Equal(2, names);
            // The selector must name a property directly. An expression that computes a value from
            // a property is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => observer.RegisterHandler(m => m.Name.Length + 1, m => { }));
            // Keeps the observer reachable until the end of the test, so the garbage collector
            // cannot reclaim it while the model is still being raised.
            GC.KeepAlive(observer);
        }

        [Fact]
        public void CollectionChangedWeakEventSource_RelaysOnlyTheCurrentSource()
        {
            var first = new ObservableCollection<int>();
            var second = new ObservableCollection<int>();
            var source = new CollectionChangedWeakEventSource();
            int changes = 0;
            object sender = null;
            source.CollectionChanged += (s, e) => { changes++; sender = s; };

            source.SetEventSource(first);
            first.Add(1);
            Assert.Equal(1, changes);
            Assert.Same(first, sender);

            source.SetEventSource(second);
            // After the switch, changes to the first collection no longer reach the handler; only
            // the Add on the second collection counts.
            first.Add(2);
            second.Add(3);
            Assert.Equal(2, changes);

            // A null source detaches from the last one, so nothing is relayed any more.
            source.SetEventSource(null);
            second.Add(4);
            Assert.Equal(2, changes);
        }

        [Fact]
        public void HtmlFromXamlConverter_MapsFlowElementsAndFormatting()
        {
            const string xaml = "<FlowDocument xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">"
                + "<FlowDocument.Resources><Style /></FlowDocument.Resources>"
                + "<Section><Paragraph TextAlignment=\"Center\">Alarm <Bold>on</Bold><Run Foreground=\"#FFFF0000\" FontSize=\"12\">a &lt; b</Run>"
                + "<LineBreak /><Hyperlink NavigateUri=\"http://x/\">link</Hyperlink></Paragraph></Section></FlowDocument>";

            string html = HtmlFromXamlConverter.ConvertXamlToHtml(xaml);

            // Expected mapping: Section becomes a div inside the body's div, and TextAlignment
            // becomes text-align. Bold becomes b. A Run with Foreground and FontSize becomes a
            // span whose colour drops the alpha byte (#FFFF0000 to #FF0000) and whose size gets
            // px. LineBreak becomes br and Hyperlink becomes a with href. The Resources element is
            // left out, and the escaped < stays escaped.
            Assert.Equal("<html><body><div><div><p style=\"text-align:center;\">Alarm <b>on</b>"
                + "<span style=\"color:#FF0000;font-size:12px;\">a &lt; b</span><br><a href=\"http://x/\">link</a></p></div></div></body></html>", html);
        }
    }
}
