using System.Windows;
using System.Windows.Input;
using MTCommon;
using ObdaLio.Helpers;
using LORRIRIA.Properties;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Base implementation of a viewmodel that holds
    /// a collection of command bindings
    /// </summary>
    public abstract class ViewModelCBBase : NotifyPropertyChangedBase
    {
        #region Fields

        protected abstract void InitializeCommandBindings();

        /// <summary>
        /// Gets the instance of the CommandBindingCollection
        /// </summary>
        public System.Windows.Input.CommandBindingCollection CommandBindings { get; private set; }

        /// <summary>
        /// Creates the collection on first use, so CommandBindings stays null until a binding is
        /// added.
        /// </summary>
        protected void AddCommandBinding(CommandBinding binding)
        {
            if (CommandBindings == null)
                CommandBindings = new System.Windows.Input.CommandBindingCollection();
            CommandBindings.Add(binding);
        }
        #endregion
    }
}
