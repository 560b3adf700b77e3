/*
 * Maps Loja to its table for Entity Framework 6, keeping its text columns non-Unicode and linking
 * each row to the user who created it and the user who last modified it.
 */
using CORE.Domain.Entities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace CORE.Infrastructure.Mapping
{
    public class LojaMapping : EntityTypeConfiguration<Loja>
    {
        public LojaMapping()
        {

            ToTable("Loja");

            Property(e => e.Nome)
                .IsUnicode(false);

            Property(e => e.Descricao)
                .IsUnicode(false);

            HasRequired(x => x.USERCreate)
                .WithMany(x => x.Loja)
                .HasForeignKey(x => x.CreateUser);

            // Optional, so the UserModified key may be null, unlike the required CreateUser above.
            HasOptional(x => x.USERModification)
                .WithMany(x => x.Loja2)
                .HasForeignKey(x => x.UserModified);

        }
    }
}
