/*
 * Maps User to the USER table with non-Unicode text columns and an optional link to Profile.
 */
using CORE.Domain.Entities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace CORE.Infrastructure.Mapping
{
    public class UserMapping : EntityTypeConfiguration<User>
    {
        public UserMapping()
        {
            ToTable("USER");

            Property(e => e.Name)
                .IsUnicode(false);

            Property(e => e.Password)
                .IsUnicode(false);

            Property(e => e.Login)
                .IsUnicode(false);

            Property(e => e.Email)
                .IsUnicode(false);

            Property(e => e.Document)
                .IsUnicode(false);

            // Fixed-length and non-Unicode, so Gender is stored as char rather than varchar.
            Property(e => e.Gender)
                .IsFixedLength()
                .IsUnicode(false);

            Property(e => e.Phone)
                .IsUnicode(false);

            // IdProfile may be null, so a user need not have a Profile, and Profile.Users holds
            // the users that do.
            HasOptional(x => x.Profile)
                .WithMany(x => x.Users)
                .HasForeignKey(x => x.IdProfile);
        }
    }
}
