/*
 * Drives the main window, which builds two RTF texts and copies them to the clipboard. On load it
 * fills the condominium list from the database. Consultar fetches the account lines of the chosen
 * condominium and period and groups them by fraction code or owner code. format then writes
 * per-group sections, and a grand total of the groups that have a positive balance. The cash
 * report button fetches receipts for its own date range, and formatCaixa lists them per
 * condominium with totals. All database access goes through the one db instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using QuaroVan.ODL;

namespace QuaroVan
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// One data-access object, shared by the load, query and report handlers.
        /// </summary>
        protected QuaroVan.DAL.DB db = new DAL.DB();
        private List<Condominio> listCondominios;
        public frmMain()
        {
            InitializeComponent();
            // The default start of the query range. Day and month are both 1, so the culture's
            // day/month order does not change the result.
            this.dtStart.Value = DateTime.Parse("01-01-2000");
             this.dtEnd.Value = DateTime.Now;
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            listCondominios = db.retrieveAllCondominios();
            // The list is bound as the data source. SelectedValue then yields the CodCondominio of
            // the chosen item, and Nome is what the user sees.
            this.cmbCondominios.DataSource = listCondominios;
            this.cmbCondominios.ValueMember = "CodCondominio";
            this.cmbCondominios.DisplayMember = "Nome";
        }

        private void btnConsultar_Click(object sender, EventArgs e)
        {
            DTO_CCActa acta = new DTO_CCActa();
            // Expects a condominium to be selected. The value passed on is the CodCondominio of
            // the bound item.
            acta.CodCondominio = cmbCondominios.SelectedValue.ToString();
            acta.Inicio_Periodo = dtStart.Value;
            acta.Fim_Periodo = dtEnd.Value;
            List<DTO_CCActaValor> lstCCActaValor = db.retrieveActaValor(acta);
            
            // With no rows, nothing is formatted, and the clipboard keeps whatever it held before.
            if (lstCCActaValor.Count > 0)
            {
                if (rdFraccao.Checked)
                {
                    // Fraction grouping uses the raw CodFraccao as the key. format trims it only
                    // when printing.
                    Dictionary<String, List<DTO_CCActaValor>> output = new Dictionary<String, List<DTO_CCActaValor>>();
                    foreach (DTO_CCActaValor item in lstCCActaValor)
                    {
                        if (!output.ContainsKey(item.CodFraccao))
                            output[item.CodFraccao] = new List<DTO_CCActaValor>();
                        output[item.CodFraccao].Add(item);
                    }
                    format(true, output,acta.CodCondominio);
                }
                else
                {
                    // Owner grouping uses CodProprietario, so one group may hold lines from
                    // several fractions.
                    Dictionary<String, List<DTO_CCActaValor>> output = new Dictionary<String, List<DTO_CCActaValor>>();
                    foreach (DTO_CCActaValor item in lstCCActaValor)
                    {
                        if (!output.ContainsKey(item.CodProprietario))
                            output[item.CodProprietario] = new List<DTO_CCActaValor>();
                        output[item.CodProprietario].Add(item);
                    }
                    format(false, output, acta.CodCondominio);
                }
            }
        }

        private void format(Boolean fraccao, Dictionary<String, List<DTO_CCActaValor>> input, String codCondominio)
        {
            String fracao;
            Dictionary<String, Dictionary<String, Double>> mensalidades = db.retrieveMensalidades(codCondominio,fraccao);
            StringBuilder writer = new StringBuilder();
            // Opens the RTF group that the closing "}" at the end of the method completes.
            writer.Append("{\\rtf1\\ansi ");

            // Collects the group sections separately, so that the grand total, known only after
            // the loop, can be written before them.
            StringBuilder mainWriter = new StringBuilder();
            Double total = 0;
            if (fraccao)
            {
                // Fraction groups are re-inserted in sorted key order, so the sections appear
                // ordered by fraction code. Owner groups keep the order in which their keys were
                // first added.
                input = new Dictionary<string, List<DTO_CCActaValor>>(new SortedDictionary<String, List<DTO_CCActaValor>>(input));
            }
            foreach (KeyValuePair<String, List<DTO_CCActaValor>> item in input)
            {
                double totalItem = 0;
                StringBuilder innerWriter = new StringBuilder();
                // Sub-groups this group's lines by trimmed fraction code. This feeds the heading
                // list and, in owner mode, the per-fraction sections.
                Dictionary<String, List<DTO_CCActaValor>> temp = new Dictionary<String, List<DTO_CCActaValor>>();
               
                foreach (DTO_CCActaValor cell in item.Value)
                {

                    fracao = cell.CodFraccao.Trim();
                    if (!temp.ContainsKey(fracao))
                        temp.Add(fracao, new List<DTO_CCActaValor>());
                    temp[fracao].Add(cell);

                }

                StringBuilder sbFraccaoCondominio = new StringBuilder();
                // Builds a comma-separated list of fraction codes, e.g. keys "A" and "B" give "A,
                // B".
                Boolean first = false;
                foreach(KeyValuePair<String, List<DTO_CCActaValor>> t in temp)
                {
                   if (!first)
                    {
                        sbFraccaoCondominio.Append(t.Key);
                        first = true;
                    }
                   else
                    {
                        sbFraccaoCondominio.Append(", ");
                        sbFraccaoCondominio.Append(t.Key);
                    }
                    
                }

                innerWriter.Append(" \\fs24 \\b ");
                innerWriter.Append("Fracção " );
                // In fraction mode the heading shows the group key. In owner mode it shows every
                // fraction the owner has lines in.
                innerWriter.Append(fraccao?item.Key.Trim():sbFraccaoCondominio.ToString());
                innerWriter.Append(" \\b0 ");
                foreach (DTO_CCActaValor field in item.Value)	// loop through all fields for each row
                {
                    // The group total adds up every line. For example, 50.00 and -20.00 give
                    // 30.00, printed as "- 30.00€" with the current culture's decimal separator.
                    totalItem += field.Valor;
                }
                innerWriter.Append(String.Format("- {0:0.00}€ ",totalItem));

                if (fraccao)
                {
                    Boolean fOwner = false;
                    // innerCondominos groups lines by owner name. proprietarios maps each owner
                    // code to the first name seen for it, for use in the breakdown below.
                    Dictionary<String, List<DTO_CCActaValor>> innerCondominos = new Dictionary<String, List<DTO_CCActaValor>>();
                    Dictionary<String, String> proprietarios = new Dictionary<String, String>(); ;
                    foreach (DTO_CCActaValor field in item.Value)	// loop through all fields for each row
                    {


                        if (!innerCondominos.ContainsKey(field.NomeProprietario))
                            innerCondominos.Add(field.NomeProprietario, new List<DTO_CCActaValor>());
                        innerCondominos[field.NomeProprietario].Add(field);
                        if (!proprietarios.ContainsKey(field.CodProprietario))
                            proprietarios.Add(field.CodProprietario, field.NomeProprietario);
                    }

                    // Sums amounts per owner code. Two codes that share a name stay separate here
                    // but are merged in innerCondominos.
                    Dictionary<String, Double> pOwner = new Dictionary<String, Double>();
                    foreach (KeyValuePair<String, List<DTO_CCActaValor>> j in innerCondominos)
                    {
                        foreach (DTO_CCActaValor valor in j.Value)
                        {
                            if (!pOwner.ContainsKey(valor.CodProprietario))
                                pOwner.Add(valor.CodProprietario, valor.Valor);
                            else
                                pOwner[valor.CodProprietario] += valor.Valor;
                        }
                    }

                    // The per-owner breakdown is written only when more than one owner code
                    // contributed to the fraction.
                    if (pOwner.Count > 1)
                    {
                        innerWriter.Append("- Este valor divide-se da seguinte forma: \\par");
                        foreach (KeyValuePair<String, Double> kv in pOwner)
                        {
                            innerWriter.Append(" - ");
                            innerWriter.Append(proprietarios[kv.Key]);
                            innerWriter.Append(" ");
                            innerWriter.Append(String.Format("{0:0.00}€", kv.Value));
                            innerWriter.Append(" \\par ");
                        }
                    }

                    innerWriter.Append(" \\par \\par \\fs20 ");
                    foreach (KeyValuePair<String, List<DTO_CCActaValor>> j in innerCondominos)
                    {

                        fOwner = false;
                        // Orders the owner's lines by payment date, then by document number, using
                        // DTO_CCActaValor.CompareTo.
                        j.Value.Sort();
                        foreach (DTO_CCActaValor k in j.Value)
                        {
                            // fOwner makes sure the role/owner line and the column header are
                            // written once per owner block, before its first document.
                            if (!fOwner)
                            {
                                innerWriter.Append(k.Role);
                                innerWriter.Append(" \\tab ");
                                innerWriter.Append(k.NomeProprietario);

                                // NomeConguge must not be null. An empty string means no spouse is
                                // shown.
                                if (k.NomeConguge.Length > 0)
                                {
                                    innerWriter.Append(" - ");
                                    innerWriter.Append(k.NomeConguge);
                                }
                                innerWriter.Append(" \\par ");
                                innerWriter.Append(" \\b Documento \\tab Data \\tab Vencimento \\tab Processamento \\tab Valor \\b0 \\par ");
                                fOwner = true;
                            }
                            innerWriter.Append(k.NumeroDocumento);
                            innerWriter.Append(" ");
                            innerWriter.Append(k.TipoDocumento);
                            innerWriter.Append(" \\tab ");
                            // Dates are written as day-month-year with padding, e.g. 7 May 2013
                            // becomes 07-05-2013.
                            innerWriter.Append(String.Format("{0:00}-{1:00}-{2:0000}", k.DataPagamento.Day, k.DataPagamento.Month, k.DataPagamento.Year));
                            innerWriter.Append(" \\tab ");
                            innerWriter.Append(String.Format("{0:00}-{1:00}-{2:0000}", k.DataVencimento.Day, k.DataVencimento.Month, k.DataVencimento.Year));
                            innerWriter.Append(" \\tab ");
                            innerWriter.Append(k.ProcessamentoInfo);
                            innerWriter.Append(" \\tab ");
                            innerWriter.Append(String.Format("{0:0.00}€", k.Valor));
                            innerWriter.Append(" \\par ");
                        }
                        innerWriter.Append(" \\par ");	// end of row

                    }

                }
                else
                {
                    innerWriter.Append(" \\par \\par \\fs20 ");
                    foreach (KeyValuePair<String, List<DTO_CCActaValor>> j in temp)
                    {
                        // Sorted the same way as in fraction mode, so the first line shown and the
                        // order of the documents follow payment date and then document number.
                        j.Value.Sort();
                        innerWriter.Append(j.Key);
                        innerWriter.Append(" \\tab ");
                        // The fraction name is taken from the first line of the sorted sub-group.
                        innerWriter.Append(j.Value[0].NomeFraccao);
                        innerWriter.Append(" \\par ");

                        // The owner header is built from the first line of each fraction. All
                        // lines here share the owner code the group was keyed on.
                        Boolean fOwner = false;
                        foreach (DTO_CCActaValor valor in j.Value)
                        {
                            if (!fOwner)
                            {
                                innerWriter.Append(valor.Role);
                                innerWriter.Append(" \\tab ");
                                innerWriter.Append(valor.NomeProprietario);
                                
                                if (valor.NomeConguge.Length>0)
                                {
                                    innerWriter.Append(" - ");
                                    innerWriter.Append(valor.NomeConguge);
                                }
                                innerWriter.Append(" \\par ");
                                innerWriter.Append(" \\b Documento \\tab Data \\tab Vencimento \\tab Processamento \\tab Valor \\b0 \\par ");
                                fOwner = true;
                            }
                            innerWriter.Append(valor.NumeroDocumento);
                            innerWriter.Append(" ");
                            innerWriter.Append(valor.TipoDocumento);
                            innerWriter.Append(" \\tab ");
                            innerWriter.Append(String.Format("{0:00}-{1:00}-{2:0000}", valor.DataPagamento.Day, valor.DataPagamento.Month, valor.DataPagamento.Year));
                            innerWriter.Append(" \\tab ");
                            innerWriter.Append(String.Format("{0:00}-{1:00}-{2:0000}", valor.DataVencimento.Day, valor.DataVencimento.Month, valor.DataVencimento.Year));
                            innerWriter.Append(" \\tab ");
                            innerWriter.Append(valor.ProcessamentoInfo);
                            innerWriter.Append(" \\tab ");
                            innerWriter.Append(String.Format("{0:0.00}€", valor.Valor));
                            innerWriter.Append(" \\par ");
                        }
                        innerWriter.Append(" \\par ");	// end of row
                    }
                }

                // Groups with a zero or negative total are left out of both the text and the grand
                // total.
                if (totalItem > 0)  // Show only if there foi a divida
                {
                    mainWriter.Append(innerWriter.ToString());
                    mainWriter.Append(" \\par ");
                    total += totalItem;
                }

            }
            writer.Append("O valor a receber das fracções em relação às quotizações vencidas é de ");
            writer.Append(String.Format("{0:0.00}€ ",total));
            writer.Append("que se dividem da seguinte forma: \\par ");
            writer.Append(mainWriter.ToString());
            writer.Append("}");


                // Replaces the clipboard content with the finished RTF document. The text is not
                // shown in the form itself.
                Clipboard.SetText(writer.ToString(), TextDataFormat.Rtf);
        }

        private void btnReport_Click(object sender, EventArgs e)
        {
            DTO_Caixa caixa = new DTO_Caixa();
            caixa.Inicio_Periodo = dtStartReport.Value;
            caixa.Fim_Periodo= dtEndReport.Value;
            // The cash report uses its own pair of date pickers, independent of the account query
            // range.
            List<DTO_CaixaValor> lstCaixa = db.retrieveReportCaixa(caixa);
            
            formatCaixa(lstCaixa);
        }

        private void formatCaixa(List<DTO_CaixaValor> lst)
        {
            // The first pass computes the overall total and a running total per condominium code.
            // For example, receipts of 10 and 15 for code "C1" give totalCondominio["C1"] = 25.
            Double total = 0;
            Dictionary<String, Double> totalCondominio = new Dictionary<String, Double>();
            StringBuilder mainWriter = new StringBuilder();
            foreach (DTO_CaixaValor item in lst)
            {

                total += item.Valor;

                if (!totalCondominio.ContainsKey(item.CodCondominio))
                    totalCondominio.Add(item.CodCondominio, item.Valor);
                else
                    totalCondominio[item.CodCondominio] += item.Valor;
            }

            // Opens the RTF document. \fs24 sets 12-point text, since RTF font sizes are given in
            // half-points.
            mainWriter.Append("{\\rtf1\\ansi\\rtlch\\fcs1 \\af0\\afs24 \\ltrch\\fcs0 \\f0\\fs24 ");
            mainWriter.Append("Total recebimentos: ");
            mainWriter.Append(String.Format(" \\b {0:0.00}€ \\b0 ",
                                                 total));
            mainWriter.Append(" \\par ");
            Boolean done = false;
            String codCondominioTemp = String.Empty;
            foreach (DTO_CaixaValor item in lst)
            {
                
                        // The second pass writes a condominium heading, with its full total,
                        // whenever the code differs from the previous row's code. A condominium
                        // whose rows are not next to each other therefore gets its heading again,
                        // each time showing the full total.
                        done = codCondominioTemp.Equals(item.CodCondominio);
                        if (!done)
                        {
                            mainWriter.Append(" \\par \\par ");
                            mainWriter.Append(item.NomeCondominio);
                            mainWriter.Append(" \\tab \\tab ");
                            mainWriter.Append(String.Format(" \\b {0:0.00}€ \\b0 ",
                                totalCondominio[item.CodCondominio]));
                            mainWriter.Append(" \\par ");
                        }

                        // Each receipt line shows amount, receipt date, receipt number and payer,
                        // separated by tabs.
                        mainWriter.Append(" \\tab ");
                        mainWriter.Append(String.Format(" \\b {0:0.00}€ \\b0 ",
                            item.Valor));
                        mainWriter.Append(" \\tab ");
                        mainWriter.Append(String.Format("{0:00}-{1:00}-{2:0000}", item.DataRecibo.Day, item.DataRecibo.Month, item.DataRecibo.Year));
                        mainWriter.Append(" \\tab ");
                        mainWriter.Append(item.NumeroRecibo);
                        mainWriter.Append("\\tab ");
                        mainWriter.Append(item.NomePagador);
                        mainWriter.Append(" \\par ");
                        // Remembers the code so that the next row can tell whether it starts a new
                        // condominium.
                        codCondominioTemp = item.CodCondominio;
            }

            // Switches to \fs20 before closing the RTF group, then copies the document to the
            // clipboard.
            mainWriter.Append("\\par \\par \\fs20 } ");
            Clipboard.SetText(mainWriter.ToString(), TextDataFormat.Rtf);
            }

         
        }

}
