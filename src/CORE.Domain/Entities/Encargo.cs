/*
 * Entity for an Encargo of one Funcionario, with an int TipoMovimentacao and a decimal Valor. Like
 * Dependente, its [Key] IdEncargo gets a new Guid at construction, before any save.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CORE.Domain.Entities
{
    public class Encargo
    {
        [Key]
        public Guid IdEncargo { get; set; } = Guid.NewGuid();
        public Guid IdFuncionario { get; set; }
        public string Nome { get; set; }
        public int TipoMovimentacao { get; set; }
        public decimal Valor { get; set; }
        public bool? FlActive { get; set; }
        public DateTime? DateModified { get; set; }
        public int? UserModified { get; set; }

        public virtual Funcionario Funcionario { get; set; }
    }
}
