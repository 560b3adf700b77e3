/*
 * Stages the single configuration row, with an id, a color value and a name, only when the table
 * is empty. The row is written when the caller saves.
 */
using CORE.Domain.Entities;
using System.Data.Entity.Migrations;
using System.Linq;

namespace CORE.Infrastructure.Sends
{
    public class ConfigurationSystemMigrations
    {
        public static void AddOrUpdate(DBCore context)
        {
            if (context.CONFIGURATION_SYSTEM.Any()) return;
            context.CONFIGURATION_SYSTEM.AddOrUpdate(new ConfigurationSystem[]
            {
                new ConfigurationSystem
                {
                    IdConfigurationSystem = 1,
                    ColorSystem = "26292e",
                    Name = "CoreSystem"
                }
            });
        }
    }
}
