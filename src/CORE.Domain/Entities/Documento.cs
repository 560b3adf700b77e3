/*
 * Records a file attached to an employee: a name and a path, an integer key, the owning
 * IdFuncionario with its Funcionario navigation, a nullable FlActive and modification audit
 * fields.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CORE.Domain.Entities
{
    public class Documento
    {
        [Key]
        public int IdDocumento { get; set; }
        public Guid IdFuncionario { get; set; }
        public string Nome { get; set; }
        public string Caminho { get; set; }
        public bool? FlActive { get; set; }
        public DateTime? DateModified { get; set; }
        public int? UserModified { get; set; }

        public virtual Funcionario Funcionario { get; set; }
    }
}
