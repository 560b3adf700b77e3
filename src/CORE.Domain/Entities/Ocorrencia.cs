/*
 * Entity for an Ocorrencia of one Funcionario. Its [Key] IdOcorrencia is an int that stays 0 until
 * the store assigns it, since EF convention makes a single int key store-generated.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CORE.Domain.Entities
{
    public class Ocorrencia
    {
        [Key]
        public int IdOcorrencia { get; set; }
        public Guid IdFuncionario { get; set; }
        public string Nome { get; set; }
        public string Descricao { get; set; }
        public DateTime DtOcorrencia { get; set; }
        public bool? FlActive { get; set; }
        public DateTime? DateModified { get; set; }
        public int? UserModified { get; set; }

        public virtual Funcionario Funcionario { get; set; }
    }
}
