/*
 * Maps Profile to its table with a non-Unicode name, its ProfileXForm link rows, and the users who
 * created and last modified it.
 */
using CORE.Domain.Entities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace CORE.Infrastructure.Mapping
{
    public class ProfileMapping : EntityTypeConfiguration<Profile>
    {
        public ProfileMapping()
        {

            ToTable("Profile");

            Property(e => e.Name)
                .IsUnicode(false);

            // Deleting a Profile does not cascade to its ProfileXForm rows, and FormMapping sets
            // the same rule for Form.
            HasMany(e => e.ProfileXForm)
               .WithRequired(e => e.Profile)
               .WillCascadeOnDelete(false);

            HasRequired(x => x.USERCreate)
               .WithMany(x => x.Profile1)
               .HasForeignKey(x => x.CreateUser);

            HasOptional(x => x.USERModification)
                .WithMany(x => x.Profile2)
                .HasForeignKey(x => x.UserModified);

        }
    }
}
