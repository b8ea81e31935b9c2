/*
 * Reads condominium data from an ODBC data source and turns the rows into the ODL transfer
 * objects. Each public method opens its own connection from the same connection string. It runs
 * SQL with positional ? markers, copies reader columns by index into DTOs, and closes the
 * connection on both success and failure. retrieveActaValor merges charge notices and credits into
 * one statement for a date range, retrieveMensalidades compares monthly fees with summed debits,
 * and retrieveReportCaixa lists receipts across all condominiums. Date ranges go in as yyyymmdd
 * strings and are compared with dates formatted the same way in SQL.
 */
using System;
using System.Data.Odbc;
using QuaroVan.ODL;
using System.Collections.Generic;
using System.Text;

namespace QuaroVan.DAL
{
    /// <summary>
    /// Holds no state but the connection string, so one instance can serve any number of calls in
    /// any order.
    /// </summary>
    public class DB
    {
        /// <summary>
        /// Names an ODBC data source rather than a driver and file, so the DSN must be configured
        /// on the machine running the code.
        /// </summary>
        private string cnnString = "DSN=Sollatia_Votacoes;";

        /// <summary>
        /// Returns true only if a connection can be opened and closed; any exception, such as a
        /// missing DSN, yields false instead of propagating.
        /// </summary>
        public bool checkConnect()
        {
            bool connect = true;
            try
            {
                OdbcConnection cnn = new OdbcConnection(cnnString);
                cnn.Open();
                cnn.Close();
            }
            catch (Exception)
            {
                connect = false;
            }
            return connect;
        }

        /// <summary>
        /// Lists all condominiums sorted by name. Failures are swallowed here: the connection is
        /// closed and the rows read before the error are returned, so an empty list can mean no
        /// data or an error.
        /// </summary>
        public List<Condominio> retrieveAllCondominios()
        {
            List<Condominio> list = new List<Condominio>();
            OdbcConnection cnn = new OdbcConnection(cnnString);

            try
            {
                OdbcCommand cmd = new OdbcCommand("SELECT `CodCondominio`, `Nome`, `NContribuinte` FROM `TCondominio` ORDER BY `Nome`", cnn);
                cnn.Open();
                OdbcDataReader reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    Condominio c = new Condominio();

                    c.CodCondominio = reader.GetString(0);
                    c.Nome = reader.GetString(1);
                    // GetValue().ToString() accepts a numeric column and turns a null into an
                    // empty string, where GetString would throw.
                    c.NContribuinte = reader.GetValue(2).ToString();

                    list.Add(c);
                }

                cnn.Close();
            }
            catch (Exception)
            {
                if (cnn.State != System.Data.ConnectionState.Closed)
                    cnn.Close();
            }
            return list;
        }

