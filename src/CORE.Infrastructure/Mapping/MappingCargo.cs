/*
 * Maps Cargo to its table with a non-Unicode name and links each row to the user who created it
 * and, optionally, the one who last modified it.
 */
using CORE.Domain.Entities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace CORE.Infrastructure.Mapping
{
    public class CargoMapping : EntityTypeConfiguration<Cargo>
    {
        public CargoMapping()
        {

            ToTable("Cargo");

            // Stored as varchar, not nvarchar.
            Property(e => e.Nome)
                .IsUnicode(false);

            HasRequired(x => x.USERCreate)
                .WithMany(x => x.Cargo)
                .HasForeignKey(x => x.CreateUser);

            HasOptional(x => x.USERModification)
                .WithMany(x => x.Cargo2)
                .HasForeignKey(x => x.UserModified);

        }
    }
}
