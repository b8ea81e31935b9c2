-- Stand-in for the MS Access database behind the ODBC data source Sollatia_Votacoes:
-- the tables and columns that src/QuaroVan/DAL/DB.cs reads, for SQLite.
-- Dates are stored as 'YYYY-MM-DD'.
CREATE TABLE TCondominio (CodCondominio text PRIMARY KEY, Nome text, NContribuinte text);
CREATE TABLE TPagador (CodPagador text PRIMARY KEY, Nome text, Conjuge text);
CREATE TABLE TFraccao (CodFraccao text, CodCondominio text, Nome text, CodProprietario text, CodInquilino text, QuotaOrc double, QuotaFR double);
CREATE TABLE TProcessamento (CodProcessamento text, CodCondominio text, Descricao text);
CREATE TABLE TAviso (NAviso integer, CodCondominio text, CodFraccao text, CodPagador text, CodProc text, Descricao text, DtEmissao date, DtVencimento date, Debito double);
CREATE TABLE TCredito (NCredito integer, CodCondominio text, CodFraccao text, CodPagador text, Descricao text, Data date, Credito double);
CREATE TABLE TOrcamento (CodCondominio text, Periodo integer, DtInicio date, DtFim date);
CREATE TABLE TRecibo (NRecibo text, CodCondominio text, CodPagador text, TipoDoc text, Data date, Valor double);
