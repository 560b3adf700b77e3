/*
 * Holds one employee's record: personal and contact data, address, bank account, document numbers,
 * job terms, three experience-period end dates with an acknowledgement, audit fields and four
 * child lists. The HR tests show the repository's rules for it: Edit turns FlActive false once
 * DtDemissao is set and keeps a new DtCienteVencExperiencia only when UserCienteVencExperiencia is
 * set. The experience alert reads the three period dates, Efetivado and the acknowledgement date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CORE.Domain.Entities
{
    public class Funcionario
    {
        [Key]
        public Guid IdFuncionario { get; set; } = Guid.NewGuid();
        public string Nome { get; set; }
        public string Matricula { get; set; }
        public string NomePai { get; set; }
        public string NomeMae { get; set; }
        public DateTime DtNascimento { get; set; }
        public string Nacionalidade { get; set; }
        public string Naturalidade { get; set; }
        public int IdSexo { get; set; }
        public int IdEstadoCivil { get; set; }
        public string Email { get; set; }
        public string NrTelefone { get; set; }
        public string NrCelular { get; set; }

        public string Cep { get; set; }
        public string Logradouro { get; set; }
        public string Numero { get; set; }
        public string Bairro { get; set; }
        public string Cidade { get; set; }
        public int IdEstado { get; set; }

        public string Banco { get; set; }
        public string Agencia { get; set; }
        public string Conta { get; set; }
        public int IdTipoConta { get; set; }

        public string NrCPF { get; set; }
        public DateTime DtEmissaoCPF { get; set; }
        public string NrRG { get; set; }
        public string NrPisNrPasep { get; set; }
        public string NrCTPS { get; set; }
        public string SerieCTPS { get; set; }
        public string UfCTPS { get; set; }
        public DateTime DtEmissaoCTPS { get; set; }
        public string NrTituloEleitoral { get; set; }
        public string NrCertificadoReservista { get; set; }
        public string NrCNH { get; set; }
        public int IdCategoriaHabilitacao { get; set; }
        public DateTime DtPrimeiraCNH { get; set; }
        public DateTime DtVencimentoCNH { get; set; }

        public Guid IdCargo { get; set; }
        public Guid IdLoja { get; set; }
        public decimal SalarioBase { get; set; }
        public DateTime DtAdmissao { get; set; }
        public DateTime? DtDemissao { get; set; }
        /// <summary>
        /// The experience alert skips an employee with this set, even when a period ends today.
        /// </summary>
        public bool Efetivado { get; set; }
        /// <summary>
        /// The alert lists an employee when any of these three falls between today and
        /// QtdDiaAvisoPrazoExperiencia minus one days ahead: with 5, today plus 4 is listed, while
        /// today plus 5 and yesterday are not.
        /// </summary>
        public DateTime? FimPrimeiroPeriodoExperiencia { get; set; }
        public DateTime? FimSegundoPeriodoExperiencia { get; set; }
        public DateTime? FimTerceiroPeriodoExperiencia { get; set; }
        /// <summary>
        /// An acknowledgement dated today hides the employee from the alert; an earlier date does
        /// not.
        /// </summary>
        public DateTime? DtCienteVencExperiencia { get; set; }
        public int? UserCienteVencExperiencia { get; set; }

        public bool? FlActive { get; set; }
        public int CreateUser { get; set; }
        public DateTime? DateModified { get; set; }
        public int? UserModified { get; set; }

        public virtual User USERCreate { get; set; }
        public virtual User USERModification { get; set; }
        public virtual User USERCienteVencExperiencia { get; set; }
        /// <summary>
        /// GetById returns the employee with all four lists loaded.
        /// </summary>
        public virtual List<Documento> Documentos { get; set; }
        public virtual List<Dependente> Dependentes { get; set; }
        public virtual List<Ocorrencia> Ocorrencias { get; set; }
        public virtual List<Encargo> Encargos { get; set; }
    }
}
