/*
 * Entity for a Dependente of one Funcionario, linked by IdFuncionario and the virtual navigation.
 * Its [Key] IdDependente gets a new Guid on every construction, so the key exists before any save.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CORE.Domain.Entities
{
    public class Dependente
    {
        [Key]
        public Guid IdDependente { get; set; } = Guid.NewGuid();
        public Guid IdFuncionario { get; set; }
        public string Nome { get; set; }
        public string NrCPF { get; set; }
        public DateTime DtNascimento { get; set; }
        public string Parentesco { get; set; }
        public bool? FlActive { get; set; }
        public DateTime? DateModified { get; set; }
        public int? UserModified { get; set; }

        public virtual Funcionario Funcionario { get; set; }
    }
}
