/*
 * Fills HTML and text templates with values from an electronic tax document and sends the finished
 * HTML to GenerarPDF. Both methods follow the same steps. They read template files with
 * ReadBoletaCarta and swap "@"-prefixed tokens with String.Replace. They build one row fragment
 * per detail line and concatenate the rows. Then they insert the receiver, detail and footer
 * fragments into the Carta.html body. The fragments must be filled before they are inserted,
 * because a Replace on the body only sees text that is already there. Shared state is _Path,
 * _fenleniaDoc, numcopia and Settings.Default. printBTECarta handles receipts and catches its
 * errors; prinFTECarta handles other types and lets its errors propagate.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Net.Mail;
using FenlaNix.Properties;
using lanmeVex.Models.NoSII;
using TalsaTo.SII.Model.EnvioBoletas;
using System.Globalization;
using Humanizer;
using System.Net.Http;
using Pechkin;
using Pechkin.Synchronized;
using System.Xml.Serialization;
using System.Drawing.Imaging;
using iTextSharp.text.pdf;
using Select.HtmlToPdf;

namespace FenlaNix.Controller
{
    using TalsaTo = global::TalsaTo;
    public partial class FileMonitor
    {
        /// <summary>
        /// Builds the receipt page from templates under the application base directory and writes
        /// the PDF417 stamp image to a fixed file. It sends the HTML to GenerarPDF with type text
        /// "39" and the WKHTMLToPDF engine. Every exception inside the try is only written to the
        /// log, so the caller cannot tell that printing failed.
        /// </summary>
        public void printBTECarta(BOLETADefType bOLETA)
        {
            WriteLog("Inicio de Impresion", true);

            try
            {
                //Variables del DTE
                IESetupFooter();
                // The branch label is "S.I.I. " followed by the configured branch name; an empty
                // setting leaves just the prefix.
                string sucursal = "S.I.I. " + Settings.Default.Sucursal;
                // Receipt templates always come from the Impresion folder under
                // AppDomain.BaseDirectory. This method has no "Propio" design override, unlike the
                // letter path.
                string ruta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Impresion", "DetalleVenta.txt");
                string ruta2 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Impresion", "ReceptorBoleta.txt");
                string ruta3 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Impresion", "Pieboleta.txt");
                string ruta4 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Impresion", "Carta.html");

                // The three templates used on every receipt are read up front; the receiver
                // template is read only later, when a receiver is printed.
                string detalleVenta = ReadBoletaCarta(ruta);
                string pieVenta = ReadBoletaCarta(ruta3);
                string bodyCarta = ReadBoletaCarta(ruta4);//Cuerpo Carta html.
                string emisor = bOLETA.Documento.Encabezado.Emisor.RznSocEmisor.ToUpper();
                string rutEmisor = "R.U.T.: " + formatRUT(bOLETA.Documento.Encabezado.Emisor.RUTEmisor.ToUpper());
                string girEmisor = bOLETA.Documento.Encabezado.Emisor.GiroEmisor;
                string dirEmisor = bOLETA.Documento.Encabezado.Emisor.DirOrigen;
                string comEmisor = bOLETA.Documento.Encabezado.Emisor.CmnaOrigen;
                string ciuEmisor = bOLETA.Documento.Encabezado.Emisor.CiudadOrigen;
                // ToShortDateString follows the current thread culture, so the printed date layout
                // depends on the machine's regional settings.
                string fchEmis = bOLETA.Documento.Encabezado.IdDoc.FchEmis.ToShortDateString().ToString();
                string tmstFirma = bOLETA.Documento.TmstFirma.ToLongTimeString();
                string folio = bOLETA.Documento.Encabezado.IdDoc.Folio.ToString();
                // MntTotal becomes an Int32 and is formatted with "N0" in es-CL, which groups
                // thousands with dots and shows no decimals: 1234567 prints as "1.234.567". A
                // value that does not fit in Int32 makes Convert throw, and the catch below logs
                // it.
                string total = Convert.ToInt32(bOLETA.Documento.Encabezado.Totales.MntTotal).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL"));

                // itemVenta holds one filled row at a time, and ventas collects all rows. receptor
                // starts empty so that @InfoReceptor can still be removed when no receiver block
                // applies.
                string itemVenta = "";
                string ventas = "";
                string receptor = "";

                // The receiver block is built only when RUTRecep is non-empty and matches neither
                // of the two listed values. Otherwise receptor stays "" and the body's
                // @InfoReceptor token is simply erased.
                if (bOLETA.Documento.Encabezado.Receptor.RUTRecep != "66666666-6"
                    && bOLETA.Documento.Encabezado.Receptor.RUTRecep != "666666666"
                    && bOLETA.Documento.Encabezado.Receptor.RUTRecep != "")
                {
                    // Each receiver token is replaced in the fragment before the fragment goes
                    // into the body.
                    receptor = ReadBoletaCarta(ruta2);
                    receptor = receptor.Replace("@Receptor.RznSocRecep", bOLETA.Documento.Encabezado.Receptor.RznSocRecep);
                    receptor = receptor.Replace("@RUTRecep", formatRUT(bOLETA.Documento.Encabezado.Receptor.RUTRecep));

                    receptor = receptor.Replace("@Receptor.DirRecep", bOLETA.Documento.Encabezado.Receptor.DirRecep);
                    receptor = receptor.Replace("@Receptor.CmnaRecep", bOLETA.Documento.Encabezado.Receptor.CmnaRecep);
                    receptor = receptor.Replace("@Receptor.CiudadRecep", bOLETA.Documento.Encabezado.Receptor.CiudadRecep);


                }

                // Each detail line starts again from the untouched detalleVenta template rather
                // than from itemVenta, so every row gets fresh tokens. With two lines, ventas ends
                // up as two copies of the row template, each holding its own values.
                foreach (var a in bOLETA.Documento.Detalle)
                {
                    itemVenta = detalleVenta.Replace("@detalle.NroLinDet", a.NroLinDet);
                    itemVenta = itemVenta.Replace("@detalle.NmbItem", a.NmbItem);
                    // With "N0" the quantity is printed with no decimals, so fractional quantities
                    // appear rounded to whole units.
                    itemVenta = itemVenta.Replace("@detalle.QtyItem", a.QtyItem.ToString("N0", CultureInfo.CreateSpecificCulture("es-CL")));
                    itemVenta = itemVenta.Replace("@detalle.UnmdItem", a.UnmdItem);
                    itemVenta = itemVenta.Replace("@detalle.Dscto", a.DescuentoMonto);
                    // Price and line amount get a "$" prefix added here; the templates are
                    // expected to hold only the token.
                    itemVenta = itemVenta.Replace("@detalle.PrcItem", "$" + a.PrcItem.ToString("N0", CultureInfo.CreateSpecificCulture("es-CL")));
                    // MontoItem goes through Int64 rather than Int32, so large line amounts do not
                    // overflow where the total above would.
                    itemVenta = itemVenta.Replace("@detalle.MontoItem", "$" + Convert.ToInt64(a.MontoItem).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL")));

                    ventas += itemVenta;
                }

                // The stamp image is written under _Path with the same file name for every
                // receipt. The footer only holds that path, so the file must exist before
                // GenerarPDF renders the HTML.
                GeneraTimbrePDF417BoletaV02(bOLETA.Documento.TED, _Path + "\\Config\\IMP\\Boletas\\Pdf417.png");

                // The body tokens are filled now; @PiePagina is left for last so that the footer
                // fragment is complete when it is inserted.
                bodyCarta = bodyCarta.Replace("@TotalCant", "");
                // The logo is referenced by a local file path, so the renderer must be able to
                // read files from _Path.
                bodyCarta = bodyCarta.Replace("@urlLogo", _Path + "\\Config\\IMP\\Boletas\\logo-boleta.png");
                bodyCarta = bodyCarta.Replace("@RznSocEmisor", emisor);
                bodyCarta = bodyCarta.Replace("@GiroEmisor", girEmisor);
                bodyCarta = bodyCarta.Replace("@Emisor.DirOrigen", dirEmisor);
                bodyCarta = bodyCarta.Replace("@Emisor.CmnaOrigen", comEmisor);
                bodyCarta = bodyCarta.Replace("@Emisor.CiudadOrigen", "");
                bodyCarta = bodyCarta.Replace("@Emisor.Telefono", ciuEmisor);
                bodyCarta = bodyCarta.Replace("@RUTEmisor", rutEmisor);
                bodyCarta = bodyCarta.Replace("@TipoDTE", "BOLETA ELECTRÓNICA");
                bodyCarta = bodyCarta.Replace("@Folio", folio);
                bodyCarta = bodyCarta.Replace("@NombreSucursal", sucursal);
                // When no receiver applies, receptor is "" and this removes the token.
                bodyCarta = bodyCarta.Replace("@InfoReceptor", receptor);
                bodyCarta = bodyCarta.Replace("@FechaDoc", fchEmis);

                bodyCarta = bodyCarta.Replace("@Detalle_Ventas", ventas);
                // Receipts use a 490px detail area; the letter path below uses 450px.
                bodyCarta = bodyCarta.Replace("@SizeVenta", "490px");

                // Footer tokens are filled in pieVenta before it is placed into the body. Replaces
                // on pieVenta made after that insertion would no longer reach bodyCarta.
                pieVenta = pieVenta.Replace("@Pdf417", _Path + "\\Config\\IMP\\Boletas\\Pdf417.png");
                pieVenta = pieVenta.Replace("@MontoTotal", "$" + total);

                // Resolution number and date come straight from application settings and are
                // inserted as text.
                pieVenta = pieVenta.Replace("@NroResolucion", Settings.Default.NroResolucion);
                pieVenta = pieVenta.Replace("@FchResolucion", Settings.Default.FchResolucion);

                bodyCarta = bodyCarta.Replace("@PiePagina", pieVenta);

                // The printer name comes from _fenleniaDoc when that POS data is loaded; otherwise
                // an empty name is passed.
                if (_fenleniaDoc != null)
                {
                    GenerarPDF(bodyCarta, folio, bOLETA.Documento.Encabezado.Emisor.RUTEmisor, "39", _fenleniaDoc.lanmeVex.ImpresoraNombre, FileMonitor.EnumclaseImpresion.WKHTMLToPDF);
                }
                else
                {
                    GenerarPDF(bodyCarta, folio, bOLETA.Documento.Encabezado.Emisor.RUTEmisor, "39", "",FileMonitor.EnumclaseImpresion.WKHTMLToPDF);
                }



                // This is logged only when every step above completed without throwing.
                WriteLog("Fin de Impresion", true);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the stack trace and exception type are not
                // kept.
                WriteLog("Error en el Proceso de Impresion Boleta: " + ex.Message, true);
            }

        }


        /// <summary>
        /// Builds and prints a letter-size tax document. Template files come from the startup
        /// folder or, with the "Propio" design, from RutaTrabajo. POS data in _fenleniaDoc adds
        /// shipping, currency and observation fields when present. Unlike the receipt path,
        /// exceptions propagate to the caller.
        /// </summary>
        public void prinFTECarta(TalsaTo.SII.Model.DTE.DTE dte)
        {
            //Variables del DTE
            IESetupFooter();
            // The stamp is written to the PNG file and also built as Base64 text. The footer's
            // @Pdf417 token later receives the Base64 text, not a file path as in printBTECarta.
            GeneraTimbrePDF417(dte.Documento.TED, _Path + "\\Config\\IMP\\Boletas\\Pdf417.png");
            string timbre = GeneraTimbrePDF417_Base64(dte.Documento.TED);

            // The defaults are nine templates under Application.StartupPath\Impresion. The
            // "Propio" design below replaces every one of these paths.
            string ruta = Path.Combine(Application.StartupPath, "Impresion", "DetalleVenta.txt");
            string ruta2 = Path.Combine(Application.StartupPath, "Impresion", "ReceptorDTE.txt");
            string ruta3 = Path.Combine(Application.StartupPath, "Impresion", "PieDTE.txt");
            string ruta4 = Path.Combine(Application.StartupPath, "Impresion", "Carta.html");
            string ruta5 = Path.Combine(Application.StartupPath, "Impresion", "ReferenciaDTE.txt");
            string ruta6 = Path.Combine(Application.StartupPath, "Impresion", "ObservacionDTE.txt");
            string ruta7 = Path.Combine(Application.StartupPath, "Impresion", "Cedible.txt");
            string ruta8 = Path.Combine(Application.StartupPath, "Impresion", "Ila.txt");
            string ruta9 = Path.Combine(Application.StartupPath, "Impresion", "Transporte.txt");

            // The comparison with "Propio" is exact and case-sensitive. When it matches, all
            // templates are read from RutaTrabajo\Config\IMP\Design instead.
            if (Settings.Default.DiseñoImpresion == "Propio")
            {

                ruta = Path.Combine(new string[] { Settings.Default.RutaTrabajo, "Config", "IMP", "Design", "DetalleVenta.txt" });

                // Under "Propio", a document of type Item52 uses its own receiver template, whose
                // tokens are filled by the export branch further down.
                if (dte.Documento.Encabezado.IdDoc.TipoDTE == TalsaTo.SII.Model.DTE.DTEType.Item52)
                {
                    ruta2 = Path.Combine(new string[] { Settings.Default.RutaTrabajo, "Config", "IMP", "Design", "ReceptorGuiaDesEXxp.txt" });
                }
                else
                {
                    ruta2 = Path.Combine(new string[] { Settings.Default.RutaTrabajo, "Config", "IMP", "Design", "ReceptorDTE.txt" });
                }

                ruta3 = Path.Combine(new string[] { Settings.Default.RutaTrabajo, "Config", "IMP", "Design", "PieDTE.txt" });
                ruta4 = Path.Combine(new string[] { Settings.Default.RutaTrabajo, "Config", "IMP", "Design", "Carta.html" });
                ruta5 = Path.Combine(new string[] { Settings.Default.RutaTrabajo, "Config", "IMP", "Design", "ReferenciaDTE.txt" });
                ruta6 = Path.Combine(new string[] { Settings.Default.RutaTrabajo, "Config", "IMP", "Design", "ObservacionDTE.txt" });
                ruta7 = Path.Combine(new string[] { Settings.Default.RutaTrabajo, "Config", "IMP", "Design", "Cedible.txt" });
                ruta8 = Path.Combine(new string[] { Settings.Default.RutaTrabajo, "Config", "IMP", "Design", "Ila.txt" });
                ruta9 = Path.Combine(new string[] { Settings.Default.RutaTrabajo, "Config", "IMP", "Design", "Transporte.txt" });

            }

            // All templates are read before any replacement. A template that does not apply still
            // ends up with its token cleared to "".
            string info = ReadBoletaCarta(ruta2); //Cuerpo Receptor
            string detalle = ReadBoletaCarta(ruta);//Cuerpo Detalle
            string pie = ReadBoletaCarta(ruta3);//Pie de Pagina 
            string bodyCarta = ReadBoletaCarta(ruta4);//Cuerpo Carta html.
            string referencia = ReadBoletaCarta(ruta5);
            string observacion = ReadBoletaCarta(ruta6);
            string cedible = ReadBoletaCarta(ruta7);
            string ila = ReadBoletaCarta(ruta8);
            string transportes = ReadBoletaCarta(ruta9);

            //variables para desembarke
            string CodViaTransp = "";
            // Customs and shipping values default to "", so any token whose source data is missing
            // is erased rather than left visible.
            string CodPaisRecep = "";
            string CodPuertoEmb = "";
            string CodClaVenta = "";
            string CodModVenta = "";

            string CodUnidPesoNeto = "";
            string CodUnidPesoBruto = "";
            string TotClauVenta = "";
            string TotBultos = "";
            string CodUnidMedTara = "";
            string NroBultos = "";

            string CondicionVenta = "";

            string FchEmbarq = "";

            string FchDesemb = "";

            string Contenedor = "";
            string Sello = "";

            //Valores al DTE desde configuraciones

            string fechaEmision = dte.Documento.Encabezado.IdDoc.FchEmis;
            // These fields stay "" unless _fenleniaDoc supplies them just below.
            string Reserva = "";
            string TpoMoneda = "";
            string Reference = "";
            string Guia = "";
            string Embarcar = "";
            string DUS = "";
            string Cliente = "";
            string Tara = "";
            string Patente = "";
            string TipoTraslado = "";
            string Destino = "";

            // POS data overrides the empty defaults only when _fenleniaDoc is loaded. Without it,
            // TpoMoneda stays "", which later counts as a non-CLP currency.
            if (_fenleniaDoc != null)
            {
                FchDesemb = _fenleniaDoc.lanmeVex.FechaDesembarque;
                FchEmbarq = _fenleniaDoc.lanmeVex.FechaEmbarque;
                Guia = _fenleniaDoc.lanmeVex.CodAgAduana;
                CondicionVenta = _fenleniaDoc.lanmeVex.TermDesc;
                NroBultos = _fenleniaDoc.lanmeVex.TotalKilos;
                Reserva = _fenleniaDoc.lanmeVex.Reserva;
                DUS = _fenleniaDoc.lanmeVex.NroDUS;
                Tara = _fenleniaDoc.lanmeVex.Tara;
                Cliente = _fenleniaDoc.lanmeVex.Cliente;
                Embarcar = _fenleniaDoc.lanmeVex.EmbarcarEn;
                TpoMoneda = _fenleniaDoc.lanmeVex.MonedaTipo;
                Patente = _fenleniaDoc.lanmeVex.Patente;
                // The transfer type is stored as a code and converted to display text by
                // IndTraslado_To_String.
                TipoTraslado = IndTraslado_To_String(_fenleniaDoc.lanmeVex.TipoTraslado);
                Destino = _fenleniaDoc.lanmeVex.PuertoDesembarqueNombre;
            }

            // A dispatch guide in a currency other than CLP always reads PieGuiaDesEXp from
            // RutaTrabajo, whatever the design setting, and replaces the footer read above. It
            // depends on _fenleniaDoc, because TpoMoneda stays "" without it.
            if (dte.Documento.Encabezado.IdDoc.TipoDTE == TalsaTo.SII.Model.DTE.DTEType.Item52 && TpoMoneda != "CLP")
            {
                ruta3 = Path.Combine(new string[] { Settings.Default.RutaTrabajo, "Config", "IMP", "Design", "PieGuiaDesEXp.txt" });
                pie = ReadBoletaCarta(ruta3);//Pie de Pagina 
            }

            // Customs codes are read only when both Transporte and Aduana are present. Each
            // numeric code is converted to Int32 and cast to an enum, and ToString gives the
            // member name. A code with no matching member prints as its digits, so 999 gives
            // "999".
            if (dte.Documento.Encabezado.Transporte != null)
                if (dte.Documento.Encabezado.Transporte.Aduana != null)
                {
                    // These four codes have no null check. Convert.ToInt32 turns a null into 0, so
                    // a missing code prints as the enum's 0 member or as "0".
                    CodPaisRecep = ((TalsaTo.SII.Model.Aduana.CodPais)Convert.ToInt32(dte.Documento.Encabezado.Transporte.Aduana.CodPaisRecep)).ToString();
                    CodUnidMedTara = ((TalsaTo.SII.Model.Aduana.CodUnidMedTara)Convert.ToInt32(dte.Documento.Encabezado.Transporte.Aduana.CodUnidMedTara)).ToString();
                    CodClaVenta = ((TalsaTo.SII.Model.Aduana.CodClauVenta)Convert.ToInt32(dte.Documento.Encabezado.Transporte.Aduana.CodClauVenta)).ToString();
                    CodModVenta = ((TalsaTo.SII.Model.Aduana.CodModVenta)Convert.ToInt32(dte.Documento.Encabezado.Transporte.Aduana.CodModVenta)).ToString();
                    // This first assignment keeps the raw value. The later check on the same field
                    // overwrites it with the enum member name.
                    if (dte.Documento.Encabezado.Transporte.Aduana.CodUnidPesoBruto != null)
                    {
                        CodUnidPesoBruto = dte.Documento.Encabezado.Transporte.Aduana.CodUnidPesoBruto.ToString();
                    }
                    // TotClauVenta is printed with its default ToString, so it has no es-CL
                    // grouping, unlike the totals below.
                    TotClauVenta = dte.Documento.Encabezado.Transporte.Aduana.TotClauVenta.ToString();
                    if (dte.Documento.Encabezado.Transporte.Aduana.TotBultos != null)
                    {
                        TotBultos = dte.Documento.Encabezado.Transporte.Aduana.TotBultos.ToString();
                    }
                    if (dte.Documento.Encabezado.Transporte.Aduana.CodUnidPesoNeto != null)
                    {
                        CodUnidPesoNeto = ((TalsaTo.SII.Model.Aduana.CodUnidMedTara)Convert.ToInt32(dte.Documento.Encabezado.Transporte.Aduana.CodUnidPesoNeto)).ToString();
                    }
                    if (dte.Documento.Encabezado.Transporte.Aduana.CodUnidPesoBruto != null)
                    {
                        CodUnidPesoBruto = ((TalsaTo.SII.Model.Aduana.CodUnidMedTara)Convert.ToInt32(dte.Documento.Encabezado.Transporte.Aduana.CodUnidPesoBruto)).ToString();
                    }
                    if (dte.Documento.Encabezado.Transporte.Aduana.CodViaTransp != null)
                    {
                        CodViaTransp = ((TalsaTo.SII.Model.Aduana.CodViaTransp)Convert.ToInt32(dte.Documento.Encabezado.Transporte.Aduana.CodViaTransp)).ToString();
                    }
                    Reference = dte.Documento.Encabezado.Transporte.DirDest;
                    // Only the first package entry is read. A non-null but empty TipoBultos throws
                    // here, and the exception reaches the caller.
                    if (dte.Documento.Encabezado.Transporte.Aduana.TipoBultos != null)
                    {
                        Contenedor = dte.Documento.Encabezado.Transporte.Aduana.TipoBultos[0].IdContainer;
                        CodPuertoEmb = dte.Documento.Encabezado.Transporte.Aduana.TipoBultos[0].Sello;
                    }
                }

            //Pie de pagina
            string sucursal = "S.I.I. " + Settings.Default.Sucursal;
            // Emitter and receiver values are taken as stored; only the RUTs go through formatRUT.
            string emisor = dte.Documento.Encabezado.Emisor.RznSoc;
            string rutEmisor = "R.U.T.: " + formatRUT(dte.Documento.Encabezado.Emisor.RUTEmisor);
            string girEmisor = dte.Documento.Encabezado.Emisor.GiroEmis;
            string dirEmisor = dte.Documento.Encabezado.Emisor.DirOrigen;
            string comEmisor = dte.Documento.Encabezado.Emisor.CmnaOrigen;
            string ciuEmisor = dte.Documento.Encabezado.Emisor.CiudadOrigen;
            // FchEmis is a string parsed with the current culture and printed as a long date. A
            // string that cannot be parsed throws FormatException out of this method.
            string fchEmis = Convert.ToDateTime(dte.Documento.Encabezado.IdDoc.FchEmis).ToLongDateString();
            string folio = dte.Documento.Encabezado.IdDoc.Folio;
            string receptorName = dte.Documento.Encabezado.Receptor.RznSocRecep;
            string receptorRut = formatRUT(dte.Documento.Encabezado.Receptor.RUTRecep);
            string receptorGiro = dte.Documento.Encabezado.Receptor.GiroRecep;
            string receptorDir = dte.Documento.Encabezado.Receptor.DirRecep;
            string receptorCom = dte.Documento.Encabezado.Receptor.CmnaRecep;
            string receptorCiu = dte.Documento.Encabezado.Receptor.CiudadRecep;
            string receptorContact = "";
            string receptorDespachar = "";
            string receptorUnirDir = "";
            string receptorOrden = "";

            // The contact defaults to "" so a missing value removes @Contacto.
            if (dte.Documento.Encabezado.Receptor.Contacto != null)
            {
                receptorContact = dte.Documento.Encabezado.Receptor.Contacto;
            }
            // The dispatch address is shown only when Transporte and its DirDest are both present.
            if (dte.Documento.Encabezado.Transporte != null)
                if (dte.Documento.Encabezado.Transporte.DirDest != null)
                {
                    receptorDespachar = dte.Documento.Encabezado.Transporte.DirDest;
                }
            // Both the sale condition and the purchase order are copied only when CondicionVenta
            // is non-null. If it is null, an existing OrdenDeCompra is not printed.
            if (_fenleniaDoc != null)
            {
                if (_fenleniaDoc.lanmeVex.CondicionVenta != null)
                {
                    receptorUnirDir = _fenleniaDoc.lanmeVex.CondicionVenta;
                    receptorOrden = _fenleniaDoc.lanmeVex.OrdenDeCompra;
                }
            }

            //Traduccion de totales
            string CantIngles = "";
            // All four English captions stay empty, so their tokens are removed from the body.
            string DescrIngles = "";
            string PuniIngles = "";
            string TotalIngles = "";


            //TRANSPORTE RIGHT
            bodyCarta = bodyCarta.Replace("@CantIngles", CantIngles);
            bodyCarta = bodyCarta.Replace("@DescrIngles", DescrIngles);
            bodyCarta = bodyCarta.Replace("@PuniIngles", PuniIngles);
            bodyCarta = bodyCarta.Replace("@TotalIngles", TotalIngles);
            #region REGION First-Replace-PIE-DE-PAGINA

            // The null-conditional reads give null for all four values when Transporte is missing,
            // and each token is then replaced with "".
            string TranspRut = dte.Documento.Encabezado.Transporte?.RUTTrans;
            string TranspPatente = dte.Documento.Encabezado.Transporte?.Patente;
            string TranspCmnaDest = dte.Documento.Encabezado.Transporte?.CmnaDest;
            string TranspDirDest = dte.Documento.Encabezado.Transporte?.DirDest;

            if (TranspRut != null)
                transportes = transportes.Replace("@Transporte.RUTTrans", TranspRut);
            else
                transportes = transportes.Replace("@Transporte.RUTTrans", "");

            if (TranspPatente != null)
                transportes = transportes.Replace("@Transporte.Patente", TranspPatente);
            else
                transportes = transportes.Replace("@Transporte.Patente", "");

            if (TranspCmnaDest != null)
                transportes = transportes.Replace("@Transporte.CmnaDest", TranspCmnaDest);
            else
                transportes = transportes.Replace("@Transporte.CmnaDest", "");

            if (TranspDirDest != null)
                transportes = transportes.Replace("@Transporte.DirDest", TranspDirDest);
            else
                transportes = transportes.Replace("@Transporte.DirDest", "");

            // The transport fragment is completed first and then placed into the footer at
            // @Transporte.
            pie = pie.Replace("@Transporte", transportes);


            string detalleVenta = "";
            // Net, VAT, total and exempt amounts each go through Int32 and "N0" in es-CL. 190000
            // prints as "190.000".
            string totalNeto = Convert.ToInt32(dte.Documento.Encabezado.Totales.MntNeto).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL"));
            string totalIva = Convert.ToInt32(dte.Documento.Encabezado.Totales.IVA).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL"));
            string total = Convert.ToInt32(dte.Documento.Encabezado.Totales.MntTotal).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL"));
            string total_e = Convert.ToInt32(dte.Documento.Encabezado.Totales.MntExe).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL"));
            // Affected discounts are always printed as "0".
            string descuentosAfectos = "0"; // junto a "DsctosAfectos"
            //Convertir Numero a letras totalEscrito
            long resultado = Convert.ToInt64(dte.Documento.Encabezado.Totales.MntTotal);
            // Humanizer spells the total out in Spanish words. It is uppercased later, so 1500
            // becomes "MIL QUINIENTOS" in the footer.
            string totalEscrito = resultado.ToWords(CultureInfo.CreateSpecificCulture("es-CL"));

            // tpoDTE is the enum converted to its integer value. It is used for the title lookup,
            // for the cedible choice and as the type text passed to GenerarPDF.
            int tpoDTE = Convert.ToInt32(dte.Documento.Encabezado.IdDoc.TipoDTE);
            string RefDTE = "";
            string RefDTE_text = "";

            // Each reference is built from the untouched referencia template, and the results are
            // concatenated. A null Referencia list throws on Count.
            if (dte.Documento.Referencia.Count > 0)
            {
                foreach (var x in dte.Documento.Referencia)
                {
                    // The text "SET", in any case, is printed as it is. Any other TpoDocRef is
                    // parsed to int and named by ObtenerTipoDocumento, so a non-numeric value
                    // other than SET throws.
                    if (x.TpoDocRef.ToUpper() != "SET")
                    {
                        RefDTE = referencia.Replace("@TpoDocRef", ObtenerTipoDocumento(Convert.ToInt32(x.TpoDocRef)));
                    }
                    else
                    {
                        RefDTE = referencia.Replace("@TpoDocRef", x.TpoDocRef);
                    }

                    RefDTE = RefDTE.Replace("@FolioRef", x.FolioRef);
                    // In a custom format, "/" stands for the culture's date separator. Where that
                    // separator is "-", the output has dashes, so the extra Replace turns them
                    // back into slashes.
                    RefDTE = RefDTE.Replace("@FchRef", Convert.ToDateTime(x.FchRef).ToString("dd/MM/yyyy").Replace("-", "/"));
                    RefDTE = RefDTE.Replace("@RazonRef", x.RazonRef);

                    RefDTE_text += RefDTE;
                }

                pie = pie.Replace("@Referencia", RefDTE_text);
            }
            else
            {
                // With no references, the template is still inserted with its tokens blanked, so
                // any fixed text it holds remains in the footer.
                referencia = referencia.Replace("@TpoDocRef", "");
                referencia = referencia.Replace("@FolioRef", "");
                referencia = referencia.Replace("@FchRef", "");
                referencia = referencia.Replace("@RazonRef", "");
                pie = pie.Replace("@Referencia", referencia);
            }



            string acuse_de_recibo_que_se_declara_en_este_acto = "El acuse de recibo que se declara en este acto, de acuerdo a lo";
            string dispuesto_en_la_letra_b_del_art_4 = "dispuesto en la letra b) del Art. 4° y la letra c) del Art. 5° de la";
            string ley_19983_acredita_que_la_entrega = "Ley 19.983, acredita que la entrega de mercadería(s) o servicio(s) ";

            #endregion

            // From here on the body tokens are filled. @PiePagina and @InfoReceptor wait until
            // their fragments are complete.
            bodyCarta = bodyCarta.Replace("@urlLogo", _Path + "\\Config\\IMP\\Boletas\\logo-boleta.png");

            bodyCarta = bodyCarta.Replace("@RznSocEmisor", emisor);

            bodyCarta = bodyCarta.Replace("@GiroEmisor", girEmisor);

            bodyCarta = bodyCarta.Replace("@Emisor.DirOrigen", dirEmisor);

            bodyCarta = bodyCarta.Replace("@Emisor.CmnaOrigen", comEmisor);
            bodyCarta = bodyCarta.Replace("@Emisor.CiudadOrigen", ciuEmisor);
            bodyCarta = bodyCarta.Replace("@Emisor.Telefono", ciuEmisor);

            bodyCarta = bodyCarta.Replace("@RUTEmisor", rutEmisor);

            // The document title comes from ObtenerTipoDocumento using the numeric type, whereas
            // receipts use a fixed title.
            bodyCarta = bodyCarta.Replace("@TipoDTE", ObtenerTipoDocumento(tpoDTE));

            bodyCarta = bodyCarta.Replace("@Folio", folio);

            bodyCarta = bodyCarta.Replace("@NombreSucursal", sucursal);
            bodyCarta = bodyCarta.Replace("@FechaDoc", fchEmis);

            // Letter documents use a 450px detail area; receipts use 490px.
            bodyCarta = bodyCarta.Replace("@SizeVenta", "450px");

            bodyCarta = bodyCarta.Replace("@TotalCant", "");
            //INFORMACION CLIENTE///////////////
            //ADUANAS EXPORTACION

            if (Settings.Default.DiseñoImpresion == "Propio")
            {
                if (dte.Documento.Encabezado.IdDoc.TipoDTE == TalsaTo.SII.Model.DTE.DTEType.Item52)
                {
                    info = info.Replace("@Receptor.RznSocRecep", receptorName);

                    // Here the issue date is the raw FchEmis string with "-" turned into "/", not
                    // the long date used in the body header.
                    info = info.Replace("@FchEmis", fechaEmision.Replace("-", "/"));
                    info = info.Replace("@RUTRecep", formatRUT(receptorRut));
                    info = info.Replace("@CodViaTransp", CodViaTransp);
                    info = info.Replace("@Receptor.DirRecep", receptorDir);
                    info = info.Replace("@Receptor.CiudadRecep", receptorCiu);
                    info = info.Replace("@CodPaisRecep", CodPaisRecep);
                    info = info.Replace("@CodUnidMedTara", CodUnidMedTara);
                    info = info.Replace("@CodClauVenta", CodClaVenta);
                    info = info.Replace("@CodModVenta", CodModVenta);
                    info = info.Replace("@CodUnidPesoBruto", CodUnidPesoBruto);
                    info = info.Replace("@TotClauVenta", TotClauVenta);
                    info = info.Replace("@TotBultos", TotBultos);
                    info = info.Replace("@CodUnidPesoNeto", CodUnidPesoNeto);
                    info = info.Replace("@CodUnidPesoBruto", CodUnidPesoBruto);
                    info = info.Replace("@CodUnidPesoBruto", CodUnidPesoBruto);
                    info = info.Replace("@OrdnCompra", receptorOrden);
                    info = info.Replace("@CondVenta", CondicionVenta);
                    info = info.Replace("@FchEmb", FchEmbarq);
                    info = info.Replace("@FchDesm", FchDesemb);
                    info = info.Replace("@Contenedor", Contenedor);
                    info = info.Replace("@Reference", Reference);
                    info = info.Replace("@CodPtoEmbarque", CodPuertoEmb);
                    info = info.Replace("@CodPtoDesemb", NroBultos);
                    info = info.Replace("@Totales.TpoMoneda", Reserva);
                    info = info.Replace("@Guia", Guia);
                    info = info.Replace("@Embarcar", Embarcar);
                    info = info.Replace("@DUS", DUS);
                    info = info.Replace("@Cliente", Cliente);
                    info = info.Replace("@Tara", Tara);
                    info = info.Replace("@Patente", Patente);
                    info = info.Replace("@TipoTraslado", TipoTraslado);
                    info = info.Replace("@Receptor.GiroRecep", receptorGiro);
                    info = info.Replace("@Destino", Destino);
                }
                else
                {
                    // These are the same standard receiver replacements as in the non-"Propio"
                    // branch, so a change to one set should be matched in the other.
                    info = info.Replace("@Receptor.RznSocRecep", receptorName);
                    info = info.Replace("@Receptor.GiroRecep", receptorGiro);
                    info = info.Replace("@RUTRecep", formatRUT(receptorRut));
                    info = info.Replace("@Receptor.DirRecep", receptorDir);
                    info = info.Replace("@Receptor.CmnaRecep", receptorCom);
                    info = info.Replace("@Receptor.CiudadRecep", receptorCiu);
                    info = info.Replace("@Contacto", receptorContact);
                    info = info.Replace("@Despachar", receptorDespachar);
                    info = info.Replace("@CondVenta", receptorUnirDir);
                    info = info.Replace("@OrdnCompra", receptorOrden);
                }
            }
            else
            {
                info = info.Replace("@Receptor.RznSocRecep", receptorName);
                info = info.Replace("@Receptor.GiroRecep", receptorGiro);
                info = info.Replace("@RUTRecep", formatRUT(receptorRut));
                info = info.Replace("@Receptor.DirRecep", receptorDir);
                info = info.Replace("@Receptor.CmnaRecep", receptorCom);
                info = info.Replace("@Receptor.CiudadRecep", receptorCiu);
                info = info.Replace("@Contacto", receptorContact);
                info = info.Replace("@Despachar", receptorDespachar);
                info = info.Replace("@CondVenta", receptorUnirDir);
                info = info.Replace("@OrdnCompra", receptorOrden);
            }
            // cantidadTotal adds up the quantities of all lines. It is used only for the @NombNave
            // token of the "Propio" Item52 receiver.
            string itemVenta;
            string ventas = "";
            int cantidadTotal = 0;
            foreach (var a in dte.Documento.Detalle)
            {
                string Description = "";
                // A non-empty item description is added under the item name after a line break.
                // Each "|" becomes another break, so "A|B" gives " <br/> &nbsp;A<br/>B".
                if (a.DscItem != null && a.DscItem != "")
                {
                    Description = " <br/> &nbsp;" + a.DscItem;
                    Description = Description.Replace("|", "<br/>");
                }
                itemVenta = detalle.Replace("@detalle.NroLinDet", a.NroLinDet);
                itemVenta = itemVenta.Replace("@detalle.NmbItem", a.NmbItem + Description);
                itemVenta = itemVenta.Replace("@detalle.QtyItem", a.QtyItem.ToString("N0", CultureInfo.CreateSpecificCulture("es-CL")));
                itemVenta = itemVenta.Replace("@detalle.UnmdItem", a.UnmdItem);
                itemVenta = itemVenta.Replace("@detalle.Dscto", a.DescuentoMonto);
                itemVenta = itemVenta.Replace("@detalle.PrcItem", "$" + a.PrcItem.ToString("N0", CultureInfo.CreateSpecificCulture("es-CL")));
                itemVenta = itemVenta.Replace("@detalle.MontoItem", "$" + Convert.ToInt64(a.MontoItem).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL")));
                ventas += itemVenta;
                // Each quantity is rounded to an integer before it is added, with ties going to
                // the even number. 1.5 plus 2.5 therefore sums to 2 + 2 = 4.
                cantidadTotal += Convert.ToInt32(a.QtyItem);
            }
            // The total quantity is placed only in the export receiver template. In the other
            // branches @NombNave is not replaced.
            if (Settings.Default.DiseñoImpresion == "Propio")
            {
                if (dte.Documento.Encabezado.IdDoc.TipoDTE == TalsaTo.SII.Model.DTE.DTEType.Item52)
                {
                    info = info.Replace("@NombNave", cantidadTotal.ToString("N0", CultureInfo.CreateSpecificCulture("es-CL")));
                }
            }

            bodyCarta = bodyCarta.Replace("@Detalle_Ventas", ventas);

            // For Item52 both the written amount and the literal "<b>SON:</b>  PESOS" label are
            // removed. The label must match the template exactly, including both spaces.
            if (dte.Documento.Encabezado.IdDoc.TipoDTE == TalsaTo.SII.Model.DTE.DTEType.Item52)
            {
                pie = pie.Replace("@MontoTotalEscrito", "");
                pie = pie.Replace("<b>SON:</b>  PESOS", "");
            }
            else
            {
                pie = pie.Replace("@MontoTotalEscrito", totalEscrito.ToUpper());
            }
            // The Base64 stamp text goes into the footer here.
            pie = pie.Replace("@Pdf417", timbre);
            pie = pie.Replace("@MontoTotal", total);

            pie = pie.Replace("@TotalNeto", totalNeto);
            pie = pie.Replace("@TotalExcento", total_e);
            pie = pie.Replace("@DsctosAfectos", descuentosAfectos);
            pie = pie.Replace("@IVA", totalIva);
            // Without _fenleniaDoc, TpoMoneda is "" and the currency token is erased.
            pie = pie.Replace("@TipoMoneda", TpoMoneda);
            #region Impuestos
            string impuesto = "";
            string impuestoAdicional = "";
            // Each retained tax produces one fragment from the ila template, and the fragments are
            // concatenated. A rate of 10 with an amount of 1500 gives "(10%)" and "1.500". When
            // ImptoReten is null, @ILA is simply erased.
            if (dte.Documento.Encabezado.Totales.ImptoReten != null)
            {
                foreach (var x in dte.Documento.Encabezado.Totales.ImptoReten)
                {
                    impuesto = ila.Replace("@Porcentajeila", "(" + x.TasaImp.ToString() + "%)");
                    impuesto = impuesto.Replace("@ILA", Convert.ToInt32(x.MontoImp).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL")));
                    impuestoAdicional += impuesto;
                }
            }

            pie = pie.Replace("@ILA", impuestoAdicional);
            #endregion
            // Resolution values come from settings, the same as on receipts.
            pie = pie.Replace("@NroResolucion", Settings.Default.NroResolucion);
            pie = pie.Replace("@FchResolucion", Settings.Default.FchResolucion);

            // The numcopia field is set elsewhere in the class. Only type 33 on copy 1 gets the
            // full cedible block. Type 52 gets the block with its ">CEDIBLE<" text emptied but its
            // markup kept, and every other case gets nothing.
            if (numcopia == 1 && tpoDTE == 33)
            {
                pie = pie.Replace("@Cedible", cedible);
            }
            else if (tpoDTE == 52)
            {
                cedible = cedible.Replace(">CEDIBLE<", "><");
                pie = pie.Replace("@Cedible", cedible);
            }
            else
            {
                pie = pie.Replace("@Cedible", "");
            }

            //Comentarios

            if (_fenleniaDoc != null)
            {
                // Observations need _fenleniaDoc with non-empty text; otherwise the token is
                // removed along with its surrounding template.
                if (_fenleniaDoc.lanmeVex.Observaciones != null && _fenleniaDoc.lanmeVex.Observaciones != "")
                {
                    observacion = observacion.Replace("@Observacion", _fenleniaDoc.lanmeVex.Observaciones);
                    pie = pie.Replace("@Observacion", observacion);
                }
                else
                {
                    pie = pie.Replace("@Observacion", "");
                }
            }
            else
            {
                pie = pie.Replace("@Observacion", "");
            }
            // The footer and the receiver go in last, after all of their own tokens have been
            // replaced.
            bodyCarta = bodyCarta.Replace("@PiePagina", pie);
            bodyCarta = bodyCarta.Replace("@InfoReceptor", info);

            // Under the "Propio" design, a fixed-size image tag points at the local PieLogos.png
            // file under RutaTrabajo.
            if (Settings.Default.DiseñoImpresion == "Propio")
            {
                var logo = "<img border=\"0\" src=\"@PieLogo1\" style=\"width: 1000px; height: 30px\">";
                logo = logo.Replace("@PieLogo1", Path.Combine(new string[] { Settings.Default.RutaTrabajo, "Config", "IMP", "Design", "PieLogos.png" }));
                bodyCarta = bodyCarta.Replace("@FotoPiePagina", logo);
            }
            else
            {
                bodyCarta = bodyCarta.Replace("@FotoPiePagina", "");
            }

            // This removes every "$" in the whole HTML, including any in template styles or
            // scripts. Because TpoMoneda is "" without _fenleniaDoc, an Item52 document printed
            // without POS data also loses its "$" signs.
            if (TpoMoneda != "CLP" && dte.Documento.Encabezado.IdDoc.TipoDTE == TalsaTo.SII.Model.DTE.DTEType.Item52)
            {
                bodyCarta = bodyCarta.Replace("$", "");
            }
            // The PDF step then receives the printer name from _fenleniaDoc, or an empty name, and
            // uses the SelectPDF engine, unlike receipts, which use WKHTMLToPDF.
            WriteLog("Diseño creado con exito.", true);
            //Creamos el PDF.
            if (_fenleniaDoc != null) { GenerarPDF(bodyCarta, folio, dte.Documento.Encabezado.Emisor.RUTEmisor, tpoDTE.ToString(), _fenleniaDoc.lanmeVex.ImpresoraNombre, EnumclaseImpresion.SelectPDF); }
            else { GenerarPDF(bodyCarta, folio, dte.Documento.Encabezado.Emisor.RUTEmisor, tpoDTE.ToString(), "", EnumclaseImpresion.SelectPDF); }

        }


    }
}
