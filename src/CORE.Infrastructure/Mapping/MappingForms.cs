/*
 * Maps Form to the FORM table and sets up its one-to-many link to ProfileXForm rows.
 */
using CORE.Domain.Entities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace CORE.Infrastructure.Mapping
{
    public class FormMapping : EntityTypeConfiguration<Form>
    {
        public FormMapping()
        {
            ToTable("FORM");

            Property(e => e.Name)
                .IsUnicode(false);

            // Deleting a Form does not cascade to the ProfileXForm rows that require it.
            HasMany(e => e.ProfileXForm)
                .WithRequired(e => e.Form)
                .WillCascadeOnDelete(false);
        }
    }
}
