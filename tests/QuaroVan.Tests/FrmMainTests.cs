/*
 * Drives the frmMain window end to end through StandIn. Each test loads its own rows into a fresh
 * database, opens the form, sets the condominium and period controls, clicks a button and reads
 * the RTF left on the clipboard. Click seeds the clipboard with a known RTF first, so a test can
 * tell a click that wrote nothing from one that wrote a report. The checks match RTF fragments,
 * not whole documents.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using QuaroVan.ODL;
using Xunit;

namespace QuaroVan.Tests
{
    // The jobs of the window "Conta corrente actas". Mono's clipboard gives back the RTF
    // in ASCII: '€' and 'ç' come back as '?'.
    public class FrmMainTests
    {
        /// <summary>
        /// Inserted out of name order, with C3 lacking its last value, so the start-up test sees
        /// the list sorted by name rather than by insertion or code.
        /// </summary>
        const string Condominios = "INSERT INTO TCondominio VALUES ('C2', 'Rua das Flores 12', '500100200'), ('C1', 'Avenida Central 5', '500300400'), ('C3', 'Beco do Sol 1', NULL);\n";

        // Fracção A: two payers, Bruno with no cônjuge, and three avisos of Ana, dated Nº 7, Nº 150, Nº 3 across the
        // new year; B: one aviso in the period and one before it; C: an aviso paid by a crédito with no description.
        // Aviso descriptions: null and blank fall back to the processamento.
        const string Avisos = Condominios + @"
INSERT INTO TPagador VALUES ('P1', 'Ana Sousa', 'Rui Sousa'), ('P2', 'Bruno Lima', NULL), ('P3', 'Carla Dias', ''), ('P4', 'Duarte Reis', '');
INSERT INTO TFraccao VALUES ('A', 'C1', 'R/C Esq', 'P1', 'P2', 20, 5), ('B', 'C1', '1 Dto', 'P3', NULL, 20, 5), ('C', 'C1', '2 Dto', 'P4', NULL, 20, 5);
INSERT INTO TProcessamento VALUES ('PR1', 'C1', 'Quotas 2024');
INSERT INTO TOrcamento VALUES ('C1', 2024, '2024-01-01', '2024-12-31');
INSERT INTO TAviso VALUES
 (3, 'C1', 'A', 'P1', 'PR1', 'Obras', '2024-02-01', '2024-02-10', 20),
 (7, 'C1', 'A', 'P1', 'PR1', NULL, '2023-12-20', '2024-01-15', 50),
 (150, 'C1', 'A', 'P1', 'PR1', 'Quota', '2024-01-05', '2024-01-15', 10),
 (8, 'C1', 'A', 'P2', 'PR1', ' ', '2024-01-05', '2024-01-15', 30),
 (4, 'C1', 'B', 'P3', 'PR1', 'Quota', '2024-01-01', '2024-01-10', 40),
 (9, 'C1', 'B', 'P3', 'PR1', 'Quota', '2023-12-01', '2023-12-31', 1000),
 (5, 'C1', 'C', 'P4', 'PR1', 'Quota', '2024-01-01', '2024-01-10', 25);
INSERT INTO TCredito VALUES (1, 'C1', 'C', 'P4', NULL, '2024-02-15', 25);
";

        /// <summary>
        /// Rebuilds the database from rows, opens the form, picks condominium C1 and sets the
        /// period to the whole given year; the caller owns and disposes the returned form.
        /// </summary>
        static frmMain OpenOnPeriod(string rows, int year)
        {
            StandIn.Database(rows);
            frmMain form = StandIn.Open();
            form.Control<ComboBox>("cmbCondominios").SelectedValue = "C1";
            form.Control<DateTimePicker>("dtStart").Value = new DateTime(year, 1, 1);
            form.Control<DateTimePicker>("dtEnd").Value = new DateTime(year, 12, 31);
            return form;
        }

        /// <summary>
        /// A minimal RTF put on the clipboard before every click; finding it afterwards means the
        /// button wrote nothing.
        /// </summary>
        const string Before = "{\\rtf1 antes}";

        /// <summary>
        /// Exceptions from the button's handler reach the caller, which the failure test relies on.
        /// </summary>
        static string Click(frmMain form, string button)
        {
            Clipboard.SetText(Before, TextDataFormat.Rtf);
            form.Control<Button>(button).PerformClick();
            return Clipboard.GetText(TextDataFormat.Rtf);
        }

        [Fact]
        public void StartListsTheCondominiumsByName()
        {
            StandIn.Database(Condominios);
            using (frmMain form = StandIn.Open())
            {
                ComboBox combo = form.Control<ComboBox>("cmbCondominios");
                // C1 comes first by name, and the test expects it already selected when the window
                // opens.
                Assert.Equal(new[] { "Avenida Central 5", "Beco do Sol 1", "Rua das Flores 12" }, combo.Items.Cast<Condominio>().Select(c => c.Nome));
                Assert.Equal("C1", combo.SelectedValue);
            }
        }

        [Fact]
        public void ConsultarByFraccao()
        {
            using (frmMain form = OpenOnPeriod(Avisos, 2024))
            {
                string rtf = Click(form, "btnConsultar");

                Assert.StartsWith("{\\rtf1\\ansi O valor a receber", rtf);
                // The total is 150.00: A's 50 + 10 + 30 + 20 plus B's 40. Aviso 9, with both dates
                // in 2023, and C's 25 stay out.
                Assert.Contains(" de 150.00", rtf);
                Assert.Contains("o A \\b0 - 110.00", rtf);
                // Ana's 80.00 is avisos 7, 150 and 3 (50 + 10 + 20), and Bruno's 30.00 is aviso 8;
                // only a fracção with two payers gets this breakdown.
                Assert.Contains("- Este valor divide-se da seguinte forma: \\par - Ana Sousa 80.00", rtf);
                Assert.Contains(" \\par  - Bruno Lima 30.00", rtf);
                Assert.Contains("P \\tab Ana Sousa - Rui Sousa \\par ", rtf);
                Assert.Contains("I \\tab Bruno Lima \\par ", rtf);
                // Aviso 7 is dated 2023-12-20 yet counts for 2024, because its second date falls
                // in January; dates print as dd-MM-yyyy.
                Assert.Contains("7 A \\tab 20-12-2023 \\tab 15-01-2024 \\tab Quotas 2024 \\tab 50.00", rtf);
                Assert.Contains("8 A \\tab 05-01-2024 \\tab 15-01-2024 \\tab Quotas 2024 \\tab 30.00", rtf);
                // Ana's avisos come out in order of their first date (7, 150, 3), not in order of
                // their number.
                Assert.True(rtf.IndexOf("7 A \\tab") < rtf.IndexOf("150 A \\tab 05-01-2024 \\tab 15-01-2024 \\tab Quota \\tab 10.00"));
                Assert.True(rtf.IndexOf("150 A \\tab") < rtf.IndexOf("3 A \\tab 01-02-2024 \\tab 10-02-2024 \\tab Obras"));
                Assert.Contains("o B \\b0 - 40.00", rtf);
                Assert.DoesNotContain("divide-se da seguinte forma: \\par - Carla", rtf);
                // C's only aviso of 25 is matched by a crédito of 25, so neither the fracção nor
                // its payer Duarte appears.
                Assert.DoesNotContain("o C \\b0", rtf);
                Assert.DoesNotContain("Duarte", rtf);
            }
        }

        [Fact]
        public void ConsultarByEntidade()
        {
            using (frmMain form = OpenOnPeriod(Avisos, 2024))
            {
                // By entidade each payer gets a section: A shows twice, 80.00 for Ana and 30.00
                // for Bruno, each with the fracção line and only that payer's own line.
                form.Control<RadioButton>("rdEntidade").Checked = true;
                string rtf = Click(form, "btnConsultar");

                Assert.Contains(" de 150.00", rtf);
                Assert.Contains("o A \\b0 - 80.00?  \\par \\par \\fs20 A \\tab R/C Esq \\par P \\tab Ana Sousa - Rui Sousa", rtf);
                Assert.Contains("o A \\b0 - 30.00?  \\par \\par \\fs20 A \\tab R/C Esq \\par I \\tab Bruno Lima", rtf);
                Assert.Contains("o B \\b0 - 40.00?  \\par \\par \\fs20 B \\tab 1 Dto \\par P \\tab Carla Dias", rtf);
                Assert.DoesNotContain("divide-se", rtf);
                Assert.DoesNotContain("Duarte", rtf);
            }
        }

        [Fact]
        public void ConsultarOnAPeriodWithNoAvisosLeavesTheClipboard()
        {
            // No aviso has a date inside 2025, so nothing is written and the seeded RTF remains.
            using (frmMain form = OpenOnPeriod(Avisos, 2025))
            {
                Assert.Equal(Before, Click(form, "btnConsultar"));
            }
        }

        [Fact]
        public void ConsultarAndRelatorioCaixaFailWhenTheDataSourceFailsAndLeaveTheClipboard()
        {
            using (frmMain form = OpenOnPeriod(Avisos, 2024))
            {
                // The form already loaded its condominiums from the good database; repointing the
                // data source afterwards makes both clicks throw.
                StandIn.DataSource("/nonexistent/sollatia_votacoes.db");
                Assert.ThrowsAny<Exception>(() => Click(form, "btnConsultar"));
                Assert.ThrowsAny<Exception>(() => Click(form, "btnReport"));
                Assert.Equal(Before, Clipboard.GetText(TextDataFormat.Rtf));
            }
        }

        [Fact]
        public void RelatorioCaixa()
        {
            // For March 2024, C1 gets R1 100 + R2 30.50 = 130.50 and C2 gets R3 40 + R7 10 = 50,
            // for 180.50 in all. R4 has 'X' in place of 'O', R5 is in April and R6 in February, so
            // all three stay out. R2, dated the 31st, shows that the end date counts.
            StandIn.Database(Condominios + @"
INSERT INTO TPagador VALUES ('P1', 'Ana Sousa', ''), ('P2', 'Bruno Lima', ''), ('P3', 'Carla Dias', '');
INSERT INTO TRecibo VALUES ('R1', 'C1', 'P1', 'O', '2024-03-01', 100), ('R2', 'C1', 'P2', 'O', '2024-03-31', 30.5),
 ('R3', 'C2', 'P3', 'O', '2024-03-02', 40), ('R4', 'C1', 'P1', 'X', '2024-03-03', 999),
 ('R5', 'C1', 'P1', 'O', '2024-04-01', 777), ('R6', 'C2', 'P3', 'O', '2024-02-29', 555), ('R7', 'C2', NULL, 'O', '2024-03-05', 10);
");
            using (frmMain form = StandIn.Open())
            {
                form.Control<DateTimePicker>("dtStartReport").Value = new DateTime(2024, 3, 1);
                form.Control<DateTimePicker>("dtEndReport").Value = new DateTime(2024, 3, 31);
                string rtf = Click(form, "btnReport");

                Assert.StartsWith("{\\rtf1\\ansi\\rtlch", rtf);
                Assert.Contains("Total recebimentos:  \\b 180.50", rtf);
                Assert.Contains("Avenida Central 5 \\tab \\tab  \\b 130.50", rtf);
                Assert.Contains(" \\b 100.00? \\b0  \\tab 01-03-2024 \\tab R1\\tab Ana Sousa \\par ", rtf);
                Assert.Contains(" \\b 30.50? \\b0  \\tab 31-03-2024 \\tab R2\\tab Bruno Lima \\par ", rtf);
                Assert.Contains("Rua das Flores 12 \\tab \\tab  \\b 50.00", rtf);
                // R7 has no payer, so its name field is empty.
                Assert.Contains(" \\b 10.00? \\b0  \\tab 05-03-2024 \\tab R7\\tab  \\par ", rtf);
                Assert.Contains(" \\b 40.00? \\b0  \\tab 02-03-2024 \\tab R3\\tab Carla Dias \\par ", rtf);
                Assert.DoesNotContain("R4", rtf);
                Assert.DoesNotContain("R5", rtf);
                Assert.DoesNotContain("R6", rtf);
            }
        }
    }
}
