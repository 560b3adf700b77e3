/*
 * Configures the ProfileXForm link rows with a required creating user, an optional modifying user
 * and a required Form keyed by IdForm. No table name is set, so the table name follows
 * conventions.
 */
using CORE.Domain.Entities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace CORE.Infrastructure.Mapping
{
    public class ProfileXFormMapping : EntityTypeConfiguration<ProfileXForm>
    {
        public ProfileXFormMapping()
        {
            HasRequired(x => x.UserCreation)
                .WithMany(x => x.ProfileXForm)
                .HasForeignKey(x => x.CreateUser);

            HasOptional(x => x.UserModification)
                .WithMany(x => x.ProfileXForm1)
                .HasForeignKey(x => x.UserModified);

            // This declares, from the ProfileXForm side, the same relationship FormMapping
            // declares, and adds its IdForm key.
            HasRequired(x => x.Form)
                .WithMany(x => x.ProfileXForm)
                .HasForeignKey(x => x.IdForm);
        }
    }
}
