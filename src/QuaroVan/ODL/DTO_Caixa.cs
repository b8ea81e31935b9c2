/*
 * Input and output shapes for the receipts report: DTO_Caixa gives the period passed to
 * retrieveReportCaixa, and each DTO_CaixaValor holds one receipt row it returns. Properties only
 * store values.
 */
using System;

namespace QuaroVan.ODL
{
    /// <summary>
    /// Only the date parts of the bounds are used and both are included in the filter. No
    /// condominium code is carried, so the report spans all condominiums.
    /// </summary>
    public class DTO_Caixa
    {
        DateTime inicio_periodo;
        DateTime fim_periodo;

        public DateTime Inicio_Periodo
        {
            get { return inicio_periodo; }
            set { inicio_periodo = value; }
        }
        public DateTime Fim_Periodo
        {
            get { return fim_periodo; }
            set { fim_periodo = value; }
        }
    }

    /// <summary>
    /// One receipt row. CodPagador and NomePagador are empty strings when no payer matched the
    /// receipt, and Valor is read straight from a double column.
    /// </summary>
    public class DTO_CaixaValor
    {
        string codCondominio;
        string nomeCondominio;
        string codPagador;
        string nomePagador;
        string numeroRecibo;
        DateTime dataRecibo;
        double valor;
        
        public string CodCondominio
        {
            get { return codCondominio; }
            set { codCondominio = value; }
        }
        public string NomeCondominio
        {
            get { return nomeCondominio; }
            set { nomeCondominio = value; }
        }
        public string CodPagador
        {
            get { return codPagador; }
            set { codPagador = value; }
        }
        public string NomePagador
        {
            get { return nomePagador; }
            set { nomePagador = value; }
        }
        public string NumeroRecibo
        {
            get { return numeroRecibo; }
            set { numeroRecibo = value; }
        }
        public DateTime DataRecibo
        {
            get { return dataRecibo; }
            set { dataRecibo = value; }
        }
        public double Valor
        {
            get { return valor; }
            set { valor = value; }
        }
    }
}
