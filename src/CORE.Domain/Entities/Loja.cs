/*
 * Describes a store with a Guid key generated per instance, a CNPJ, a description, a nullable
 * FlActive and audit fields; in the tests ValidateCreate finds an existing store by CNPJ alone.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CORE.Domain.Entities
{
    public class Loja
    {
        [Key]
        public Guid IdLoja { get; set; } = Guid.NewGuid();
        public string Nome { get; set; }
        public string CNPJ { get; set; }
        public string Descricao { get; set; }
        public bool? FlActive { get; set; }
        public int CreateUser { get; set; }
        public DateTime? DateModified { get; set; }
        public int? UserModified { get; set; }

        public virtual User USERCreate { get; set; }
        public virtual User USERModification { get; set; }
    }
}
