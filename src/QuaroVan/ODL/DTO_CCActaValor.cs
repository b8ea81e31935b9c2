/*
 * Holds one line of a condominium account statement: owner, spouse, fraction, document, role,
 * payment and due dates, processing text and amount, all held in plain get/set properties. Its
 * CompareTo sorts a list of these lines by payment date, then by document number.
 */
using System;

namespace QuaroVan.ODL
{
    public class DTO_CCActaValor : IComparable
    {
        private string nomeProprietario = null;
        private string codProprietario = null;
        private string nomeConguge = null;
        private string nomeFraccao = null;
        private string codFraccao = null;
        private string numeroDocumento = null;
        private TipoDocumento tipoDocumento;
        private Role role;
        private DateTime dataPagamento;
        private DateTime dataVencimento;
        private string processamentoInfo = null;
        private Double valor;

        public string NomeProprietario { get { return nomeProprietario; } set { nomeProprietario = value; } }
        public string CodProprietario { get { return codProprietario; } set { codProprietario = value; } }
        public string NomeConguge { get { return nomeConguge; } set { nomeConguge = value; } }
        public string NomeFraccao { get { return nomeFraccao; } set { nomeFraccao = value; } }
        public string CodFraccao { get { return codFraccao; } set { codFraccao = value; } }
        public string NumeroDocumento { get { return numeroDocumento; } set { numeroDocumento = value; } }
        public TipoDocumento TipoDocumento { get { return tipoDocumento; } set { tipoDocumento = value; } }
        public Role Role { get { return role; } set { role = value; } }
        public DateTime DataPagamento { get { return dataPagamento; } set { dataPagamento = value; } }
        public DateTime DataVencimento { get { return dataVencimento; } set { dataVencimento = value; } }
        public string ProcessamentoInfo { get { return processamentoInfo; } set { processamentoInfo = value; } }
        public Double Valor { get { return valor; } set { valor = value; } }

        public int CompareTo(Object obj)
        {
            if (obj is DTO_CCActaValor)
            {
                // The time of day is dropped, and the date is packed into one sortable integer.
                // For example, 7 May 2013 becomes 2013*10000 + 5*100 + 7 = 20130507.
                int thisValue = (this.dataPagamento.Year * 10000) + (this.dataPagamento.Month * 100) + (this.dataPagamento.Day);
                DTO_CCActaValor incoming = (DTO_CCActaValor)obj;
                int incomingValue = (incoming.dataPagamento.Year * 10000) + (incoming.dataPagamento.Month * 100) + (incoming.dataPagamento.Day);
                if (thisValue != incomingValue)
                    return thisValue.CompareTo(incomingValue);
                // When two dates are equal, document numbers are compared as numbers, so "9" sorts
                // before "10". Both numeroDocumento values must be parsable by long.Parse at that
                // point, or the comparison throws.
                return long.Parse(this.numeroDocumento).CompareTo(long.Parse(incoming.numeroDocumento));
            }
            else
                return 0;
        }
    }

}
