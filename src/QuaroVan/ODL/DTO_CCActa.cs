/*
 * Plain data holders for the data access layer. DTO_CCActa carries the condominium code and
 * inclusive period that retrieveActaValor filters on, and Condominio holds one row of
 * retrieveAllCondominios. The enums name integer codes that the queries produce. Properties only
 * store and return values, with no validation.
 */
using System;

namespace QuaroVan.ODL
{
    public class DTO_CCActa
    {
        string codCondominio;
        DateTime inicio_periodo;
        DateTime fim_periodo;
        TipoAgrupador agrupado_por;

        public string CodCondominio
        {
            get { return codCondominio; }
            set { codCondominio = value; }
        }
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
        public TipoAgrupador Agrupado_Por
        {
            get { return agrupado_por; }
            set { agrupado_por = value; }
        }
    }

    public class Condominio
    {
        string codCondominio;
        string nome;
        string nContribuinte;

        public string CodCondominio
        {
            get { return codCondominio; }
            set { codCondominio = value; }
        }
        public string Nome
        {
            get { return nome; }
            set { nome = value; }
        }
        public string NContribuinte
        {
            get { return nContribuinte; }
            set { nContribuinte = value; }
        }
    }

    public enum TipoAgrupador { Entidade, Fraccao };
    /// <summary>
    /// Values follow declaration order 0, 1, 2, matching the role codes computed in the account
    /// statement query.
    /// </summary>
    public enum Role { P, I, AP };
    /// <summary>
    /// A is 0 for notice rows and C is 1 for credit rows, as set by the query's TipoDocumento
    /// constant.
    /// </summary>
    public enum TipoDocumento { A, C };
}
