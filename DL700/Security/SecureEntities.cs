using System.Data.EntityClient;
using System.Data.Objects;

namespace LORRIRIA.Security
{
    #region Contexts
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public partial class SecureEntities : ObjectContext
    {
        #region Constructors
    
        /// <summary>
        /// Initializes a new SecureEntities object using the connection string found in the 'SecureEntities' section of the application configuration file.
        /// </summary>
        public SecureEntities() : base("name=SecureEntities", "SecureEntities")
        {
            // Lazy loading is switched on before OnContextCreated runs, so a partial
            // implementation of that hook sees it enabled and can still turn it off.
            this.ContextOptions.LazyLoadingEnabled = true;
            OnContextCreated();
        }
    
        /// <summary>
        /// Initialize a new SecureEntities object.
        /// </summary>
        public SecureEntities(string connectionString) : base(connectionString, "SecureEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
            OnContextCreated();
        }
    
        /// <summary>
        /// Initialize a new SecureEntities object.
        /// </summary>
        public SecureEntities(EntityConnection connection) : base(connection, "SecureEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
            OnContextCreated();
        }
        #endregion
        /// <summary>
        /// This is a partial method hook. When no other part of the class gives it a body, the
        /// calls in the constructors are dropped and cost nothing.
        /// </summary>
        partial void OnContextCreated();
        #region ObjectSet Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<Group> Groups
        {
            // The set is created on first access and reused for the life of this context. "Groups"
            // must match the entity set name in the SecureEntities container.
            get { return _Groups  ??  (_Groups = CreateObjectSet<Group>("Groups")); }
        }
        private ObjectSet<Group> _Groups;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<User> Users
        {
            // Same rule as Groups: "Users" must match the entity set name in the model.
            get { return _Users  ??  (_Users = CreateObjectSet<User>("Users")); }
        }
        private ObjectSet<User> _Users;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<Property> Properties
        {
            get { return _Properties  ??  (_Properties = CreateObjectSet<Property>("Properties")); }
        }
        private ObjectSet<Property> _Properties;
        #endregion
    
        #region AddTo Methods
    
        /// <summary>
        /// Deprecated Method for adding a new object to the Groups EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToGroups(Group group)
        {
            // The group is only marked as Added here. Nothing is written to the database until
            // SaveChanges is called on this context.
            base.AddObject("Groups", group);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the Users EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToUsers(User user)
        {
            base.AddObject("Users", user);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the Properties EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToProperties(Property property)
        {
            base.AddObject("Properties", property);
        }

        #endregion
    }

    #endregion
}
