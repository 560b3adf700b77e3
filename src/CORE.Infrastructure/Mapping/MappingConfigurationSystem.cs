/*
 * Maps ConfigurationSystem to the CONFIGURATIONSYSTEM table and sets nothing else, leaving its
 * columns and keys to the entity itself.
 */
using CORE.Domain.Entities;
using CORE.Infrastructure.Mapping;
using System.Data.Entity.ModelConfiguration;


namespace CORE.Infrastructure.Mapping
{
    public class ConfigurationSystemMapping : EntityTypeConfiguration<ConfigurationSystem>
    {
        public ConfigurationSystemMapping()
        {
            ToTable("CONFIGURATIONSYSTEM");
        }
    }
}