        /// <summary>
        /// Builds the statement of account for one condominium and period as a UNION of charge
        /// notices (taviso) and credits (tcredito). Both branches have the same twelve columns, so
        /// one reader loop maps both. Exceptions are rethrown after the connection is closed.
        /// </summary>
        public List<DTO_CCActaValor> retrieveActaValor(DTO_CCActa dto)
        {
            List<DTO_CCActaValor> list = new List<DTO_CCActaValor>();
            OdbcConnection cnn = new OdbcConnection(cnnString);

            try
            {
                StringBuilder synSB = new StringBuilder();

                synSB.Append("select ");
                synSB.Append("tpagador.nome, ");
                synSB.Append("tpagador.conjuge,  ");
                synSB.Append("tfraccao.nome,  ");
                synSB.Append("taviso.naviso,  ");
                // Uses the notice's own description unless it is null or only whitespace, in which
                // case the processing run's description is used.
                synSB.Append("IIf( taviso.descricao Is Null, tprocessamento.descricao, IIf( len(trim(taviso.descricao)) > 0, taviso.descricao, tprocessamento.descricao)) as descricao,");
                synSB.Append("taviso.dtEmissao, ");
                synSB.Append("taviso.dtvencimento, ");
                // Row kind constant, cast to TipoDocumento below: 0 here maps to A, and 1 in the
                // credit branch maps to C.
                synSB.Append("0 as TipoDocumento, ");
                // Gives 1 when the payer is the fraction's tenant code, 0 when it is the owner
                // code, and 2 otherwise; a payer matching both gets 1 because that test comes
                // first. The cast to Role follows declaration order: 0 P, 1 I, 2 AP.
                synSB.Append("IIf(tpagador.codPagador = tfraccao.codInquilino, 1, IIf(tpagador.codPagador = tfraccao.codproprietario, 0, 2)) as Role, ");
                synSB.Append("taviso.debito, ");
                synSB.Append("tfraccao.codfraccao, ");
                synSB.Append("tpagador.codPagador ");
                synSB.Append("from ");
                synSB.Append("( ");
                synSB.Append("((taviso left join tpagador on taviso.codPagador = tpagador.codPagador) left join tfraccao on taviso.codFraccao = tfraccao.codFraccao) ");
                synSB.Append("left join TProcessamento on TProcessamento.codProcessamento = taviso.codProc ");
                synSB.Append(") ");
                synSB.Append("where  ");
                synSB.Append("taviso.codcondominio = ? and  ");
                // The due date is formatted as yyyymmdd text so it compares as a string with the
                // parameters; both ends of the range are included.
                synSB.Append("Format(taviso.dtvencimento, 'yyyymmdd') >= ? and ");
                synSB.Append("Format(taviso.dtvencimento, 'yyyymmdd') <= ? and ");
                synSB.Append("taviso.debito <> 0 and ");
                // These equalities drop rows where a left join found no payer, fraction or
                // processing run, so the joins act as inner joins. They also tie fractions and
                // runs to the same condominium.
                synSB.Append("tpagador.codPagador = taviso.codPagador and ");
                synSB.Append("tfraccao.codCondominio = taviso.codcondominio and ");
                synSB.Append("TProcessamento.codCondominio = taviso.codcondominio ");
                // UNION without ALL removes rows identical in every column.
                synSB.Append("     union           ");
                synSB.Append("select  ");
                synSB.Append("tpagador.nome,  ");
                synSB.Append("tpagador.conjuge,   ");
                synSB.Append("tfraccao.nome,   ");
                synSB.Append("tcredito.ncredito,      ");
                synSB.Append("tcredito.descricao, ");
                synSB.Append("tcredito.data,  ");
                // A credit has a single date, so it fills both the issue-date and due-date
                // columns.
                synSB.Append("tcredito.data,  ");
                synSB.Append("1 as TipoDocumento,  ");
                synSB.Append("IIf(tpagador.codPagador = tfraccao.codInquilino, 1, IIf(tpagador.codPagador = tfraccao.codproprietario, 0, 2)) as Role,  ");
                // Credits are negated so charges come out positive and credits negative in the
                // same amount column, and summing Valor gives a balance.
                synSB.Append("-tcredito.credito,  ");
                synSB.Append("tfraccao.codfraccao,  ");
                synSB.Append("tpagador.codPagador         ");
                synSB.Append("from  ");
                synSB.Append("(  ");
                synSB.Append("((tcredito left join tpagador on tcredito.codPagador = tpagador.codPagador) left join tfraccao on tcredito.codFraccao = tfraccao.codFraccao)  ");
                synSB.Append("\t             ");
                synSB.Append(")  ");
                synSB.Append("where   ");
                synSB.Append("tcredito.codcondominio = ? and   ");
                synSB.Append("Format(tcredito.data, 'yyyymmdd') >= ? and  ");
                synSB.Append("Format(tcredito.data, 'yyyymmdd') <= ? and                  ");
                synSB.Append("tcredito.credito <> 0 and  ");
                synSB.Append("tpagador.codPagador = tcredito.codPagador and  ");
                synSB.Append("tfraccao.codCondominio = tcredito.codcondominio ");

                OdbcCommand cmd = new OdbcCommand(synSB.ToString(), cnn);
                // Zero-pads the year to four digits and the month and day to two, matching the SQL
                // 'yyyymmdd' format; month 3 day 5 ends in 0305. Text order then equals date
                // order, and the time of day is ignored.
                string inicio_periodo = String.Format("{0:0000}{1:00}{2:00}", dto.Inicio_Periodo.Year, dto.Inicio_Periodo.Month, dto.Inicio_Periodo.Day);
                string fim_periodo = String.Format("{0:0000}{1:00}{2:00}", dto.Fim_Periodo.Year, dto.Fim_Periodo.Month, dto.Fim_Periodo.Day);

                // ODBC binds ? markers by position, not by name, so these six must follow the
                // marker order: condominium, start, end for the notice branch, then the same three
                // for the credit branch.
                cmd.Parameters.AddWithValue("?", dto.CodCondominio);
                cmd.Parameters.AddWithValue("?", inicio_periodo);
                cmd.Parameters.AddWithValue("?", fim_periodo);
                cmd.Parameters.AddWithValue("?", dto.CodCondominio);
                cmd.Parameters.AddWithValue("?", inicio_periodo);
                cmd.Parameters.AddWithValue("?", fim_periodo);

                cnn.Open();
                OdbcDataReader reader = cmd.ExecuteReader();

                while (reader.Read())
                {

                    DTO_CCActaValor cc = new DTO_CCActaValor();

                    cc.NomeProprietario = reader.GetString(0);
                    cc.NomeConguge = reader.GetValue(1).ToString();
                    cc.NomeFraccao = reader.GetString(2);
                    // Columns 10 and 11 are the fraction and payer codes at the end of the select
                    // list; reordering the SELECT means changing every index here.
                    cc.CodFraccao = reader.GetString(10);
                    cc.NumeroDocumento = reader.GetValue(3).ToString();
                    cc.ProcessamentoInfo = reader.GetValue(4).ToString();
                    // Column 5 is the notice's issue date or the credit's date.
                    cc.DataPagamento = reader.GetDate(5);
                    cc.DataVencimento = reader.GetDate(6);
                    cc.TipoDocumento = (TipoDocumento)reader.GetInt32(7);
                    cc.Role = (Role)reader.GetInt32(8);
                    // Reads the amount through its text form, which accepts whatever numeric type
                    // the driver returns for the combined column; ToString and Parse both use the
                    // current culture.
                    cc.Valor = double.Parse(reader.GetValue(9).ToString());
                    cc.CodProprietario = reader.GetString(11);

                    list.Add(cc);
                }
                cnn.Close();

            }
            catch (Exception)
            {
                if (cnn.State != System.Data.ConnectionState.Closed)
                    cnn.Close();
                throw;
            }
            return list;
        }

