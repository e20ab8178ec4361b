/*
 * Collects an issuer's receipts, either from blobs listed in a storage table or from XML files in
 * a local folder, and turns them into a signed ConsumoFolios report. ObtenerBoletasPorFecha
 * gathers the BOLETADefType objects and hands them to GenerarConsumoFolios. It then serializes,
 * validates and saves the result and returns its XML text. GenerarConsumoFolios reads the issuer's
 * resolution data from the Actores table and sorts the receipts by folio through
 * ConvertToEmisionVentas. It totals net, exempt and 19 percent VAT amounts, groups the folios into
 * consecutive ranges, and can add a credit-note summary and zeroed summaries for absent document
 * types. FirmarConsumoFolios signs the finished object with the issuer's certificate as the last
 * step.
 */
using TalsaTo.Model;
using TalsaTo.SII.Model;
using TalsaTo.SII.Model.DTE;
using TalsaTo.SII.Model.EnvioBoletas;
using TalsaTo.SII.Model.EnvioFolios;
using StorageAccountWrapper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace TalsaTo.Tools.Certificacion
{
    /// <summary>
    /// Static methods only; each call that needs storage builds its own wrapper from StaticConfig,
    /// so calls share no state.
    /// </summary>
    public class SetBoletas
    {
        #region ConsumoFolios
        //  Entrega un Archivo XML DTE segun los Parametros de Entrada.
        public static async Task<string> ObtenerBoletasPorFecha(string RutEmisor, DateTime FechaInicialEmisionBoleta, DateTime FechaFinalEmisionBoleta, string RutaArchivo, bool OrigenAzure)
        {
            // Two connection strings are built from the same account name, one with each of its
            // two keys; GenerarConsumoFolios repeats the same construction.
            string _connString = String.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
            string _connString2 = String.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
            StorageAccountWrapper.StorageAccountWrapper _wrapper = new StorageAccountWrapper.StorageAccountWrapper(_connString, _connString2, null, null, null);
            // The date bounds go out as text with fixed times, so the query spans from 00:00:00 of
            // the first day to 23:59:59 of the last day. The table is queried in both branches,
            // but its rows are only read when OrigenAzure is true.
            List<Table_WCFBoletaModel> ListaBoletas = _wrapper.GetEntitiesOfWCFBoleta_by_FechaEmision(RutEmisor, "Boleta", FechaInicialEmisionBoleta.ToString("dd-MM-yyyy 00:00:00"), FechaFinalEmisionBoleta.ToString("dd-MM-yyyy 23:59:59"), "WCFBoleta");
            List<BOLETADefType> ListaBoletasDefType = new List<BOLETADefType>();
            // Stays empty on this path, so GenerarConsumoFolios adds no credit-note summary here.
            List<EmisionVentasModel> ListaNotasCredito = new List<EmisionVentasModel>();
            // Folio authorization ranges for receipt type 39, passed on to GenerarConsumoFolios as
            // ListaDocumentos.
            List<RangoDocumentosCAF> ListaCAF = await SetBasico.DescargarCafBlob(RutEmisor, DTEType.Item39);

            BOLETADefType Boleta;
            if (OrigenAzure) 
            {                                  //  Carga Archivo desde Azure, usando Blob indicado en la Tabla (Boleta Electrónica).
                foreach(Table_WCFBoletaModel ItemBoleta in ListaBoletas)
                {
                    //  Se genera temporalmente el BlobName.
                    string BlobName = ItemBoleta.BlobName.Substring(ItemBoleta.BlobName.IndexOf(ItemBoleta.IDEmpresa) + ItemBoleta.IDEmpresa.Length + 1);
                    // Reads the XML text stored under that relative name for the row's IDEmpresa.
                    string ContenidoXml = await SetBasico.LeerArchivo(BlobName, ItemBoleta.IDEmpresa, false);
                    Boleta = DTETools.ConvertToBoleta(ContenidoXml);
                    ListaBoletasDefType.Add(Boleta);
                }
            }
            else
            {                                   //  Carga Archivo desde la Ruta Indicada.
                //  Se ordenan los Archivos del más antiguo al más moderno.
                var targetDirectory = RutaArchivo;
                // Files enter the list oldest first, but ConvertToEmisionVentas later re-sorts the
                // receipts by folio, so this order does not decide the folio ranges.
                var fileEntries = (from file in new DirectoryInfo(targetDirectory).GetFiles("*.xml")
                                   orderby file.LastWriteTime
                                   select file.FullName).ToArray();

                foreach (string ItemFile in fileEntries)
                {
                    // Files are decoded as ISO-8859-1 (Latin-1), so accented characters in the XML
                    // keep their single-byte meaning.
                    Encoding encoding = Encoding.GetEncoding("ISO-8859-1");
                    // A read or parse failure skips only that file; the loop goes on with the
                    // remaining files.
                    try
                    {
                        StreamReader sr = new StreamReader(ItemFile, encoding);
                        string ContenidoXml = sr.ReadToEnd();
                        sr.Close();

                        if (ContenidoXml.Contains("lanmeVex_RCOF"))  //  Este préfijo se usa para enviar multiples DTE juntos. Es usado por LanmeVex.
                        {
                            // The text passes through FormatearContenidoXml before being parsed as
                            // the multi-DTE wrapper type.
                            ContenidoXml = FormatearContenidoXml(ContenidoXml);
                            lanmeVex_RCOF lanmeVexRCOF = DTETools.ConvertToLanmeVexRCOF(ContenidoXml);
                            // Every DTE inside the wrapper is added, so one file can contribute
                            // several receipts.
                            ListaBoletasDefType.AddRange(lanmeVexRCOF.DTEField);
                        }
                        else
                        {
                            Boleta = DTETools.ConvertToBoleta(ContenidoXml);
                            ListaBoletasDefType.Add(Boleta);
                        }
                    }
                    catch (Exception)
                    {
                        //  Los archivos que no se pueden leer como Boleta se omiten.
                    }
                }
            }

            // The sequence number is fixed at 1 and only the first day is passed. The report's
            // FchInicio and FchFinal both carry that day, even when the query covered several
            // days.
            ConsumoFolios consumoFolios = await GenerarConsumoFolios(RutEmisor, FechaInicialEmisionBoleta, 1, ListaBoletasDefType, ListaCAF, ListaNotasCredito);
            string Resultado = "";
            // The same serialized text is validated, saved and returned. The validation outcome in
            // lValidacion and Resultado does not change what is returned or written.
            String sConsumoFolios2 = DTETools.ConvertToString(consumoFolios, false, true);
            bool lValidacion = DTETools.IsValidConsumoFolios(sConsumoFolios2, false, out Resultado);
            string carpetaConsumoFolios = @"C:\Users\Usuario\Documents\TalsaTo archivos test\Archivos Envio SII\ConsumoFolios\";
            // With the system's separators: under Mono, MONO_IOMAP maps the '\' of a file's path but not those of CreateDirectory.
            Directory.CreateDirectory(carpetaConsumoFolios.Replace('\\', Path.DirectorySeparatorChar));
            // Writes the signed report as ConsumoFolios.xml into the folder created just above.
            DTETools.Serializar(consumoFolios, carpetaConsumoFolios + "ConsumoFolios.xml");

            return sConsumoFolios2;
        }

        public static String FormatearContenidoXml(String ContenidoXml)
        {
            // d holds one double quote, used to spell out the namespaced opening tag.
            string d = "\"";
            // Text without "<Boleta " (a Boleta start tag carrying attributes) is returned
            // unchanged.
            if (ContenidoXml.Contains("<Boleta "))
            {
                // Keeps only the first Boleta element, from the first "<Boleta" to the end of the
                // first "</Boleta>"; the 9 added is that closing tag's length. Any later Boleta
                // elements are dropped.
                ContenidoXml = ContenidoXml.Substring(ContenidoXml.IndexOf("<Boleta"));
                ContenidoXml = ContenidoXml.Substring(0, ContenidoXml.IndexOf("</Boleta>") + 9);
                // Only this exact namespace form is reduced to a bare "<Boleta>". The rename below
                // matches just that bare tag, so this step must come first.
                ContenidoXml = ContenidoXml.Replace("<Boleta xmlns=" + d + "http://www.sii.cl/SiiDte" + d + ">", "<Boleta>");
                ContenidoXml = ContenidoXml.Replace("<Boleta>", "<BOLETADefType>");
                ContenidoXml = ContenidoXml.Replace("</Boleta>", "</BOLETADefType>");
                string sError = "";
                // The result of this check stays in lValbida and sError; the returned text is the
                // same either way.
                bool lValbida =              DTETools.IsValidBoleta(ContenidoXml, false, out sError);
            }
            return ContenidoXml;
        }

        public static async Task<ConsumoFolios> GenerarConsumoFolios(string RutEmisor, DateTime FechaEmision, int NumeroSecuenciaEnvio, List<BOLETADefType> ListaBoletasDefType, List<RangoDocumentosCAF> ListaDocumentos, List<EmisionVentasModel> ListaNotasCredito, bool UsarTotalLineasDetalle = false, bool CrearResumenesVacios = false)
        {
            string _connString = String.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
            string _connString2 = String.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
            StorageAccountWrapper.StorageAccountWrapper _wrapper = new StorageAccountWrapper.StorageAccountWrapper(_connString, _connString2, null, null, null);
            // The issuer's Actores row supplies RutEnvia and the resolution date and number for
            // the cover.
            Table_ActoresModel actor = _wrapper.GetEntitieOfActores_by_IDEmpresa(RutEmisor, "Actores", 0); 
            ConsumoFolios consumoFolios = new ConsumoFolios();
            List<ConsumoFoliosDocumentoConsumoFolios> ListaDocConsumoFolios = new List<ConsumoFoliosDocumentoConsumoFolios>();
            ConsumoFoliosDocumentoConsumoFolios setConsumoFolios = new ConsumoFoliosDocumentoConsumoFolios();
            setConsumoFolios.ID = "SetConsumoFolios";
            List<ConsumoFoliosDocumentoConsumoFoliosCaratula> ListaDocConsumoFoliosCaratula = new List<ConsumoFoliosDocumentoConsumoFoliosCaratula>();
            ConsumoFoliosDocumentoConsumoFoliosCaratula docConsumoFoliosCaratula = new ConsumoFoliosDocumentoConsumoFoliosCaratula();
            docConsumoFoliosCaratula.RutEmisor = RutEmisor;
            docConsumoFoliosCaratula.RutEnvia = actor.IDRepresentanteLegal;
            docConsumoFoliosCaratula.FchResol = Convert.ToDateTime(actor.FechaResolucion);
            // The resolution number is normalized through Convert.ToInt32 before being written
            // back as text.
            docConsumoFoliosCaratula.NroResol = Convert.ToInt32(actor.NumeroResolucion).ToString();
            // Round-tripping through "yyyy-MM-dd" drops the time of day, so start and end are both
            // midnight of FechaEmision.
            docConsumoFoliosCaratula.FchInicio = Convert.ToDateTime(FechaEmision.ToString("yyyy-MM-dd"));
            docConsumoFoliosCaratula.FchFinal = Convert.ToDateTime(FechaEmision.ToString("yyyy-MM-dd"));
            docConsumoFoliosCaratula.SecEnvio = NumeroSecuenciaEnvio.ToString();
            // Taken when the cover is built, before FirmarConsumoFolios runs.
            docConsumoFoliosCaratula.TmstFirmaEnv = DateTime.Now;
            ListaDocConsumoFoliosCaratula.Add(docConsumoFoliosCaratula);
            setConsumoFolios.Caratula = ListaDocConsumoFoliosCaratula.ToArray();
            List<ConsumoFoliosDocumentoConsumoFoliosResumen> ListaDocConsumoFoliosResumen = new List<ConsumoFoliosDocumentoConsumoFoliosResumen>();
            // ConvertToEmisionVentas sorts the caller's list in place by folio, so both lists end
            // up in ascending folio order. The range logic below depends on that order.
            List<EmisionBoletasModel> ListaBoletas = ConvertToEmisionVentas(ListaBoletasDefType);
            // Gets one empty placeholder per receipt; only its Count is read, for FoliosEmitidos.
            List<BOLETADefType> ListaBoletaDoc = new List<BOLETADefType>();
            double MontoNetoBoleta = 0;
            double MontoNetoResumen = 0;
            double MontoExentoBoleta = 0;
            double MontoExentoResumen = 0;
            double MontoIvaBoleta = 0;
            double MontoIvaResumen = 0;
            double MontoAfectoBoleta = 0;
            double MontoAfectoResumen = 0;
            double MontoTotalBoleta = 0;
            double MontoTotalResumen = 0;
            double PrecioUnitarioSinIva = 0;
            double mntItem = 0.00;
            // A fixed 19 percent rate: PorcentajeIva is 0.19 and PorcentajeIvaMasUno is 1.19.
            double FactorIva = 19;
            double PorcentajeIva = FactorIva / 100;
            double PorcentajeIvaMasUno = 1 + FactorIva / 100;
            foreach (EmisionBoletasModel ev in ListaBoletas)
            {
                BOLETADefType boleta = new BOLETADefType();
                ListaBoletaDoc.Add(boleta);
                // Per-receipt amounts restart at zero, so a receipt with no taxable lines keeps an
                // IVA of 0.
                MontoNetoBoleta = 0;
                MontoExentoBoleta = 0;
                MontoIvaBoleta = 0;
                MontoAfectoBoleta = 0;
                //  Se suman los items afectos y exentos de la boleta.
                foreach (EmisionBoletasDetalleModel detalle in ev.Detalle)
                {
                    // ConvertToEmisionVentas only ever sets IndExencion to 0 or 1, so every line
                    // lands in one of these two branches.
                    if (detalle.IndExencion == 0)
                    {
                        // Line prices include VAT, so the net unit price is price / 1.19; e.g.
                        // 1190 x 2 gives 1000 x 2 = 2000 taxable net. It stays unrounded until the
                        // receipt is totalled.
                        PrecioUnitarioSinIva = Convert.ToDouble(detalle.PrecioUnitario) / Convert.ToDouble(PorcentajeIvaMasUno);
                        mntItem = Convert.ToDouble(PrecioUnitarioSinIva) * Convert.ToDouble(detalle.Cantidad);
                        MontoAfectoBoleta += mntItem;
                    }
                    else if (detalle.IndExencion == 1)
                    {
                        mntItem = Convert.ToDouble(detalle.PrecioUnitario) * Convert.ToDouble(detalle.Cantidad);
                        MontoExentoBoleta += mntItem;
                    }
                }
                //  Se almacena la funcionalidad de usar el MontoTotal de la línea cuando se debe realizar Ventas imprimiendo el Precio Unitario sin Iva.                   
                if (UsarTotalLineasDetalle)
                {
                    // Only lines whose Total exceeds 1 count here, each as price x quantity. Net
                    // is rounded with Math.Round's default (to even) and IVA is the remainder, so
                    // net + IVA equals that total exactly.
                    MontoTotalBoleta = ev.Detalle.Where(d => d.Total > 1).Sum(d => d.PrecioUnitario * d.Cantidad);
                    MontoNetoBoleta = Math.Round(MontoTotalBoleta / Convert.ToDouble(PorcentajeIvaMasUno));
                    MontoIvaBoleta = MontoTotalBoleta - MontoNetoBoleta;
                }
                //  Se cambia la Formula de cálculo para soportar el Precio Unitario con nuevos decimales.
                else
                {
                    // Net is rounded once per receipt, away from zero, and IVA is 19 percent of
                    // that rounded net. E.g. one line at 1000 gives 840.34 -> 840 net, 159.6 ->
                    // 160 IVA, and a total of 1000.
                    MontoNetoBoleta = Math.Round(MontoAfectoBoleta, MidpointRounding.AwayFromZero);
                    if (MontoAfectoBoleta > 0)
                    {
                        MontoIvaBoleta = Math.Round(Convert.ToDouble(MontoNetoBoleta) * Convert.ToDouble(PorcentajeIva), MidpointRounding.AwayFromZero);
                    }
                }

                //  Se calcula el total acumulado del envío
                MontoTotalBoleta = MontoNetoBoleta + MontoExentoBoleta + MontoIvaBoleta;
                // Each receipt's amounts add into report-wide totals; MontoTotalBoleta, just set,
                // is this receipt's net + exempt + IVA.
                MontoNetoResumen += MontoNetoBoleta;
                MontoAfectoResumen += MontoAfectoBoleta;
                MontoIvaResumen += MontoIvaBoleta;
                MontoExentoResumen += MontoExentoBoleta;
                MontoTotalResumen += MontoTotalBoleta;
            }

            //  Se recalcula el Neto y el Iva globales para que puedan ser diferentes a la operación normal.
            if (UsarTotalLineasDetalle)
            {
                // With this option the report's net comes from the grand total alone, rounded away
                // from zero, and IVA is the remainder. The summary's net and IVA may therefore
                // differ from the sums of the per-receipt values.
                MontoNetoResumen = Math.Round(MontoTotalResumen / Convert.ToDouble(PorcentajeIvaMasUno), MidpointRounding.AwayFromZero);
                MontoIvaResumen = MontoTotalResumen - MontoNetoResumen;
            }

            int RangoActual = 0;
            ConsumoFoliosDocumentoConsumoFoliosResumen docConsumoFoliosResumen = new ConsumoFoliosDocumentoConsumoFoliosResumen();
            docConsumoFoliosResumen.TipoDocumento = Convert.ToInt32(DTEType.Item39).ToString();
            // Amounts are written with double.ToString under the current culture.
            docConsumoFoliosResumen.MntNeto = MontoNetoResumen.ToString();
            docConsumoFoliosResumen.MntIva = MontoIvaResumen.ToString();
            // The text "19,00" is parsed with the current culture's separators, so it reads as 19
            // where the comma is the decimal separator.
            docConsumoFoliosResumen.TasaIVA = Convert.ToDecimal("19,00");
            docConsumoFoliosResumen.TasaIVASpecified = true;
            docConsumoFoliosResumen.MntExento = MontoExentoResumen.ToString();
            docConsumoFoliosResumen.MntTotal = MontoTotalResumen.ToString();
            // No voided folios are counted, so FoliosUtilizados equals the number of receipts.
            docConsumoFoliosResumen.FoliosAnulados = "0";
            docConsumoFoliosResumen.FoliosEmitidos = ListaBoletaDoc.Count.ToString();
            docConsumoFoliosResumen.FoliosUtilizados = (Convert.ToInt32(docConsumoFoliosResumen.FoliosEmitidos) + Convert.ToInt32(docConsumoFoliosResumen.FoliosAnulados)).ToString();
            List<ConsumoFoliosDocumentoConsumoFoliosResumenRangoUtilizados> ListaResumenRangosUtilizados = new List<ConsumoFoliosDocumentoConsumoFoliosResumenRangoUtilizados>();
            ConsumoFoliosDocumentoConsumoFoliosResumenRangoUtilizados ResumenRangosUtilizados = new ConsumoFoliosDocumentoConsumoFoliosResumenRangoUtilizados();
            // Inicial and Final start as the lowest and highest folio. With no receipts both stay
            // null, and neither a range nor a type-39 summary is added.
            if (ListaBoletas.Count > 0)
            {
                ResumenRangosUtilizados.Inicial = ListaBoletas[0].FolioDoc.ToString();
                ResumenRangosUtilizados.Final = ListaBoletas[ListaBoletas.Count - 1].FolioDoc.ToString();
            }
            if (ResumenRangosUtilizados.Inicial != null)
            {
                // RangoActual holds the folio expected next if the current run continues.
                RangoActual = Convert.ToInt32(ResumenRangosUtilizados.Inicial);
            }
            // Splits the sorted folios into consecutive runs. A folio above RangoActual closes the
            // current run at RangoActual - 1 and opens a new one; e.g. 5, 6, 9 gives 5-6 and 9-9.
            foreach (EmisionBoletasModel ItemBoletas in ListaBoletas)
            {
                if (RangoActual < ItemBoletas.FolioDoc)
                {
                    ResumenRangosUtilizados.Final = (RangoActual - 1).ToString();
                    ListaResumenRangosUtilizados.Add(ResumenRangosUtilizados);
                    ResumenRangosUtilizados = new ConsumoFoliosDocumentoConsumoFoliosResumenRangoUtilizados();
                    ResumenRangosUtilizados.Inicial = ItemBoletas.FolioDoc.ToString();
                    ResumenRangosUtilizados.Final = ItemBoletas.FolioDoc.ToString();
                    RangoActual = ItemBoletas.FolioDoc;
                }
                else
                {
                    // Because folios are sorted, a folio below RangoActual that equals the run's
                    // current end is a repeat, e.g. 5, 5. In that case no report is produced at
                    // all.
                    if (RangoActual > ItemBoletas.FolioDoc && ItemBoletas.FolioDoc == Convert.ToInt32(ResumenRangosUtilizados.Final))
                    {
                        throw new Exception("Folio " + ItemBoletas.FolioDoc.ToString() + " repetido. NO se puede crear el RCOF");
                    }
                    else
                    {
                        // The first receipt always lands here, since RangoActual starts at its
                        // folio. This replaces the initial Final (the highest folio) with the
                        // lowest one, which later folios then extend.
                        ResumenRangosUtilizados.Final = ItemBoletas.FolioDoc.ToString();
                    }
                }
                // Advances the expected folio whether or not a new run was opened.
                RangoActual++;
            }
            // The loop only adds a run when a gap closes it, so the last open run is added here.
            if (ResumenRangosUtilizados.Inicial != null && ResumenRangosUtilizados.Final != null)
            {
                ListaResumenRangosUtilizados.Add(ResumenRangosUtilizados);
                docConsumoFoliosResumen.RangoUtilizados = ListaResumenRangosUtilizados.ToArray();
            }
            // A report without receipts gets no type-39 summary, which lets the empty-summary step
            // below supply one.
            if (ListaBoletas.Count() > 0)
            {
                ListaDocConsumoFoliosResumen.Add(docConsumoFoliosResumen);
            }

            // A null or empty list adds no type-61 summary; ObtenerBoletasPorFecha always passes
            // an empty list.
            if (ListaNotasCredito != null && ListaNotasCredito.Count() > 0)
            {
                docConsumoFoliosResumen = new ConsumoFoliosDocumentoConsumoFoliosResumen();
                docConsumoFoliosResumen.TipoDocumento = Convert.ToInt32(DTEType.Item61).ToString();
                // The credit notes' own amounts: their line prices are net, as on a sales
                // document, and each note's VAT is rounded as a receipt's is.
                double MontoNetoNotas = 0;
                double MontoIvaNotas = 0;
                double MontoExentoNotas = 0;
                foreach (EmisionVentasModel ItemNotaCredito in ListaNotasCredito)
                {
                    // Non-exempt line Totals count as net, and IVA is rounded per note before
                    // summing; e.g. a note with 1000 net adds 190 IVA, for a total of 1190.
                    double MontoNetoNota = ItemNotaCredito.Detalle.Where(d => d.IndExencion == 0).Sum(d => d.Total);
                    MontoNetoNotas += MontoNetoNota;
                    MontoIvaNotas += Math.Round(MontoNetoNota * PorcentajeIva, MidpointRounding.AwayFromZero);
                    MontoExentoNotas += ItemNotaCredito.Detalle.Where(d => d.IndExencion == 1).Sum(d => d.Total);
                }
                docConsumoFoliosResumen.MntNeto = MontoNetoNotas.ToString();
                docConsumoFoliosResumen.MntIva = MontoIvaNotas.ToString();
                docConsumoFoliosResumen.TasaIVA = Convert.ToDecimal("19,00");
                docConsumoFoliosResumen.TasaIVASpecified = true;
                // MntExento is left unset when the notes carry no exempt amount.
                if (MontoExentoNotas != 0) { docConsumoFoliosResumen.MntExento = MontoExentoNotas.ToString(); }
                docConsumoFoliosResumen.MntTotal = (MontoNetoNotas + MontoIvaNotas + MontoExentoNotas).ToString();
                docConsumoFoliosResumen.FoliosAnulados = "0";
                docConsumoFoliosResumen.FoliosEmitidos = ListaNotasCredito.Count().ToString();
                docConsumoFoliosResumen.FoliosUtilizados = (Convert.ToInt32(docConsumoFoliosResumen.FoliosEmitidos) + Convert.ToInt32(docConsumoFoliosResumen.FoliosAnulados)).ToString();
                ListaResumenRangosUtilizados = new List<ConsumoFoliosDocumentoConsumoFoliosResumenRangoUtilizados>();
                ResumenRangosUtilizados = new ConsumoFoliosDocumentoConsumoFoliosResumenRangoUtilizados();
                // Credit notes are not sorted here, so their ranges follow the order of the list
                // as given.
                ResumenRangosUtilizados.Inicial = ListaNotasCredito[0].FolioDoc.ToString();
                ResumenRangosUtilizados.Final = ListaNotasCredito[ListaNotasCredito.Count - 1].FolioDoc.ToString();
                RangoActual = Convert.ToInt32(ResumenRangosUtilizados.Inicial);
                foreach (EmisionVentasModel ItemNotaCredito in ListaNotasCredito)
                {
                    // Any folio other than the expected one, higher or lower, closes the run at
                    // RangoActual - 1 and starts a new one; e.g. 10, 11, 13 gives 10-11 and 13-13.
                    if (RangoActual != ItemNotaCredito.FolioDoc)
                    {
                        ResumenRangosUtilizados.Final = (RangoActual - 1).ToString();
                        ListaResumenRangosUtilizados.Add(ResumenRangosUtilizados);
                        ResumenRangosUtilizados = new ConsumoFoliosDocumentoConsumoFoliosResumenRangoUtilizados();
                        ResumenRangosUtilizados.Inicial = ItemNotaCredito.FolioDoc.ToString();
                        ResumenRangosUtilizados.Final = ItemNotaCredito.FolioDoc.ToString();
                        RangoActual = ItemNotaCredito.FolioDoc;
                    }
                    else
                    {
                        ResumenRangosUtilizados.Final = ItemNotaCredito.FolioDoc.ToString();
                    }
                    RangoActual++;
                }
                // The final run is always added here, since this branch only runs for a non-empty
                // list.
                ListaResumenRangosUtilizados.Add(ResumenRangosUtilizados);
                docConsumoFoliosResumen.RangoUtilizados = ListaResumenRangosUtilizados.ToArray();
                ListaDocConsumoFoliosResumen.Add(docConsumoFoliosResumen);
            }

            //  Si se indica, crea resúmenes vacíos de los tipos de documento que no vienen en el Envío.
            List<int> ListaTiposDTE = new List<int>();
            // The types checked are receipt type 39, the exempt receipt and credit note type 61,
            // in that order.
            ListaTiposDTE.Add(Convert.ToInt32(DTEType.Item39));
            ListaTiposDTE.Add(Convert.ToInt32(DTEType.BoletaExenta));
            ListaTiposDTE.Add(Convert.ToInt32(DTEType.Item61));
            
            // Each checked type that has no summary yet gets one with MntTotal and all folio
            // counts set to "0", and no range or other amounts. These follow the real summaries,
            // in the order of ListaTiposDTE.
            if (CrearResumenesVacios)
            {
                //  Lista Temporal para almacenar aquellos resúmenes que no fueron encontrados en el Envío.
                List<ConsumoFoliosDocumentoConsumoFoliosResumen> ListaDocConsumoFoliosResumenVacios = new List<ConsumoFoliosDocumentoConsumoFoliosResumen>();
                bool ResumenEncontrado = false;
                foreach (int ItemTipoDTE in ListaTiposDTE)
                {
                    ResumenEncontrado=false;
                    foreach (ConsumoFoliosDocumentoConsumoFoliosResumen ItemResumen in ListaDocConsumoFoliosResumen)
                    {
                        // Matching compares the stored type text with the integer's string form.
                        if (ItemResumen.TipoDocumento == ItemTipoDTE.ToString())
                        {
                            ResumenEncontrado = true;
                            break;
                        }
                    }

                    //  Genera Resúmenes Vacíos.
                    if (!ResumenEncontrado)
                    {
                        ConsumoFoliosDocumentoConsumoFoliosResumen docConsumoFoliosResumenVacio = new ConsumoFoliosDocumentoConsumoFoliosResumen();
                        docConsumoFoliosResumenVacio.TipoDocumento = ItemTipoDTE.ToString();
                        docConsumoFoliosResumenVacio.MntTotal = "0";
                        docConsumoFoliosResumenVacio.FoliosEmitidos = "0";
                        docConsumoFoliosResumenVacio.FoliosAnulados = "0";
                        docConsumoFoliosResumenVacio.FoliosUtilizados = "0";

                        //  Guara temporalmente cada resumen vacío.
                        ListaDocConsumoFoliosResumenVacios.Add(docConsumoFoliosResumenVacio);
                    }
                }

                //  Agrega los resúmenes generados a la serie principal.
                ListaDocConsumoFoliosResumen.AddRange(ListaDocConsumoFoliosResumenVacios);
            }
            // The report holds exactly one DocumentoConsumoFolios with one cover;
            // FirmarConsumoFolios relies on that when it reads element 0 of each.
            setConsumoFolios.Resumen = ListaDocConsumoFoliosResumen.ToArray();
            ListaDocConsumoFolios.Add(setConsumoFolios);
            consumoFolios.DocumentoConsumoFolios = ListaDocConsumoFolios.ToArray();
            // Signing returns null when no certificate is found, so callers may receive null; a
            // certificate lookup or signing that throws reaches the caller.
            ConsumoFolios consumoFoliosFirmado = await FirmarConsumoFolios(consumoFolios);
            return consumoFoliosFirmado;
        }

        private static List<EmisionBoletasModel> ConvertToEmisionVentas(List<BOLETADefType> ListaBoletasDT)
        {
            List<EmisionBoletasModel> ReturnListaEV = new List<EmisionBoletasModel>();
            EmisionBoletasModel ev = null;
            EmisionBoletasDetalleModel evd = null;
            // Sorts the caller's list in place, comparing folios as Int64, so the caller also sees
            // the new order.
            ListaBoletasDT.Sort((x, y) => Convert.ToInt64(x.Documento.Encabezado.IdDoc.Folio).CompareTo(Convert.ToInt64(y.Documento.Encabezado.IdDoc.Folio)));
            foreach (BOLETADefType DefTypeDT in ListaBoletasDT)
            {                
                ev = new EmisionBoletasModel();
                // The folio is stored as Int32 in the model used for the range logic.
                ev.FolioDoc = Convert.ToInt32(DefTypeDT.Documento.Encabezado.IdDoc.Folio);
                ev.Detalle = new List<EmisionBoletasDetalleModel>();
                foreach (BOLETADefTypeDocumentoDetalle Detalle in DefTypeDT.Documento.Detalle)
                {
                    evd = new EmisionBoletasDetalleModel();
                    evd.Item = Detalle.NroLinDet;
                    // A line counts as exempt only when IndExe is Item1 and is flagged as
                    // specified; every other line is treated as taxable.
                    if(Detalle.IndExe == BOLETADefTypeDocumentoDetalleIndExe.Item1 && Detalle.IndExeSpecified)
                    {
                        evd.IndExencion = 1;
                    }
                    else
                    {
                        evd.IndExencion = 0;
                    }
                    // The unit price is held as an integer via Convert.ToInt32, while the quantity
                    // keeps any fraction as a double.
                    evd.PrecioUnitario = Convert.ToInt32(Detalle.PrcItem);
                    evd.Cantidad = Convert.ToDouble(Detalle.QtyItem);
                    ev.Detalle.Add(evd);
                }
                ReturnListaEV.Add(ev);
            }
            return ReturnListaEV;
        }

        public static async Task<ConsumoFolios> FirmarConsumoFolios(ConsumoFolios consumoFolios)
        {
            ConsumoFolios consumoFoliosFirmado = null;
            // Reads the issuer's RUT from the first document's first cover, which
            // GenerarConsumoFolios always fills with exactly one of each.
            ConsumoFoliosDocumentoConsumoFolios documentoConsumoFolios = consumoFolios.DocumentoConsumoFolios[0];
            ConsumoFoliosDocumentoConsumoFoliosCaratula caratulaConsumoFolios = documentoConsumoFolios.Caratula[0];
            X509Certificate2 certificado;
            try
            {
                // The certificate is looked up by the issuer's RUT; without one, nothing is signed
                // and null is returned.
                certificado = await SGO_DTE.getCertificado(caratulaConsumoFolios.RutEmisor);
                if (certificado != null)
                {
                    // The caller receives the object returned by Firmar in place of the unsigned
                    // one.
                    consumoFoliosFirmado = await DTETools.Firmar(consumoFolios, certificado);
                }
            }
            catch (Exception ex)
            {
                string Mensaje = ex.Message;
                // A bare throw rethrows the same exception with its original stack trace.
                throw;
            }
            return consumoFoliosFirmado;
        }
        #endregion
    }
}
