/*
 * Entity Framework context over a supplied EntityConnection, exposing audit trail entries and
 * their properties as object sets, each created on first access and then cached.
 */
namespace LORRIRIA.Security.Audit
{
    using System.Data.Objects;
    using System.Data.EntityClient;
    
    public partial class AuditTrailEntities : ObjectContext
    {
        private ObjectSet<AuditTrailEntry> _AuditTrailEntries;
        private ObjectSet<Property> _Properties;

        /// <summary>
        /// The container name passed here matches the one used in the entity set names below.
        /// </summary>
        public AuditTrailEntities(EntityConnection connection) : base(connection, "AuditTrailEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        public ObjectSet<AuditTrailEntry> AuditTrailEntries
        {
            get
            {
                // Creates the set once per context; later reads return the same cached instance.
                if ((_AuditTrailEntries == null))
                {
                    _AuditTrailEntries = CreateObjectSet<AuditTrailEntry>("AuditTrailEntries");
                }
                return _AuditTrailEntries;
            }
        }
    
        public ObjectSet<Property> Properties
        {
            get
            {
                if ((_Properties == null))
                {
                    _Properties = CreateObjectSet<Property>("Properties");
                }
                return _Properties;
            }
        }

        public void AddToAuditTrailEntries(AuditTrailEntry auditTrailEntry)
        {
            // The entry is only tracked as added here and reaches the database when the context
            // saves changes.
            base.AddObject("AuditTrailEntries", auditTrailEntry);
        }
    
        public void AddToProperties(Property property)
        {
            base.AddObject("Properties", property);
        }
    }
}
