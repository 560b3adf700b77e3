/*
 * Maps Funcionario to its table for Entity Framework 6, keeping its text columns non-Unicode. Each
 * row links to User three times: through CreateUser, which is required, and through UserModified
 * and UserCienteVencExperiencia, which are both optional. It also owns four child collections
 * keyed by IdFuncionario.
 */
using CORE.Domain.Entities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace CORE.Infrastructure.Mapping
{
    public class FuncionarioMapping : EntityTypeConfiguration<Funcionario>
    {
        public FuncionarioMapping()
        {

            ToTable("Funcionario");

            Property(e => e.Nome)
                .IsUnicode(false);

            Property(e => e.Email)
                .IsUnicode(false);

            Property(e => e.NrCPF)
                .IsUnicode(false);

            Property(e => e.NrTelefone)
                .IsUnicode(false);

            HasRequired(x => x.USERCreate)
                .WithMany(x => x.Funcionario)
                .HasForeignKey(x => x.CreateUser);

            HasOptional(x => x.USERModification)
                .WithMany(x => x.Funcionario2)
                .HasForeignKey(x => x.UserModified);

            // Its own inverse collection, Funcionario3, keeps this third User link apart from the
            // other two.
            HasOptional(x => x.USERCienteVencExperiencia)
            .WithMany(x => x.Funcionario3)
                .HasForeignKey(x => x.UserCienteVencExperiencia);

            // Like the three mappings below, each dependent row must have a Funcionario, so its
            // IdFuncionario column is not nullable.
            HasMany(g => g.Dependentes)
                .WithRequired(s => s.Funcionario)
                .HasForeignKey(s => s.IdFuncionario);

            HasMany(g => g.Documentos)
                .WithRequired(s => s.Funcionario)
                .HasForeignKey(s => s.IdFuncionario);

            HasMany(g => g.Ocorrencias)
                .WithRequired(s => s.Funcionario)
                .HasForeignKey(s => s.IdFuncionario);

            HasMany(g => g.Encargos)
                .WithRequired(s => s.Funcionario)
                .HasForeignKey(s => s.IdFuncionario);

        }
    }
}