        /// <summary>
        /// Finds, per owner code and fraction, positive debits whose total is below the monthly
        /// fee, using three queries on one connection. The result maps payer code to fraction code
        /// to summed debit. Pairs with no debit, or with debits at or above the fee, are absent.
        /// </summary>
        public Dictionary<String, Dictionary<String, double>> retrieveMensalidades(String codCondominio,bool is_fraccao)
        {
            Dictionary<String, Dictionary<String, double>> in_dict = new Dictionary<string, Dictionary<string, double>>();
            Dictionary<String, Dictionary<String, double>> out_dict = new Dictionary<string, Dictionary<string, double>>();
            OdbcConnection cnn = new OdbcConnection(cnnString);

            try
            {
                int meses_periodo = 0;
                StringBuilder synSB = new StringBuilder();
                synSB.Append("select ");
                // Budget length in months is the day difference between start and end, divided by
                // 30 and rounded; 365 days gives 12.17, which rounds to 12.
                synSB.Append("round(DateDiff('d',format(dtinicio, 'dd/mm/yyyy'), format(dtfim, 'dd/mm/yyyy')) / 30, 0) ");
                synSB.Append("from torcamento  ");
                synSB.Append("where codcondominio=? and ");
                // The subquery picks the condominium's highest period value, so only the newest
                // budget row is used; both markers take the condominium code.
                synSB.Append("periodo = (select max(periodo) from torcamento where codcondominio = ?)");

                OdbcCommand cmd = new OdbcCommand(synSB.ToString(), cnn);
                cmd.Parameters.AddWithValue("?", codCondominio);
                cmd.Parameters.AddWithValue("?", codCondominio);

                cnn.Open();
                OdbcDataReader reader = cmd.ExecuteReader();
                // If no budget row exists, meses_periodo stays 0.
                if (reader.Read())
                {
                    meses_periodo = reader.GetInt32(0);
                }
                // The reader must be closed before another command executes on the same open
                // connection.
                reader.Close();
                synSB = new StringBuilder();
                synSB.Append("select codproprietario, codfraccao, codinquilino, (quotaorc + quotafr) as mensalidade ");
                synSB.Append("from tfraccao ");
                synSB.Append("where codcondominio = ?");

                cmd = new OdbcCommand(synSB.ToString(), cnn);
                cmd.Parameters.AddWithValue("?", codCondominio);

                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    string codproprietario = reader.GetString(0);
                    string codfraccao = reader.GetString(1);

                    // Builds owner to fraction to monthly fee, for example quotas of 600 over 12
                    // months give 50. A duplicate owner and fraction pair keeps the first row's
                    // value.
                    if (!in_dict.ContainsKey(codproprietario))
                    {
                        in_dict.Add(codproprietario, new Dictionary<string, double>());
                    }
                    if (!in_dict[codproprietario].ContainsKey(codfraccao))
                    {
                        in_dict[codproprietario].Add(codfraccao, (Convert.ToDouble(reader.GetValue(3)) / meses_periodo));
                    }
                }
                reader.Close();

                synSB = new StringBuilder();
                // Totals only debits greater than zero, per payer and fraction.
                synSB.Append("select codPagador, codfraccao, sum(debito) ");
                synSB.Append("from taviso ");
                synSB.Append("where codcondominio = ? ");
                synSB.Append("and debito > 0 ");
                synSB.Append("group by codPagador, codfraccao ");

                cmd = new OdbcCommand(synSB.ToString(), cnn);
                cmd.Parameters.AddWithValue("?", codCondominio);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    string codProprietario = reader.GetString(0);
                    string codFraccao = reader.GetString(1);
                    double valor = reader.GetDouble(2);

                    // The payer code is looked up among owner keys. A pair is kept only when the
                    // monthly fee exceeds the debit total: a fee of 50 with a total of 30 is kept
                    // as 30, while a total of 50 or 60 is dropped.
                    if (in_dict.ContainsKey(codProprietario) == true && in_dict[codProprietario].ContainsKey(codFraccao) == true && in_dict[codProprietario][codFraccao] > valor)
                    {
                        if (!out_dict.ContainsKey(codProprietario))
                        {
                            out_dict.Add(codProprietario, new Dictionary<string, double>());
                        }
                        if (!out_dict[codProprietario].ContainsKey(codFraccao))
                        {
                            out_dict[codProprietario].Add(codFraccao, valor);
                        }
                    }
                }
                cnn.Close();
            }
            catch (Exception ex)
            {

                if (cnn.State != System.Data.ConnectionState.Closed)
                    cnn.Close();
                // Closes the connection, then passes the failure on to the caller.
                throw ex;
            }

            return out_dict;
        }

        /// <summary>
        /// Lists receipts whose tipodoc is 'O' from every condominium in the date range, sorted by
        /// condominium name, payer name, then date. Failures close the connection and rethrow.
        /// </summary>
        public List<DTO_CaixaValor> retrieveReportCaixa(DTO_Caixa dto)
        {
            List<DTO_CaixaValor> list = new List<DTO_CaixaValor>();
            OdbcConnection cnn = new OdbcConnection(cnnString);

            try
            {
                StringBuilder synSB = new StringBuilder();
                synSB.Append("select ");
                synSB.Append("trecibo.codcondominio, ");
                synSB.Append("tcondominio.nome, ");
                synSB.Append("trecibo.codPagador, ");
                synSB.Append("tpagador.nome, ");
                synSB.Append("data, ");
                synSB.Append("nrecibo, ");
                synSB.Append("valor ");
                // Left joins keep receipts that have no matching payer or condominium; the joined
                // names are then null.
                synSB.Append("from ( trecibo left join tpagador on tpagador.codPagador = trecibo.codPagador ) ");
                synSB.Append("left join tcondominio on tcondominio.codCondominio = trecibo.codCondominio ");
                // BETWEEN includes both bounds, and the parameters use the same yyyymmdd text as
                // the formatted Data.
                synSB.Append("where trecibo.tipodoc = 'O' and Format(Data, 'yyyymmdd') between ? and ? ");
                // Ordinals refer to the select list: 2 is the condominium name, 4 the payer name
                // and 5 the data column.
                synSB.Append("order by 2 asc, 4 asc, 5 asc ");

                OdbcCommand cmd = new OdbcCommand(synSB.ToString(), cnn);
                string inicio_periodo = String.Format("{0:0000}{1:00}{2:00}", dto.Inicio_Periodo.Year, dto.Inicio_Periodo.Month, dto.Inicio_Periodo.Day);
                string fim_periodo = String.Format("{0:0000}{1:00}{2:00}", dto.Fim_Periodo.Year, dto.Fim_Periodo.Month, dto.Fim_Periodo.Day);

                cmd.Parameters.AddWithValue("?", inicio_periodo);
                cmd.Parameters.AddWithValue("?", fim_periodo);

                cnn.Open();
                OdbcDataReader reader = cmd.ExecuteReader();

                while (reader.Read())
                {

                    DTO_CaixaValor cc = new DTO_CaixaValor();

                    cc.CodCondominio = reader.GetString(0);
                    cc.NomeCondominio = reader.GetString(1);
                    // A payer missing from the left join becomes an empty string here instead of
                    // throwing.
                    cc.CodPagador = reader.GetValue(2).ToString();
                    cc.NomePagador = reader.GetValue(3).ToString();
                    // Column 5 holds the receipt number and column 4 the date; the indices follow
                    // the SELECT order, not the order of these assignments.
                    cc.NumeroRecibo = reader.GetString(5);
                    cc.DataRecibo = reader.GetDate(4);
                    cc.Valor = reader.GetDouble(6);

                    list.Add(cc);
                }
                cnn.Close();

            }
            catch (Exception)
            {
                if (cnn.State != System.Data.ConnectionState.Closed)
                    cnn.Close();
                throw;
            }
            return list;
        }

    }
}
