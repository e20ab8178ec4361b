/*
 * Fills text templates to print two kinds of document. For an export invoice, it writes the PDF417
 * stamp image, then reads an HTML page and several fragment templates, from the application folder
 * or the work folder depending on a setting. It replaces their @ placeholders with values from the
 * DTE and from the optional _fenleniaDoc, nests the fragments into the page and passes the result
 * to GenerarPDF. For an 80 mm receipt, it fills the issuer name and RUT into a fixed HTML template
 * and raises PrintBoletaCartaEvent. Both methods catch every exception and report it through
 * WriteLog.
 */
using System;
using System.Linq;
using System.IO;
using System.Drawing.Imaging;
using TalsaTo.SII.Model.DTE;
using TalsaTo.SII.Model.EnvioBoletas;
using TalsaTo.Tools;
using lanmeVex.Models.NoSII;
using System.Windows.Forms;
using Humanizer;
using System.Globalization;
using Pechkin;
using Pechkin.Synchronized;

namespace FenlaNix.Controller
{
    using TalsaTo = global::TalsaTo;
    public partial class FileMonitor
    {
        /// <summary>
        /// Metodo que permite imprimir una Factura de Exportacion Electronica en tamaño carta
        /// </summary>
        public void prinFTEExpCarta(DTE dte)
        {
            // Footer setup runs first, before any template is read or the PDF is requested. It
            // sits outside the try block, so an exception here reaches the caller and is not
            // logged.
            IESetupFooter();
            //llamar a configuracion pie de pagina antes de procesar el reporte

            GeneraTimbrePDF417(dte.Exportaciones.TED,
                                _Path + @"\Config\IMP\Boletas\Pdf417.png");
            try
            {
                //Se obtiene la ruta en dode se encuentran los templates del pdf
                string _inpt = Path.Combine(Application.StartupPath, "Impresion", "DetalleVenta.txt");

                string _inptReceptor = Path.Combine(Application.StartupPath,
                                        "Impresion",
                                        "ReceptorDTEExp.txt");

                string _inptPie = Path.Combine(Application.StartupPath,
                                        "Impresion",
                                        "PieDTEExp.txt");

                string _HTML = Path.Combine(Application.StartupPath,
                                        "Impresion",
                                        "Carta.html");

                string _inptRef = Path.Combine(Application.StartupPath,
                                        "Impresion",
                                        "ReferenciaDTEExp.txt");

                string _inptObs = Path.Combine(Application.StartupPath,
                                        "Impresion",
                                        "ObservacionDTEExp.txt");

                string _inptCedible = Path.Combine(Application.StartupPath,
                                        "Impresion",
                                        "Cedible.txt");

                // The setting must match "Propio" exactly, since the comparison is ordinal and
                // case-sensitive. Any other value keeps the built-in templates and, further down,
                // leaves the footer logo image out.
                if (Properties.Settings.Default.DiseñoImpresion == "Propio")
                {
                    _inpt = Path.Combine(Properties.Settings.Default.RutaTrabajo,
                                        "Config",
                                        "IMP",
                                        "Design",
                                        "DetalleVenta.txt");

                    _inptReceptor = Path.Combine(Properties.Settings.Default.RutaTrabajo,
                                            "Config",
                                            "IMP",
                                            "Design",
                                            "ReceptorDTEExp.txt");

                    _inptPie = Path.Combine(Properties.Settings.Default.RutaTrabajo,
                                            "Config",
                                            "IMP",
                                            "Design",
                                            "PieDTEExp.txt");

                    _HTML = Path.Combine(Properties.Settings.Default.RutaTrabajo,
                                        "Config",
                                        "IMP",
                                        "Design",
                                        "Carta.html");

                    _inptRef = Path.Combine(Properties.Settings.Default.RutaTrabajo,
                                           "Config",
                                           "IMP",
                                           "Design",
                                           "ReferenciaDTEExp.txt");

                    _inptObs = Path.Combine(Properties.Settings.Default.RutaTrabajo,
                                           "Config",
                                           "IMP",
                                           "Design",
                                           "ObservacionDTEExp.txt");

                    _inptCedible = Path.Combine(Properties.Settings.Default.RutaTrabajo,
                                           "Config",
                                           "IMP",
                                           "Design",
                                           "Cedible.txt");
                }

                //leer el texto
                string _inptReceptorTxt = System.IO.File.ReadAllText(_inptReceptor);
                string _inptTxt = System.IO.File.ReadAllText(_inpt);
                string _inptPieTxt = System.IO.File.ReadAllText(_inptPie);
                string _HTMLTxt = System.IO.File.ReadAllText(_HTML);

                string _inptRefTxt = System.IO.File.ReadAllText(_inptRef);
                string _inptObsTxt = System.IO.File.ReadAllText(_inptObs);
                string _inptCedibleTxt = System.IO.File.ReadAllText(_inptCedible);
                //Declaracion de variables
                string _Sucursal = "S.I.I. " + Properties.Settings.Default.Sucursal;
                string _RznSocEmisor = dte.Exportaciones.Encabezado.Emisor.RznSoc;
                // The issuer RUT gets a "R.U.T.: " prefix here. The receiver RUT below gets no
                // prefix.
                string _RutEmisor = "R.U.T.: " + formatRUT(dte.Exportaciones.Encabezado.Emisor.RUTEmisor);
                string _GiroEmisor = dte.Exportaciones.Encabezado.Emisor.GiroEmis;
                string _Emisor_DirOrigen = dte.Exportaciones.Encabezado.Emisor.DirOrigen;
                string _Emisor_CmnaOrigen = dte.Exportaciones.Encabezado.Emisor.CmnaOrigen;
                string _Emisor_CiudadOrigen = dte.Exportaciones.Encabezado.Emisor.CiudadOrigen;
                // Uses the current culture's long date format, so the header date follows the
                // machine's regional settings.
                string _FechaDoc = dte.Exportaciones.Encabezado.IdDoc.FchEmis.ToLongDateString();
                string _Folio = dte.Exportaciones.Encabezado.IdDoc.Folio;



                // Customs-related texts start empty, so their placeholders print blank when the
                // DTE has no Transporte or Aduana section. Freight and insurance start at "0", so
                // the footer shows a zero instead of a blank.
                string _CodPtoEmbarque = "";
                string _CodPtoDesemb = "";
                string _CodPaisRecep = "";
                string _CodModVenta = "";
                string _CodClauVenta = "";
                string _CodUnidMedTara = "";
                string _CodUnidPesoBruto = "";
                string _TotClauVenta = "";
                string _TotBultos = "";
                string _CodUnidPesoNeto = "";
                string _TotFlete = "0";
                string _TotSeguro = "0";
                string _CodViaTransp = "";


                string _OrdnCompra = "";
                string _Reference = "";
                string _CondVenta = "";
                string _FchEmb = "";
                string _FchDesm = "";
                string _NombNave = "";
                string _Contenedor = "";
                string _Guia = "";
                string _FchEmision;


                // Inside a custom format string, "/" is the culture's date separator, so this can
                // produce dashes. That is why later steps replace "-" with "/".
                _FchEmision = dte.Exportaciones.Encabezado.IdDoc.FchEmis.ToString("dd/MM/yyyy");

                // Builds the default DateTime (year 1, January 1), which is what an unset due date
                // holds.
                System.DateTime _FechaVacia = Convert.ToDateTime("01-01-0001");
                int _Total_Cantidad = 0;

                if (dte.Exportaciones.Encabezado.IdDoc.FchVenc != null)
                {
                    // A due date is appended only when it differs from the default value, giving
                    // "dd/MM/yyyy / DUE DATE dd/MM/yyyy".
                    if (dte.Exportaciones.Encabezado.IdDoc.FchVenc != _FechaVacia)
                    {
                        _FchEmision = dte.Exportaciones.Encabezado.IdDoc.FchEmis.ToString("dd/MM/yyyy") +
                            " / DUE DATE " + dte.Exportaciones.Encabezado.IdDoc.FchVenc.ToString("dd/MM/yyyy");
                    }
                }

                // _fenleniaDoc is state shared across the class. When it is set, it supplies the
                // shipping dates, guide, sale terms and purchase order. Further down it also
                // supplies the port names, country, printer name and PDF engine.
                if (_fenleniaDoc != null)
                {
                    _FchDesm = _fenleniaDoc.lanmeVex.FechaDesembarque;
                    _FchEmb = _fenleniaDoc.lanmeVex.FechaEmbarque;
                    _Guia = _fenleniaDoc.lanmeVex.GUIA_O_REF;
                    _CondVenta = _fenleniaDoc.lanmeVex.TermDesc;
                    _OrdnCompra = _fenleniaDoc.lanmeVex.OrdenDeCompra;
                }

                // These English labels fill the bilingual column headers of the page template.
                string _TipoCantidad = @"(Quantity)";
                string _TipoDescripcion = @"(Description)";
                string _TipoUnitario = @"(Unite Price)";
                string _TipoTotal = @"(Amount)";

                _HTMLTxt = _HTMLTxt.Replace(@"@CantIngles", _TipoCantidad);
                _HTMLTxt = _HTMLTxt.Replace(@"@DescrIngles", _TipoDescripcion);
                _HTMLTxt = _HTMLTxt.Replace(@"@PuniIngles", _TipoUnitario);
                _HTMLTxt = _HTMLTxt.Replace(@"@TotalIngles", _TipoTotal);

                // The currency enum's name is kept as text. It becomes "DOLAR USA" for the
                // receiver block and "USD" for the footer.
                string _Totales_TpoMoneda = dte.Exportaciones.Encabezado.Totales.TpoMoneda.ToString();

                if (dte.Exportaciones.Encabezado.Transporte != null)
                {
                    if (dte.Exportaciones.Encabezado.Transporte.Aduana != null)
                    {
                        // Each numeric customs code is parsed to an int, cast to its enum, and
                        // printed as the member name. A value with no matching member prints as
                        // its digits. A non-numeric string makes Convert.ToInt32 throw, which
                        // aborts the whole print.
                        _CodPtoEmbarque = ((TalsaTo.SII.Model.Aduana.CodPtoEmbarque)Convert.ToInt32(dte.Exportaciones.Encabezado.Transporte.Aduana.CodPtoEmbarque)).ToString();
                        _CodPtoDesemb = ((TalsaTo.SII.Model.Aduana.CodPtoEmbarque)Convert.ToInt32(dte.Exportaciones.Encabezado.Transporte.Aduana.CodPtoDesemb)).ToString();
                        _CodPaisRecep = ((TalsaTo.SII.Model.Aduana.CodPais)Convert.ToInt32(dte.Exportaciones.Encabezado.Transporte.Aduana.CodPaisRecep)).ToString();
                        if (dte.Exportaciones.Encabezado.Transporte.Aduana.CodUnidMedTara != null)
                            _CodUnidMedTara = ((TalsaTo.SII.Model.Aduana.CodUnidMedTara)Convert.ToInt32(dte.Exportaciones.Encabezado.Transporte.Aduana.CodUnidMedTara)).ToString();
                        _CodClauVenta = ((TalsaTo.SII.Model.Aduana.CodClauVenta)Convert.ToInt32(dte.Exportaciones.Encabezado.Transporte.Aduana.CodClauVenta)).ToString();
                        _CodModVenta = ((TalsaTo.SII.Model.Aduana.CodModVenta)Convert.ToInt32(dte.Exportaciones.Encabezado.Transporte.Aduana.CodModVenta)).ToString();
                        if (dte.Exportaciones.Encabezado.Transporte.Aduana.CodUnidPesoBruto != null)
                        {
                            _CodUnidPesoBruto = dte.Exportaciones.Encabezado.Transporte.Aduana.CodUnidPesoBruto.ToString();
                        }
                        _TotClauVenta = dte.Exportaciones.Encabezado.Transporte.Aduana.TotClauVenta.ToString();
                        if (dte.Exportaciones.Encabezado.Transporte.Aduana.TotBultos != null)
                        {
                            _TotBultos = dte.Exportaciones.Encabezado.Transporte.Aduana.TotBultos.ToString();
                        }
                        if (dte.Exportaciones.Encabezado.Transporte.Aduana.CodUnidPesoNeto != null)
                        {
                            // Net and gross weight units are both rendered through the
                            // CodUnidMedTara enum, like the tare unit.
                            _CodUnidPesoNeto = ((TalsaTo.SII.Model.Aduana.CodUnidMedTara)Convert.ToInt32(dte.Exportaciones.Encabezado.Transporte.Aduana.CodUnidPesoNeto)).ToString();
                        }
                        if (dte.Exportaciones.Encabezado.Transporte.Aduana.CodUnidPesoBruto != null)
                        {
                            _CodUnidPesoBruto = ((TalsaTo.SII.Model.Aduana.CodUnidMedTara)Convert.ToInt32(dte.Exportaciones.Encabezado.Transporte.Aduana.CodUnidPesoBruto)).ToString();
                        }
                        if (dte.Exportaciones.Encabezado.Transporte.Aduana.CodViaTransp != null)
                        {
                            _CodViaTransp = ((TalsaTo.SII.Model.Aduana.CodViaTransp)Convert.ToInt32(dte.Exportaciones.Encabezado.Transporte.Aduana.CodViaTransp)).ToString();
                        }

                        // Amounts are converted to int and formatted with es-CL grouping, for
                        // example 12345 becomes "12.345".
                        _TotFlete = Convert.ToInt32(dte.Exportaciones.Encabezado.Transporte.Aduana.MntFlete).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL"));
                        _TotSeguro = Convert.ToInt32(dte.Exportaciones.Encabezado.Transporte.Aduana.MntSeguro).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL"));
                    }
                }

                // A port code that comes out as "0" is replaced by the port name from
                // _fenleniaDoc. If there was no Aduana section the value is still "", so this
                // fallback does not apply.
                if (_CodPtoDesemb == "0")
                {
                    if (_fenleniaDoc != null)
                    {
                        _CodPtoDesemb = _fenleniaDoc.lanmeVex.PuertoDesembarqueNombre;
                    }
                }

                if (_CodPtoEmbarque == "0")
                {
                    if (_fenleniaDoc != null)
                    {
                        _CodPtoEmbarque = _fenleniaDoc.lanmeVex.PuertoEmbarqueNombre;
                    }
                }

                // The enum name lacks a space. This spaced form is what the receiver block prints.
                if (_Totales_TpoMoneda == "DOLARUSA")
                {
                    _Totales_TpoMoneda = "DOLAR USA";
                }




                string _Receptor_RznSocRecep = dte.Exportaciones.Encabezado.Receptor.RznSocRecep;
                string _Receptor_RUTRecep = formatRUT(dte.Exportaciones.Encabezado.Receptor.RUTRecep);
                string _Receptor_DirRecep = dte.Exportaciones.Encabezado.Receptor.DirRecep;
                string _Receptor_CmnaRecep = dte.Exportaciones.Encabezado.Receptor.CmnaRecep;
                string _Receptor_CiudadRecep = dte.Exportaciones.Encabezado.Receptor.CiudadRecep;
                // With _fenleniaDoc present, the commune is appended to the city as "City /
                // Commune". The country text from _fenleniaDoc then replaces the enum name taken
                // from the customs code.
                if (_fenleniaDoc != null)
                {
                    _Receptor_CiudadRecep = _Receptor_CiudadRecep + " / " + _Receptor_CmnaRecep;
                    _CodPaisRecep = _fenleniaDoc.lanmeVex.Pais;
                }

                string _Receptor_CdgIntRecep = "";
                // The internal code is used only when non-empty. It and the foreign tax id are
                // later prefixed to the company name, as in "CODE /TAX ID/ 123 NAME". An empty
                // part leaves an extra space.
                if (dte.Exportaciones.Encabezado.Receptor.CdgIntRecep != "" && dte.Exportaciones.Encabezado.Receptor.CdgIntRecep != null)
                {
                    _Receptor_CdgIntRecep = dte.Exportaciones.Encabezado.Receptor.CdgIntRecep;
                }

                string _Receptor_Extranjero_NumId = "";
                if (dte.Exportaciones.Encabezado.Receptor.Extranjero.NumId != "" && dte.Exportaciones.Encabezado.Receptor.Extranjero.NumId != null)
                {
                    _Receptor_Extranjero_NumId = "/TAX ID/ " + dte.Exportaciones.Encabezado.Receptor.Extranjero.NumId;
                }


                string _Receptor_Contacto = dte.Exportaciones.Encabezado.Receptor.Contacto;

                if (dte.Exportaciones.Encabezado.Transporte != null)
                {
                    if (dte.Exportaciones.Encabezado.Transporte.Aduana != null)
                    {
                        if (dte.Exportaciones.Encabezado.Transporte.Aduana.NombreTransp != null)
                        {
                            _NombNave = dte.Exportaciones.Encabezado.Transporte.Aduana.NombreTransp;
                        }
                        // Only the first package entry's container id is shown. An empty
                        // TipoBultos list makes the [0] access throw.
                        if (dte.Exportaciones.Encabezado.Transporte.Aduana.TipoBultos != null)
                        {
                            _Contenedor = dte.Exportaciones.Encabezado.Transporte.Aduana.TipoBultos[0].IdContainer;
                        }
                    }
                }
                //Formatear los datos necesarios
                string _Encabezado_IdDoc_TipoDTE = "FACTURA DE EXPORTACION ELECTRONICA";
                if (dte.Exportaciones.Encabezado.IdDoc.TipoDTE == TalsaTo.SII.Model.DTE.EXPType.Item110)
                    _Encabezado_IdDoc_TipoDTE = "FACTURA DE EXPORTACION ELECTRONICA";
                else if (dte.Exportaciones.Encabezado.IdDoc.TipoDTE == TalsaTo.SII.Model.DTE.EXPType.Item111)
                    _Encabezado_IdDoc_TipoDTE = "NOTA DE DEBITO DE EXPORTACION ELECTRONICA";
                else if (dte.Exportaciones.Encabezado.IdDoc.TipoDTE == TalsaTo.SII.Model.DTE.EXPType.Item112)
                    _Encabezado_IdDoc_TipoDTE = "NOTA DE CREDITO DE EXPORTACION ELECTRONICA";

                // Uses N2 with es-CL separators, for example 1234.5 becomes "1.234,50".
                string _Totales_MntTotal = Convert.ToDecimal(dte.Exportaciones.Encabezado.Totales.MntTotal).ToString("N2", CultureInfo.CreateSpecificCulture("es-CL"));
                string _Totales_MntExe = Convert.ToDouble(dte.Exportaciones.Encabezado.Totales.MntExe).ToString("N2", CultureInfo.CreateSpecificCulture("es-CL"));
                string _fleteNumero = _TotFlete;
                string _seguroNumero = _TotSeguro;
                String _montoTotalLetras = "";
                // The total goes through Convert.ToInt64 before Humanizer turns it into Spanish
                // words. The words therefore never include cents, and they are uppercased when
                // placed in the footer.
                Int64 _montoInt64 = Convert.ToInt64(dte.Exportaciones.Encabezado.Totales.MntTotal);
                _montoTotalLetras = _montoInt64.ToWords(CultureInfo.CreateSpecificCulture("es-CL"));
                string _Referencia = "";
                string _Referencias = "";

                //cycle referencias
                if (dte.Exportaciones.Referencia != null && dte.Exportaciones.Referencia.Count() > 0)
                {
                    // Each reference fills a fresh copy of the reference template, and the copies
                    // are concatenated in order. _Reference ends up holding the folio of the last
                    // reference, which is the one the receiver block shows.
                    foreach (var r in dte.Exportaciones.Referencia)
                    {
                        _Referencia = _inptRefTxt.Replace("@TpoDocRef", ObtenerTipoDocumento(Convert.ToInt32(r.TpoDocRef)));
                        _Referencia = _Referencia.Replace("@FolioRef", r.FolioRef);
                        // Dashes from the culture's short date are turned into slashes.
                        _Referencia = _Referencia.Replace("@FchRef", r.FchRef.ToShortDateString().Replace("-", "/"));
                        _Referencia = _Referencia.Replace("@RazonRef", r.RazonRef);
                        _Referencias += _Referencia;
                        _Reference = r.FolioRef;
                    }
                    _inptPieTxt = _inptPieTxt.Replace(@"@Referencia", _Referencias);

                }
                else
                {
                    // With no references, the template is still inserted once with its
                    // placeholders blanked, so the footer keeps its layout.
                    _inptRefTxt = _inptRefTxt.Replace("@TpoDocRef", "");
                    _inptRefTxt = _inptRefTxt.Replace("@FolioRef", "");
                    _inptRefTxt = _inptRefTxt.Replace("@FchRef", "");
                    _inptRefTxt = _inptRefTxt.Replace("@RazonRef", "");
                    _inptPieTxt = _inptPieTxt.Replace(@"@Referencia", _inptRefTxt);

                }

                //Reemplazar variables HTML
                _HTMLTxt = _HTMLTxt.Replace(@"@urlLogo", _Path + @"\Config\IMP\Boletas\logo-boleta.png");
                _HTMLTxt = _HTMLTxt.Replace(@"@RznSocEmisor", _RznSocEmisor);
                _HTMLTxt = _HTMLTxt.Replace(@"@GiroEmisor", _GiroEmisor);
                _HTMLTxt = _HTMLTxt.Replace(@"@Emisor.DirOrigen", _Emisor_DirOrigen);
                _HTMLTxt = _HTMLTxt.Replace(@"@Emisor.CmnaOrigen", _Emisor_CmnaOrigen);
                _HTMLTxt = _HTMLTxt.Replace(@"@Emisor.CiudadOrigen", _Emisor_CiudadOrigen);
                _HTMLTxt = _HTMLTxt.Replace(@"@Emisor.Telefono", _Emisor_CiudadOrigen);
                _HTMLTxt = _HTMLTxt.Replace(@"@RUTEmisor", _RutEmisor);
                _HTMLTxt = _HTMLTxt.Replace(@"@TipoDTE", _Encabezado_IdDoc_TipoDTE);
                _HTMLTxt = _HTMLTxt.Replace(@"@Folio", _Folio);
                _HTMLTxt = _HTMLTxt.Replace(@"@NombreSucursal", _Sucursal);
                _HTMLTxt = _HTMLTxt.Replace(@"@FechaDoc", _FechaDoc);
                // Fixes the width of the sales area in the page template.
                _HTMLTxt = _HTMLTxt.Replace(@"@SizeVenta", "580px");




                //Datos del Receptor
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@Receptor.RznSocRecep", _Receptor_CdgIntRecep + " " + _Receptor_Extranjero_NumId + " " + _Receptor_RznSocRecep);
                // Turns any culture-produced dashes in the issue date, and in the optional due
                // date, into slashes.
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@FchEmis", _FchEmision.Replace("-", "/"));
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@RUTRecep", formatRUT( _Receptor_RUTRecep ));
                // Every customs placeholder is replaced even when its value is empty, so no raw @
                // token is left in the printed block.
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@CodViaTransp", _CodViaTransp);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@Receptor.DirRecep", _Receptor_DirRecep);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@CodPtoEmbarque", _CodPtoEmbarque);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@Receptor.CiudadRecep", _Receptor_CiudadRecep);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@CodPtoDesemb", _CodPtoDesemb);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@CodPaisRecep", _CodPaisRecep);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@CodUnidMedTara", _CodUnidMedTara);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@CodClauVenta", _CodClauVenta);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@Totales.TpoMoneda", _Totales_TpoMoneda);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@CodModVenta", _CodModVenta);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@CodUnidPesoBruto", _CodUnidPesoBruto);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@TotClauVenta", _TotClauVenta);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@TotBultos", _TotBultos);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@CodUnidPesoNeto", _CodUnidPesoNeto);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@CodUnidPesoBruto", _CodUnidPesoBruto);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@CodUnidPesoBruto", _CodUnidPesoBruto);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@OrdnCompra", _OrdnCompra);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@Reference", _Reference);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@CondVenta", _CondVenta);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@FchEmb", _FchEmb);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@FchDesm", _FchDesm);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@NombNave", _NombNave);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@Contenedor", _Contenedor);
                _inptReceptorTxt = _inptReceptorTxt.Replace(@"@Guia", _Guia);




                string _DetalleVentas = "";
                string _Detalle = "";

                // Each detail line fills a copy of the line template; the name and description are
                // joined with a space. Quantity, price and amount use es-CL N2 formatting.
                foreach (var Detalle in dte.Exportaciones.Detalle)
                {
                    _Detalle = _inptTxt.Replace(@"@detalle.NroLinDet", Detalle.NroLinDet);
                    _Detalle = _Detalle.Replace(@"@detalle.NmbItem", Detalle.NmbItem + " " + Detalle.DscItem);
                    _Detalle = _Detalle.Replace(@"@detalle.QtyItem", Detalle.QtyItem.ToString("N2", CultureInfo.CreateSpecificCulture("es-CL")));
                    _Detalle = _Detalle.Replace(@"@detalle.UnmdItem", Detalle.UnmdItem);
                    _Detalle = _Detalle.Replace(@"@detalle.Dscto", Detalle.DescuentoMonto);
                    _Detalle = _Detalle.Replace(@"@detalle.PrcItem", Detalle.PrcItem.ToString("N2", CultureInfo.CreateSpecificCulture("es-CL")));
                    _Detalle = _Detalle.Replace(@"@detalle.MontoItem", Detalle.MontoItem.ToString("N2", CultureInfo.CreateSpecificCulture("es-CL")));

                    _DetalleVentas += _Detalle;
                    // Each quantity is converted to int before it is added to the sum.
                    // Convert.ToInt32 rounds half to even, so 1.4 and 2.6 add up as 1 + 3 = 4.
                    _Total_Cantidad += Convert.ToInt32(Detalle.QtyItem);
                }
                // The total quantity is formatted with the current culture, unlike the es-CL
                // amounts.
                _HTMLTxt = _HTMLTxt.Replace(@"@TotalCant", "<b>Total (TotalQuantity) :</b> " + _Total_Cantidad.ToString("N2"));
                _HTMLTxt = _HTMLTxt.Replace(@"@Detalle_Ventas", _DetalleVentas);


                // The footer uses the short currency code, so InfoExtra reads like "<sale mode>
                // USD".
                if (_Totales_TpoMoneda == "DOLAR USA")
                {
                    _Totales_TpoMoneda = "USD";
                }
                //Reemplazo de PIE
                string _InfoExtra = _CodModVenta + " " + _Totales_TpoMoneda;

                _inptPieTxt = _inptPieTxt.Replace(@"@InfoExtra", _InfoExtra);
                // @MontoTotalEscrito must be replaced before @MontoTotal. Otherwise the shorter
                // token would match inside the longer one and leave "…Escrito" text in the footer.
                _inptPieTxt = _inptPieTxt.Replace(@"@MontoTotalEscrito", _montoTotalLetras.ToUpper());
                // Points at the stamp image written at the start of the method.
                _inptPieTxt = _inptPieTxt.Replace(@"@Pdf417", _Path + @"\Config\IMP\Boletas\Pdf417.png");
                _inptPieTxt = _inptPieTxt.Replace(@"@MontoTotal", _Totales_MntTotal);
                _inptPieTxt = _inptPieTxt.Replace(@"@TotalExcento", _Totales_MntExe);
                _inptPieTxt = _inptPieTxt.Replace(@"@TotalFlete", _fleteNumero);
                _inptPieTxt = _inptPieTxt.Replace(@"@VlrSguro", _seguroNumero);
                _inptPieTxt = _inptPieTxt.Replace(@"@NroResolucion", Properties.Settings.Default.NroResolucion);
                _inptPieTxt = _inptPieTxt.Replace(@"@FchResolucion", Properties.Settings.Default.FchResolucion);
                // The @Ila and @Cedible placeholders are always blanked for export documents, and
                // the Cedible template read earlier is not inserted.
                _inptPieTxt = _inptPieTxt.Replace(@"@Ila", "");
                _inptPieTxt = _inptPieTxt.Replace(@"@Cedible", "");


                string _ObsPie = "";
                // Each DscRcgGlobal entry becomes a "GlosaDR de ValorDR" line ending in <br/>. The
                // lines go into the observation template, and that template goes into the footer.
                if (dte.Exportaciones.DscRcgGlobal != null && dte.Exportaciones.DscRcgGlobal.Count() > 0)
                {
                    foreach (var ob in dte.Exportaciones.DscRcgGlobal)
                    {
                        _ObsPie = _ObsPie + ob.GlosaDR.ToString() + " de "
                            + ob.ValorDR.ToString() + "<br/>";
                    }
                    _inptObsTxt = _inptObsTxt.Replace(@"@Observacion", _ObsPie);

                    _inptPieTxt = _inptPieTxt.Replace(@"@Observacion", _inptObsTxt);
                }
                else
                {
                    _inptPieTxt = _inptPieTxt.Replace(@"@Observacion", "");
                }

                // The fragments are nested only after all their own placeholders are filled: the
                // footer first, then the receiver block.
                _HTMLTxt = _HTMLTxt.Replace(@"@PiePagina", _inptPieTxt);

                _HTMLTxt = _HTMLTxt.Replace(@"@InfoReceptor", _inptReceptorTxt);

                if (Properties.Settings.Default.DiseñoImpresion == "Propio")
                {
                    // The "Propio" design adds a fixed-size footer image from the work folder.
                    // Otherwise the placeholder is blanked.
                    string _fotoPie = @"<img border=""0"" src=""@PieLogo1"" style=""width: 1000px; height: 30px"">";

                    _fotoPie = _fotoPie.Replace(@"@PieLogo1", Path.Combine(
                                               Properties.Settings.Default.RutaTrabajo,
                                               "Config",
                                               "IMP",
                                               "Design",
                                               "PieLogos.png"));

                    _HTMLTxt = _HTMLTxt.Replace(@"@FotoPiePagina", _fotoPie);
                }
                else
                {
                    _HTMLTxt = _HTMLTxt.Replace(@"@FotoPiePagina", "");
                }

                // With _fenleniaDoc present, the PDF goes through SelectPDF to the printer it
                // names. Without it, WKHTMLToPDF is used with an empty printer name. Folio, issuer
                // RUT and the numeric value of TipoDTE are passed in both cases.
                if (_fenleniaDoc != null)
                {
                    GenerarPDF(_HTMLTxt, _Folio, dte.Exportaciones.Encabezado.Emisor.RUTEmisor,
                        Convert.ToInt32(dte.Exportaciones.Encabezado.IdDoc.TipoDTE).ToString(),
                        _fenleniaDoc.lanmeVex.ImpresoraNombre, EnumclaseImpresion.SelectPDF);
                }
                else
                {
                    GenerarPDF(_HTMLTxt, _Folio, dte.Exportaciones.Encabezado.Emisor.RUTEmisor,
                        Convert.ToInt32(dte.Exportaciones.Encabezado.IdDoc.TipoDTE).ToString(),
                        "", EnumclaseImpresion.WKHTMLToPDF);
                }


            }
            catch (Exception ex)
            {
                // Only the message is logged. The caller gets no exception and no PDF is produced.
                WriteLog(ex.Message, true);

            }

        }

        /// <summary>
        /// Metodo para Imprimir una Boleta Tamaño 80 mm caja registradora
        /// </summary>
        public void printBTE80mm(BOLETADefType bOLETA)
        {
            // Writes a log entry before any work, so each print attempt leaves a start entry in
            // the log.
            WriteLog("Inicio de Impresion", true);
            try
            {
                // The template is read from this fixed path, whatever the design setting.
                string _HTML = @"C:\LanmeVex\POS\Config\IMP\Design\80mm.html";

                //leer el texto
                string _HTMLTxt = ReadBoletaCarta(_HTML);

                //Declaracion de variables
                string _RznSocEmisor = bOLETA.Documento.Encabezado.Emisor.RznSocEmisor.ToUpper();
                // Any letters in the RUT reach formatRUT already uppercased.
                string _RutEmisor = "R.U.T.: " + formatRUT(bOLETA.Documento.Encabezado.Emisor.RUTEmisor.ToUpper());
                string _GiroEmisor = bOLETA.Documento.Encabezado.Emisor.GiroEmisor;
                string _Emisor_DirOrigen = bOLETA.Documento.Encabezado.Emisor.DirOrigen;
                string _Emisor_CmnaOrigen = bOLETA.Documento.Encabezado.Emisor.CmnaOrigen;
                string _Emisor_CiudadOrigen = bOLETA.Documento.Encabezado.Emisor.CiudadOrigen;
                string _FechaDoc = bOLETA.Documento.Encabezado.IdDoc.FchEmis.ToShortDateString().ToString();
                string _FechaTmstFirma = bOLETA.Documento.TmstFirma.ToLongTimeString();
                string _Folio = bOLETA.Documento.Encabezado.IdDoc.Folio.ToString();

                string _Total = Convert.ToInt32(bOLETA.Documento.Encabezado.Totales.MntTotal).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL"));
                

                string _Condiciones = "";
                string _expiraDias = "";
                string _Resolucion = "";
                // Only the issuer name and RUT placeholders are filled in the 80 mm template.
                _HTMLTxt = _HTMLTxt.Replace(@"@RznSocEmisor", _RznSocEmisor);
                _HTMLTxt = _HTMLTxt.Replace(@"@RutEmisor", _RutEmisor);
                // The filled HTML goes to the event's subscribers. With none attached, nothing is
                // printed, but the end entry is still logged.
                if (PrintBoletaCartaEvent != null)
                {
                    PrintBoletaCartaEvent(_HTMLTxt);
                }


                WriteLog("Fin de Impresion", true);



            }
            catch (Exception ex)
            {
                // Errors are logged with a prefix and not rethrown, so the end entry is then
                // missing from the log.
                WriteLog("Error en el Proceso de Impresion Boleta: " + ex.Message, true);

            }

        }


    }
}
