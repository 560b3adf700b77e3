/*
 * Reads and updates the configuration row in CONFIGURATION_SYSTEM through DBCore; GetConfiguration
 * returns the first row or null on an empty table, and Edit changes only Name and ColorSystem.
 */
using System.Linq;
using CORE.Domain.Entities;
using CORE.Domain.Interfaces.Repositories;
using CORE.Infrastructure.Repositories;

namespace CORE.Infrastructure.Repositories
{
    public class ConfigurationRepository : IConfigurationRepository
    {
        private DBCore _context;

        public ConfigurationRepository(DBCore context)
        {
            _context = context;
        }

        public ConfigurationSystem GetConfiguration() {
            // No ordering is given, so with several rows the database decides which one comes
            // first.
            return _context.CONFIGURATION_SYSTEM.FirstOrDefault();
        }
    
        public void Edit(ConfigurationSystem configuration)
        {
            // If no row has this IdConfigurationSystem, entity is null and the next line throws.
            var entity = _context.CONFIGURATION_SYSTEM.Where(x => x.IdConfigurationSystem == configuration.IdConfigurationSystem)
                                .FirstOrDefault();
            entity.Name = configuration.Name;
            entity.ColorSystem = configuration.ColorSystem;
            _context.SaveChanges();
        }
    }
}
