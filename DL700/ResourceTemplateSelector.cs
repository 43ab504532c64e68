using System.Windows;
using System.Windows.Controls;
namespace LORRIRIA
{
    /// <summary>
    /// Defines a DataTemplateSelector that utilizes a resource dictionary
    /// rather than on directly configured on in code.
    /// </summary>
    public abstract class ResourceTemplateSelector : DataTemplateSelector
    {
        #region Fields (1) 

        private ResourceDictionary _resources;

        #endregion Fields 

        #region Properties (1) 

        /// <summary>
        /// Gets or sets the resources.
        /// </summary>
        /// <value>The resources.</value>
        public ResourceDictionary Resources
        {
            // Derived selectors look templates up here. Nothing in this class assigns it, so it
            // stays null until set.
            get { return _resources; }
            set { _resources = value; }
        }

        #endregion Properties 
    }
}
