/*
 * Sets up the Entity Framework 6 context for the MySQL database named by the "core" connection
 * string. The static constructor registers an initializer that migrates the schema to the latest
 * migration, and each new instance triggers that initializer before it is used, so the first
 * context created in the process brings the schema up to date. Model building keeps table names
 * unpluralized and applies fluent mappings for some of the entities.
 */
using CORE.Domain.Entities;
using CORE.Infrastructure.Mapping;
using MySql.Data.Entity;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace CORE.Infrastructure
{
    /// <summary>
    /// Makes EF use the MySQL provider services from MySql.Data.Entity for this context.
    /// </summary>
    [DbConfigurationType(typeof(MySqlEFConfiguration))]
    public class DBCore : DbContext
    {
        /// <summary>
        /// A static constructor runs once per type, so the initializer is registered before any
        /// instance calls Database.Initialize.
        /// </summary>
        static DBCore() => Database.SetInitializer(new MigrateDatabaseToLatestVersion<DBCore, Migrations.Configuration>());

        public DBCore()
            : base("name=core")
        {
            // With force false, the initializer runs only if it has not yet run for this context
            // type in the process, so later instances skip the migration check.
            Database.Initialize(false);

            // Proxies are still created, but with lazy loading off, navigation properties stay
            // empty unless they are loaded with Include or explicitly.
            Configuration.LazyLoadingEnabled = false;
            Configuration.AutoDetectChangesEnabled = true;
            Configuration.ProxyCreationEnabled = true;
            // SaveChanges validates tracked entities first and throws DbEntityValidationException
            // on failure, writing nothing.
            Configuration.ValidateOnSaveEnabled = true;
        }
        public virtual DbSet<Funcionario> Funcionario { get; set; }
        public virtual DbSet<Documento> Documento { get; set; }
        public virtual DbSet<Ocorrencia> Ocorrencia { get; set; }
        public virtual DbSet<Dependente> Dependente { get; set; }
        public virtual DbSet<Encargo> Encargo { get; set; }
        public virtual DbSet<Form> FORM { get; set; }
        public virtual DbSet<Profile> PROFILE { get; set; }
        public virtual DbSet<ProfileXForm> PROFILE_X_FORM { get; set; }
        public virtual DbSet<User> USER { get; set; }
        public virtual DbSet<ConfigurationSystem> CONFIGURATION_SYSTEM { get; set; }
        public virtual DbSet<Loja> Loja { get; set; }
        public virtual DbSet<Cargo> Cargo { get; set; }

        
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Table names come from the class names as they are, for example Funcionario rather
            // than Funcionarios.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();

            // Entities without a mapping added here, such as Encargo and Documento, are shaped by
            // conventions and any attributes on their classes.
            modelBuilder.Configurations.Add(new FuncionarioMapping());
            modelBuilder.Configurations.Add(new FormMapping());
            modelBuilder.Configurations.Add(new ProfileMapping());
            modelBuilder.Configurations.Add(new UserMapping());
            modelBuilder.Configurations.Add(new ProfileXFormMapping());
            modelBuilder.Configurations.Add(new ConfigurationSystemMapping());
            modelBuilder.Configurations.Add(new LojaMapping());
            modelBuilder.Configurations.Add(new CargoMapping());
        }
        protected override void Dispose(bool disposing)
        {
            Configuration.LazyLoadingEnabled = false;

            base.Dispose(disposing);
        }
    }
}
