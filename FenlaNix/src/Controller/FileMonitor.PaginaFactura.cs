/*
 * Draws an electronic invoice onto a narrow receipt page from the PrintPage handler. Every field
 * comes from the shared Dte document, from branch settings, or from two images in the
 * Config/IMP/Boletas folder. The handler keeps a running vertical offset Y and draws each block
 * from top to bottom: issuer header, issuer data, customer data, optional references, item lines,
 * totals, a receipt box when numcopia is 1, and the stamp image. Amounts are right-aligned by
 * PosicionValor, which picks an x coordinate from the digit count, and LargoDescripcion counts the
 * rows for long item descriptions. The remaining methods are standalone helpers: a transfer-code
 * label lookup, a tax-ID formatter, a table-storage log writer, a text-file reader and a per-user
 * registry page-setup writer.
 */
using System;
using System.Collections;
using TalsaTo.SII.Model.DTE;
using System.IO;
using System.IO.Compression;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using Microsoft.WindowsAzure.Storage.RetryPolicies;
using TalsaTo.SII.Model.EnvioBoletas;
using TalsaTo.SII.Model;
using System.Xml.Serialization;
using System.Linq;
using System.Drawing;
using System.Globalization;
using System.Drawing.Printing;
using TalsaTo.Tools;
using TalsaTo;
using TalsaTo.Model;
using Microsoft.Win32;

namespace FenlaNix.Controller
{
    public partial class FileMonitor
    {
        /// <summary>
        /// Handles one PrintPage event and leaves HasMorePages at its default of false, so each
        /// print job produces a single page. Every drawing step assumes Dte already holds a parsed
        /// document. A missing field, a missing image or an unparsable value throws inside the try
        /// block, the error is logged, and the page ends with whatever was drawn before the
        /// failure.
        /// </summary>
        private void pd_PrintPageFTE(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {

            WriteLog("Inicio de Impresion", true);

            try
            {
                // Folder that holds logo-boleta.png and Pdf417.png, built under _Path with a
                // trailing separator so that file names can be appended by plain concatenation.
                String pathFic = Path.Combine(this._Path, "Config", "IMP", "Boletas") + Path.DirectorySeparatorChar;

                // Parametros a ser modificados si se necesitan
                string sucursal = Properties.Settings.Default.Sucursal;
                string Emisor = Dte.Documento.Encabezado.Emisor.RznSoc;
                string emisor_rut = "R.U.T.: " + formatRUT(Dte.Documento.Encabezado.Emisor.RUTEmisor);    // RUT Emisor
                string giro_emisoe = Dte.Documento.Encabezado.Emisor.GiroEmis;                          // GIRO Emisor
                string EMaddress = Dte.Documento.Encabezado.Emisor.DirOrigen;                           // Direccion Empresa                              
                string EMcomuna = Dte.Documento.Encabezado.Emisor.CmnaOrigen;                           // Comuna Empresa
                string EMciudad = Dte.Documento.Encabezado.Emisor.CiudadOrigen;                         // Ciudad Empresa
                // Keeps the part after the first comma of the current culture's long date, so a
                // pattern like 'weekday, day de month de year' yields ' day de month de year' with
                // a leading space. A long-date pattern with no comma makes index 1 throw, and the
                // outer catch then logs it.
                string Fecha = Convert.ToDateTime(Dte.Documento.Encabezado.IdDoc.FchEmis).ToLongDateString().Split(',')[1]; // Fecha Emision
                string Folio = Dte.Documento.Encabezado.IdDoc.Folio;                                    // Folio del Documento
                string CLIENTE = Dte.Documento.Encabezado.Receptor.RznSocRecep;                         // Razon Social Cliente
                string CLrut = formatRUT(Dte.Documento.Encabezado.Receptor.RUTRecep);                   // Rut Cliente
                string CLgiro = Dte.Documento.Encabezado.Receptor.GiroRecep;                            // Giro Cliente
                string CLaddress = Dte.Documento.Encabezado.Receptor.DirRecep;                          // Direccion Cliente                               
                string CLcomuna = Dte.Documento.Encabezado.Receptor.CmnaRecep;                          // Comuna Cliente    
                string CLciudad = Dte.Documento.Encabezado.Receptor.CiudadRecep;                        // Ciudad Cliente  

                //Parametros de Resolución
                string FchResolucion = Properties.Settings.Default.FchResolucion;
                string NroResolucion = Properties.Settings.Default.NroResolucion;
                // The resolution line is built from application settings rather than from the
                // document, so each installation must configure it.
                string res_SII = "RES. EXE. No " + NroResolucion + " DEL " + FchResolucion;

                // Parametros Texto del cedible
                string cedible_1 = "El acuse de recibo que se declara en este acto, de acuerdo a lo";
                string cedible_2 = "dispuesto en la letra b) del Art. 4° y la letra c) del Art. 5° de la";
                string cedible_3 = "Ley 19.983, acredita que la entrega de mercadería(s) o servicio(s) ";

                // Page-size key passed to PosicionValor; it is fixed to 80mm here, so this page
                // only ever reads the 80mm coordinate tables.
                string sizepage = @"80mm";

                // Posición del eje Y
                System.Drawing.Graphics graphics = e.Graphics;
                // Running top coordinate in page units. Each block draws at Y and then advances it
                // by a fixed step, so a new block must add its own advance or the blocks after it
                // will overlap.
                int Y = 0;
                int LargoGiroEmpresa = 0;
                int LargoDireccion = 0;
                int LargoCLGiro = 0;
                int PosDirCL = 0;
                string fuente = "Lucida";

                //Fonts
                System.Drawing.Font prFont = new System.Drawing.Font(fuente, 9, FontStyle.Bold);
                // Fonts and the brush are created for every page. Point sizes set how tall each
                // row is, so enlarging a font also means enlarging the Y steps after it.
                System.Drawing.Font subFont_g = new System.Drawing.Font(fuente, 7, FontStyle.Regular);
                System.Drawing.Font _txtTitulo = new System.Drawing.Font(fuente, 7, FontStyle.Bold);
                System.Drawing.Font prDate_txt_f = new System.Drawing.Font("Calibri", 8, FontStyle.Regular);
                System.Drawing.Font prFooter_txt = new System.Drawing.Font(fuente, 10, FontStyle.Bold);
                System.Drawing.Font prHeader_med = new System.Drawing.Font("Berlin Sans FB", 8, FontStyle.Bold);

                Font prFoot_td = new System.Drawing.Font(fuente, 6, FontStyle.Regular);
                System.Drawing.Font prFootNeto = new System.Drawing.Font(fuente, 8, FontStyle.Bold);
                System.Drawing.Font prFootExcto = new System.Drawing.Font(fuente, 8, FontStyle.Bold);
                Font prFootIVA = new System.Drawing.Font("Arial Black", 8, FontStyle.Bold);
                System.Drawing.SolidBrush drawBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);



                // Imagen cuadro Boleta
                graphics.DrawImage(Properties.Resources.Cuadro, 45, Y, 200, 90);
                // The header texts are drawn over the box image, starting 15 units below its top,
                // and their steps are fixed regardless of text length.
                Y = Y + 15;

                // Empresa RUT
                graphics.DrawString(emisor_rut, prFootIVA, drawBrush, 80, Y);
                Y = Y + 15;

                // Título
                graphics.DrawString("FACTURA ELECTRONICA", prFootIVA, drawBrush, 65, Y);
                Y = Y + 30;

                // Número
                graphics.DrawString("N°" + Folio, prFootIVA, drawBrush, 120, Y);
                Y = Y + 30;

                // Sucursal
                graphics.DrawString("S.I.I" + sucursal, prFootIVA, drawBrush, 80, Y);
                Y = Y + 30;

                // Imagen logo
                using (Image logo = Image.FromFile(pathFic + "logo-boleta.png"))
                    graphics.DrawImage(logo, 85, Y, 130, 50);
                // The logo is read from disk for each page and disposed right after drawing, so
                // the file must exist at print time or the handler stops at this point.
                Y = Y + 70;

                // EMPRESA
                graphics.DrawString(Emisor, prFootIVA, drawBrush, 10, Y);
                Y = Y + 25;


                // The issuer activity wraps at 29 characters. Up to 29 characters print on one
                // row; 30 or more split into the first 29 and the rest. For 40 characters the
                // second row is Substring(29, 11). Between them, the two ifs cover every length.
                LargoGiroEmpresa = giro_emisoe.Length;
                if (LargoGiroEmpresa <= 29)
                {
                    graphics.DrawString("GIRO: ", subFont_g, drawBrush, 10, Y);
                    graphics.DrawString(giro_emisoe, _txtTitulo, drawBrush, 90, Y);
                    Y = Y + 15;
                }

                if (LargoGiroEmpresa >= 30)
                {
                    string GiroEmpresa1 = giro_emisoe.Substring(0, 29);
                    int Largo_giro1 = GiroEmpresa1.Length;
                    int LargoRest = LargoGiroEmpresa - Largo_giro1;
                    string GiroEmpresa2 = giro_emisoe.Substring((LargoGiroEmpresa - LargoRest), (LargoRest));
                    graphics.DrawString("GIRO: ", subFont_g, drawBrush, 10, Y);
                    graphics.DrawString(GiroEmpresa1, _txtTitulo, drawBrush, 90, Y);
                    Y = Y + 14;
                    graphics.DrawString(GiroEmpresa2, _txtTitulo, drawBrush, 90, Y);
                    Y = Y + 15;
                }


                // DIRECCCION EMPRESA
                graphics.DrawString("DIRECCIÓN: ", subFont_g, drawBrush, 10, Y);
                // The address wraps only above 32 characters and is cut at 30, so lengths of 31
                // and 32 stay on one row, while 45 characters print as rows of 30 and 15. The
                // label is drawn before the branch, so it shares the first row in both cases.
                LargoDireccion = EMaddress.Length;
                if (LargoDireccion <= 32)
                {
                    graphics.DrawString(EMaddress, _txtTitulo, drawBrush, 90, Y);
                    Y = Y + 15;
                }
                else
                {
                    string EMaddress1 = EMaddress.Substring(0, 30);
                    int Largo1 = EMaddress1.Length;
                    int LargoRest = LargoDireccion - Largo1;
                    string EMaddress2 = EMaddress.Substring((LargoDireccion - LargoRest), (LargoRest));

                    graphics.DrawString(EMaddress1, _txtTitulo, drawBrush, 90, Y);
                    Y = Y + 14;
                    graphics.DrawString(EMaddress2, _txtTitulo, drawBrush, 90, Y);
                    Y = Y + 15;

                }

                // COMUNA
                graphics.DrawString("COMUNA: ", subFont_g, drawBrush, 10, Y);
                graphics.DrawString(EMcomuna, _txtTitulo, drawBrush, 90, Y);
                Y = Y + 15;

                // CIUDAD
                graphics.DrawString("CIUDAD: ", subFont_g, drawBrush, 10, Y);
                graphics.DrawString(EMciudad, _txtTitulo, drawBrush, 90, Y);
                Y = Y + 15;

                // Runs of underscores in the heading font serve as full-width horizontal rules
                // starting at x 1.
                graphics.DrawString("____________________________________________________", prHeader_med, drawBrush, 1, Y);
                Y = Y + 15;


                // Cliente Nombre
                graphics.DrawString(CLIENTE, prFootIVA, drawBrush, 10, Y);
                Y = Y + 25;

                // Cliente rut
                graphics.DrawString("RUT: ", subFont_g, drawBrush, 10, Y);
                graphics.DrawString(CLrut, _txtTitulo, drawBrush, 90, Y);
                Y = Y + 15;

                // Cliente giro
                graphics.DrawString("GIRO: ", subFont_g, drawBrush, 10, Y);
                // Uses the same 29-character split as the issuer activity, so 35 characters print
                // as rows of 29 and 6.
                LargoCLGiro = CLgiro.Length;
                if (LargoCLGiro <= 29)
                {
                    graphics.DrawString(CLgiro, _txtTitulo, drawBrush, 90, Y);
                    Y = Y + 15;
                }
                if (LargoCLGiro >= 30)
                {
                    string CLgiro1 = CLgiro.Substring(0, 29);
                    int LargoGiro1 = CLgiro1.Length;
                    int LargoRest = LargoCLGiro - LargoGiro1;
                    string CLgiro2 = CLgiro.Substring((LargoCLGiro - LargoRest), (LargoRest));

                    graphics.DrawString(CLgiro1, _txtTitulo, drawBrush, 90, Y);
                    Y = Y + 14;
                    graphics.DrawString(CLgiro2, _txtTitulo, drawBrush, 90, Y);
                    Y = Y + 15;
                }

                // Direccion Cliente
                graphics.DrawString("DIRECCIÓN: ", subFont_g, drawBrush, 10, Y);
                // The else branch is only reached above 32 characters, so its inner check always
                // takes the 30-character cut; for example, 50 characters print as 30 and then 20.
                PosDirCL = CLaddress.Length;
                if (PosDirCL <= 32)
                {
                    graphics.DrawString(CLaddress, _txtTitulo, drawBrush, 90, Y);
                    Y = Y + 15;
                }
                else
                {
                    string DirCL1 = "";
                    if (CLaddress.Length > 30)
                    {
                        DirCL1 = CLaddress.Substring(0, 30);
                    }
                    else
                    {
                        DirCL1 = CLaddress;
                    }
                    
                    int LargoDir1 = DirCL1.Length;
                    int LargoRest = PosDirCL - LargoDir1;
                    string DirCL2 = CLaddress.Substring((PosDirCL - LargoRest), (LargoRest));

                    graphics.DrawString(DirCL1, _txtTitulo, drawBrush, 90, Y);
                    Y = Y + 14;
                    graphics.DrawString(DirCL2, _txtTitulo, drawBrush, 90, Y);
                    Y = Y + 15;
                }

                //Comuna Cliente
                graphics.DrawString("COMUNA: ", subFont_g, drawBrush, 10, Y);
                graphics.DrawString(CLcomuna, _txtTitulo, drawBrush, 90, Y);
                Y = Y + 15;

                //Ciudad Cliente
                graphics.DrawString("CIUDAD: ", subFont_g, drawBrush, 10, Y);
                graphics.DrawString(CLciudad, _txtTitulo, drawBrush, 90, Y);
                Y = Y + 15;

                // Prints the date text prepared at the top, which is the long date without its
                // weekday part.
                graphics.DrawString("FECHA EMISION: ", subFont_g, drawBrush, 10, Y);
                graphics.DrawString(Fecha, _txtTitulo, drawBrush, 90, Y);
                Y = Y + 15;

                // The references block is drawn only when at least one reference exists; otherwise
                // Y just advances 15 to keep the spacing. Inside the block, each label is drawn
                // once and the values of all references are stacked 10 units apart under it, so
                // the n-th value in each of the four groups belongs to the n-th reference.
                if (Dte.Documento.Referencia.Count > 0)
                {
                    graphics.DrawString("____________________________________________________", prHeader_med, drawBrush, 1, Y);
                    Y = Y + 15;
                    graphics.DrawString("Documentos de Referencia", _txtTitulo, drawBrush, 10, Y);
                    Y = Y + 15;

                    // FOLIO
                    graphics.DrawString("FOLIO: ", subFont_g, drawBrush, 10, Y);
                    // Each folio takes its own 10-unit row, and Y gains 5 more after the list so
                    // the next label does not touch the last value.
                    foreach (DocumentoReferencia dr in Dte.Documento.Referencia)
                    {
                        graphics.DrawString(dr.FolioRef, _txtTitulo, drawBrush, 90, Y);
                        Y = Y + 10;
                    }
                    Y = Y + 5;

                    graphics.DrawString("RAZON: ", subFont_g, drawBrush, 10, Y);
                    if (Dte.Documento.Referencia.Count > 0)
                    {
                        foreach (DocumentoReferencia dr in Dte.Documento.Referencia)
                        {
                            graphics.DrawString(dr.RazonRef, _txtTitulo, drawBrush, 90, Y);
                            Y = Y + 10;

                        }
                        Y = Y + 5;

                    }
                    else
                    {
                        Y = Y + 15;

                    }


                    // TIPO DTE
                    graphics.DrawString("TIPO DOCUMENTO: ", subFont_g, drawBrush, 10, Y);
                    if (Dte.Documento.Referencia.Count > 0)
                    {
                        foreach (DocumentoReferencia dr in Dte.Documento.Referencia)
                        {
                            graphics.DrawString(dr.TpoDocRef, _txtTitulo, drawBrush, 100, Y);
                            Y = Y + 10;

                        }
                        Y = Y + 5;

                    }
                    else
                    {
                        Y = Y + 15;

                    }

                    // FECHA
                    graphics.DrawString("FECHA: ", subFont_g, drawBrush, 10, Y);
                    if (Dte.Documento.Referencia.Count > 0)
                    {

                        foreach (DocumentoReferencia dr in Dte.Documento.Referencia)
                        {
                            // Reference dates are reprinted as day-month-year with dashes.
                            // Convert.ToDateTime parses FchRef with the current culture and throws
                            // on text it cannot read.
                            string d = Convert.ToDateTime(dr.FchRef).ToString("dd-MM-yyyy");
                            graphics.DrawString(d, _txtTitulo, drawBrush, 90, Y);
                            Y = Y + 10;

                        }
                        Y = Y + 5;

                    }
                    else
                    {
                        Y = Y + 15;

                    }

                }
                else
                {
                    Y = Y + 15;

                }


                graphics.DrawString("____________________________________________________", prHeader_med, drawBrush, 1, Y);
                Y = Y + 15;

                // The column header takes two rows: 'ARTÍCULO /' first, then DESCRIPCIÓN with CANT
                // and VALOR on the second row. The x positions 10 and 150 and the right-aligned
                // value match the item rows below.
                graphics.DrawString("ARTÍCULO  /", subFont_g, drawBrush, 10, Y);
                Y = Y + 9;
                graphics.DrawString("DESCRIPCIÓN", subFont_g, drawBrush, 30, Y);
                graphics.DrawString("CANT", subFont_g, drawBrush, 150, Y);
                graphics.DrawString("VALOR", subFont_g, drawBrush, 230, Y);
                Y = Y + 3;
                graphics.DrawString("____________________________________________________", prHeader_med, drawBrush, 1, Y);
                Y = Y + 15;

                // Each item prints its name in upper case, then its description if there is one,
                // then a row with unit price, quantity with unit, and the right-aligned line
                // amount, followed by a 20-unit gap.
                foreach (DocumentoDetalle det in Dte.Documento.Detalle)
                {
                    graphics.DrawString(det.NmbItem.ToUpper(), _txtTitulo, drawBrush, 10, Y);
                    Y = Y + 10;

                    // The row count stays 0 when the description is null, so nothing is drawn for
                    // it and only the name row is used.
                    int largoDscItem = 0;
                    int salto_descripcion = 0;
                    if (det.DscItem != null)
                    {
                        largoDscItem = det.DscItem.Length;
                        salto_descripcion = LargoDescripcion(largoDscItem);
                    }

                    // A one-row description advances Y as the last row of a longer one does.
                    if (salto_descripcion > 0 && salto_descripcion <= 1)
                    {
                        graphics.DrawString(det.DscItem, subFont_g, drawBrush, 10, Y);
                        Y = Y + 15;
                    } else
                    {
                        // Multi-row descriptions are cut into 22-character pieces while at least
                        // 22 characters remain. Each piece is removed with Replace, which drops
                        // every occurrence of that text, and Trim then strips spaces left at the
                        // cut. Once fewer than 22 characters remain, the remainder is drawn at the
                        // current row without advancing Y, and the closing +15 moves past it. For
                        // example, 50 characters give 3 rows of 22, 22 and 6.
                        if (salto_descripcion >= 2)
                        {
                            string DscItem_ = det.DscItem.ToString();
                            for (int i = 0; i < salto_descripcion; i++)
                            {
                                if (DscItem_.Length >= 22)
                                {
                                    string DscItem_temp1 = DscItem_.Substring(0, 22);
                                    graphics.DrawString(DscItem_temp1, subFont_g, drawBrush, 10, Y);
                                    Y = Y + 10;
                                    DscItem_ = DscItem_.Replace(DscItem_temp1, "").Trim();                                    
                                }
                                else
                                {
                                    // Later passes of the loop that land here draw the same
                                    // remainder again at the same Y, because neither the text nor
                                    // Y changes.
                                    graphics.DrawString(DscItem_, subFont_g, drawBrush, 10, Y);
                                }
                            }
                            Y = Y + 15;
                        }
                    }

                    // The unit price uses es-CL number formatting, where N0 groups thousands with
                    // dots and shows no decimals, so 12500 prints as 12.500.
                    graphics.DrawString("$ " + det.PrcItem.ToString("N0", System.Globalization.CultureInfo.CreateSpecificCulture("es-CL")), _txtTitulo, drawBrush, 10, Y);
                    graphics.DrawString((det.QtyItem) + "(" + det.UnmdItem + ")", _txtTitulo, drawBrush, 150, Y);
                    // The raw line amount, without dots, is passed to PosicionValor so that the x
                    // depends on its digit count; 15000 has 5 digits and lands at 242 in the 80mm
                    // detail table.
                    int posvalor = PosicionValor(det.MontoItem, "detalleventa", sizepage);
                    string montototal = "$" + Convert.ToInt32(det.MontoItem).ToString("N0", System.Globalization.CultureInfo.CreateSpecificCulture("es-CL"));
                    graphics.DrawString(montototal, _txtTitulo, drawBrush, (posvalor), Y);
                    Y = Y + 20;
                }

                graphics.DrawString("____________________________________________________", prHeader_med, drawBrush, 1, Y);
                Y = Y + 13;

                // Header totals are parsed to int before formatting, so a value with decimals or
                // outside the int range throws and ends the page in the catch.
                string sNeto = Convert.ToInt32(Dte.Documento.Encabezado.Totales.MntNeto).ToString("N0", System.Globalization.CultureInfo.CreateSpecificCulture("es-CL"));
                string sIVA = Convert.ToInt32(Dte.Documento.Encabezado.Totales.IVA).ToString("N0", System.Globalization.CultureInfo.CreateSpecificCulture("es-CL"));
                string sTotal = Convert.ToInt32(Dte.Documento.Encabezado.Totales.MntTotal).ToString("N0", System.Globalization.CultureInfo.CreateSpecificCulture("es-CL"));

                string stringTotalExcento = "";

                // Pruebas
                int Neto = 0;
                int Exento = 0;

                // The exempt total text is prepared whenever MntExe exists, parsed through its
                // string form and dot-grouped with a '$' prefix; it is drawn only if the check
                // further down passes.
                if (Dte.Documento.Encabezado.Totales.MntExe != null) stringTotalExcento = "$" + Convert.ToInt32(Dte.Documento.Encabezado.Totales.MntExe.ToString()).ToString("N0", System.Globalization.CultureInfo.CreateSpecificCulture("es-CL"));

                // Recomputes the taxable sum from the item lines, counting lines whose
                // IndExeSpecified is true separately. Only this sum, not the header's MntNeto,
                // feeds the discount below.
                foreach (DocumentoDetalle det in Dte.Documento.Detalle)
                {
                    if (det.IndExeSpecified)
                    {
                        Exento = Exento + Convert.ToInt32(det.MontoItem);
                    }
                    else
                    {
                        Neto = Neto + Convert.ToInt32(det.MontoItem);
                    }


                }

                // Only the first global discount or surcharge entry is examined, and it prints a
                // line only when it is a D movement with value type Item.
                if (Dte.Documento.DscRcgGlobal != null && Dte.Documento.DscRcgGlobal.Count() > 0)
                {
                    if (Dte.Documento.DscRcgGlobal[0].TpoMov == DocumentoDscRcgGlobalTpoMov.D && Dte.Documento.DscRcgGlobal[0].TpoValor == DineroPorcentajeType.Item)
                    {
                        // The discount is Neto times ValorDR percent, rounded half away from zero.
                        // Neto 10000 with ValorDR 15 gives 1500, and Neto 333 with ValorDR 15
                        // gives 49.95, which rounds to 50.
                        double justMonto = Math.Round((Neto * (Convert.ToDouble((Convert.ToDouble(Dte.Documento.DscRcgGlobal[0].ValorDR) / 100)))), MidpointRounding.AwayFromZero);
                        graphics.DrawString("Total Dsctos:", prFootNeto, drawBrush, 10, Y);
                        // The position is taken from the plain double text, so '1500' counts 4
                        // digits and maps to x 241 in the totals table.
                        int PosnValor = PosicionValor(justMonto.ToString(), "MontoTotal", sizepage);
                        string totalDsctos_p = "$" + justMonto.ToString("N0", System.Globalization.CultureInfo.CreateSpecificCulture("es-CL"));
                        graphics.DrawString(totalDsctos_p, prFootNeto, drawBrush, (PosnValor), Y);
                        Y = Y + 13;
                    }
                }

                // sNeto is already dot-grouped, and PosicionValor strips the dots, so '12.345'
                // counts 5 digits and lands at 234.
                int posvalorNeto = PosicionValor(sNeto, "MontoTotal", sizepage);
                graphics.DrawString("TOTAL NETO:", prFootNeto, drawBrush, 10, Y);
                graphics.DrawString("$" + sNeto, prFootNeto, drawBrush, (posvalorNeto), Y);
                Y = Y + 13;

                // The exempt line prints only when MntExe is present and its text differs from
                // '0'; the comparison is on the text, not on the number.
                if (!object.Equals(Dte.Documento.Encabezado.Totales.MntExe, null) && Dte.Documento.Encabezado.Totales.MntExe != "0")
                {
                    graphics.DrawString("TOTAL EXCENTO:", prFootNeto, drawBrush, 10, Y);
                    int lgValorExento = Dte.Documento.Encabezado.Totales.MntExe.Length;
                    // The position comes from the raw MntExe text while the drawn string is the
                    // formatted one, so the digit counts agree as long as MntExe holds plain
                    // digits.
                    int posvalorExcento = PosicionValor(Dte.Documento.Encabezado.Totales.MntExe, "MontoTotal", sizepage);
                    graphics.DrawString(stringTotalExcento, prFootNeto, drawBrush, (posvalorExcento), Y);
                    Y = Y + 13;
                }

                // IVA
                graphics.DrawString("I.V.A.(19%):", prFootNeto, drawBrush, 10, Y);
                // The label text is fixed at 19%, while the printed amount comes from the
                // document's IVA total.
                int posvalorIVA = PosicionValor(sIVA, "MontoTotal", sizepage);
                graphics.DrawString("$" + sIVA, prFootNeto, drawBrush, (posvalorIVA), Y);
                Y = Y + 13;

                // TOTAL
                graphics.DrawString("TOTAL:", prFootNeto, drawBrush, 10, Y);
                int posvalorTotal = Dte.Documento.Encabezado.Totales.MntTotal.Length;
                // The total uses the same right-alignment table as the other totals. Y is not
                // advanced after this row, so the step at the start of the next block provides the
                // spacing.
                int posvalor_total = PosicionValor(sTotal, "MontoTotal", sizepage);
                graphics.DrawString("$" + sTotal, prFootNeto, drawBrush, (posvalor_total), Y);

                // Copy number 1 adds a receipt-acknowledgement box (name, tax ID, signature, date,
                // place) and a framed legal text; any other copy number goes straight on to the
                // stamp. numcopia is read from the instance, so the caller must set it before each
                // print.
                if (numcopia == 1)
                {
                    Y = Y + 30;
                    // The frame is 274 wide and 90 tall, starting at the current Y; the row steps
                    // that follow it (20, 20, 20 and 30) stay inside it.
                    RectangleF t = new RectangleF(10, Y, 274, 90);
                    graphics.DrawRectangle(Pens.Black, System.Drawing.Rectangle.Round(t));
                    Y = Y + 20;


                    graphics.DrawString("Nombre: ", prFootNeto, drawBrush, 10, Y);
                    graphics.DrawString("__________________________________________________", prHeader_med, drawBrush, 55, Y);
                    Y = Y + 20;

                    graphics.DrawString("R.U.T.:", prFootNeto, drawBrush, 10, Y);
                    graphics.DrawString("___________________", prHeader_med, drawBrush, 50, Y);
                    graphics.DrawString("Firma:", prFootNeto, drawBrush, 160, Y);
                    graphics.DrawString("_________________", prHeader_med, drawBrush, 200, Y);
                    Y = Y + 20;

                    graphics.DrawString("Fecha:", prFootNeto, drawBrush, 10, Y);
                    graphics.DrawString("___________________", prHeader_med, drawBrush, 50, Y);
                    graphics.DrawString("Recinto:", prFootNeto, drawBrush, 160, Y);
                    graphics.DrawString("____________________", prHeader_med, drawBrush, 210, Y);
                    Y = Y + 30;


                    // A second frame, 50 tall, encloses the three legal-text rows, which are drawn
                    // 10 units apart starting 10 below its top.
                    RectangleF f = new RectangleF(10, Y, 274, 50);
                    graphics.DrawRectangle(Pens.Black, System.Drawing.Rectangle.Round(f));
                    Y = Y + 10;
                    graphics.DrawString(cedible_1, prFoot_td, drawBrush, 20, Y);
                    Y = Y + 10;
                    graphics.DrawString(cedible_2, prFoot_td, drawBrush, 20, Y);
                    Y = Y + 10;
                    graphics.DrawString(cedible_3, prFoot_td, drawBrush, 20, Y);
                }

                // The 50-unit gap before the stamp applies whether or not the receipt box was
                // drawn.
                Y = Y + 50;
                // Draws the stamp from a Pdf417.png file in the config folder, so that image must
                // be written before printing; a missing file throws. The file is released once drawn.
                using (Image timbre = Image.FromFile(pathFic + "Pdf417.png"))
                    graphics.DrawImage(timbre, 5, Y, 280, 120);
                // Advancing 122 clears the 120-tall stamp image before its captions are drawn.
                Y = Y + 122;
                graphics.DrawString("TIMBRE ELECTRONICO", prDate_txt_f, drawBrush, 90, Y);
                Y = Y + 10;
                graphics.DrawString(res_SII, prDate_txt_f, drawBrush, 80, Y);
                Y = Y + 10;
                graphics.DrawString("   Verifique documento : http://www.SII.cl", prFootExcto, drawBrush, 20, Y);

                // The label marks copy 1. Y moves down 30 to draw it and then back up 30, so the
                // label does not shift anything drawn after it.
                if (numcopia == 1)
                {
                    Y = Y + 30;
                    graphics.DrawString("CEDIBLE", prDate_txt_f, drawBrush, 220, Y);
                    Y = Y + -30;
                }
                Y = Y + 50;
                graphics.DrawString("____________________________________________________", prHeader_med, drawBrush, 1, Y);

                // Reached only when every step drew without throwing; a failure logs the error
                // text instead.
                WriteLog("Fin de Impresion", true);
            }
            catch (Exception ex)
            {
                WriteLog("Error en el Proceso de Impresion Boleta: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Maps a name length of 1 to 29 characters to a starting x, so that shorter names start
        /// further right. The value mostly moves 5 units left per character up to length 12 and 3
        /// units per character from 14 on, and the non-80mm table has the same shape shifted 20
        /// units left. Any length outside 1 to 29 returns 0; for example, length 10 gives 90 on
        /// 80mm and 70 otherwise.
        /// </summary>
        private int PosicionNombreEmpresa(int LargoNombreEmpresa, string sizepage)
        {
            int PosnNE = 0;

            if (sizepage.Equals(@"80mm"))
            {
                switch (LargoNombreEmpresa)
                {
                    case 1:
                        PosnNE = 135;
                        break;
                    case 2:
                        PosnNE = 130;
                        break;
                    case 3:
                        PosnNE = 125;
                        break;
                    case 4:
                        PosnNE = 120;
                        break;
                    case 5:
                        PosnNE = 115;
                        break;
                    case 6:
                        PosnNE = 110;
                        break;
                    case 7:
                        PosnNE = 105;
                        break;
                    case 8:
                        PosnNE = 100;
                        break;
                    case 9:
                        PosnNE = 95;
                        break;
                    case 10:
                        PosnNE = 90;
                        break;
                    case 11:
                        PosnNE = 85;
                        break;
                    case 12:
                        PosnNE = 80;
                        break;
                    case 13:
                        PosnNE = 83;
                        break;
                    case 14:
                        PosnNE = 70;
                        break;
                    case 15:
                        PosnNE = 67;
                        break;
                    case 16:
                        PosnNE = 64;
                        break;
                    case 17:
                        PosnNE = 61;
                        break;
                    case 18:
                        PosnNE = 58;
                        break;
                    case 19:
                        PosnNE = 55;
                        break;
                    case 20:
                        PosnNE = 52;
                        break;
                    case 21:
                        PosnNE = 49;
                        break;
                    case 22:
                        PosnNE = 46;
                        break;
                    case 23:
                        PosnNE = 43;
                        break;
                    case 24:
                        PosnNE = 40;
                        break;
                    case 25:
                        PosnNE = 37;
                        break;
                    case 26:
                        PosnNE = 34;
                        break;
                    case 27:
                        PosnNE = 31;
                        break;
                    case 28:
                        PosnNE = 28;
                        break;
                    case 29:
                        PosnNE = 25;
                        break;
                }
            }
            else
            {
                switch (LargoNombreEmpresa)
                {
                    case 1:
                        PosnNE = 115;
                        break;
                    case 2:
                        PosnNE = 110;
                        break;
                    case 3:
                        PosnNE = 105;
                        break;
                    case 4:
                        PosnNE = 100;
                        break;
                    case 5:
                        PosnNE = 95;
                        break;
                    case 6:
                        PosnNE = 90;
                        break;
                    case 7:
                        PosnNE = 85;
                        break;
                    case 8:
                        PosnNE = 80;
                        break;
                    case 9:
                        PosnNE = 75;
                        break;
                    case 10:
                        PosnNE = 70;
                        break;
                    case 11:
                        PosnNE = 65;
                        break;
                    case 12:
                        PosnNE = 60;
                        break;
                    case 13:
                        PosnNE = 63;
                        break;
                    case 14:
                        PosnNE = 50;
                        break;
                    case 15:
                        PosnNE = 47;
                        break;
                    case 16:
                        PosnNE = 44;
                        break;
                    case 17:
                        PosnNE = 41;
                        break;
                    case 18:
                        PosnNE = 38;
                        break;
                    case 19:
                        PosnNE = 35;
                        break;
                    case 20:
                        PosnNE = 32;
                        break;
                    case 21:
                        PosnNE = 29;
                        break;
                    case 22:
                        PosnNE = 26;
                        break;
                    case 23:
                        PosnNE = 23;
                        break;
                    case 24:
                        PosnNE = 20;
                        break;
                    case 25:
                        PosnNE = 17;
                        break;
                    case 26:
                        PosnNE = 14;
                        break;
                    case 27:
                        PosnNE = 11;
                        break;
                    case 28:
                        PosnNE = 8;
                        break;
                    case 29:
                        PosnNE = 5;
                        break;
                }
            }
            return PosnNE;
        }

        /// <summary>
        /// Returns the left x for a right-aligned amount by looking up its digit count in a table
        /// chosen by tipo ('detalleventa' or 'MontoTotal') and page size. Dots are removed first so
        /// that es-CL thousands separators do not count, but any other character, such as a minus
        /// sign, does count. A count outside 1 to 10, or any other tipo, leaves 0, which draws the
        /// amount at the left margin, so callers pass the value without its '$' prefix.
        /// </summary>
        private int PosicionValor(string valor, string tipo, string sizepage)
        {
            int NumValor = (valor.Replace(".", "").Length);
            int posvalor = 0;
            if (tipo == "detalleventa")
            {
                if (sizepage.Equals(@"80mm"))
                {
                    switch (NumValor)
                    {
                        case 1: posvalor = 268; break;
                        case 2: posvalor = 262; break;
                        case 3: posvalor = 256; break;
                        case 4: posvalor = 248; break;
                        case 5: posvalor = 242; break;
                        case 6: posvalor = 238; break;
                        case 7: posvalor = 229; break;
                        case 8: posvalor = 223; break;
                        case 9: posvalor = 218; break;
                        case 10: posvalor = 210; break;
                    }
                }
                else
                {
                    switch (NumValor)
                    {
                        case 1: posvalor = 172; break;
                        case 2: posvalor = 188; break;
                        case 3: posvalor = 164; break;
                        case 4: posvalor = 158; break;
                        case 5: posvalor = 154; break;
                        case 6: posvalor = 150; break;
                        case 7: posvalor = 144; break;
                        case 8: posvalor = 140; break;
                        case 9: posvalor = 136; break;
                        case 10: posvalor = 133; break;
                    }
                }
            }

            if (tipo == "MontoTotal")
            {
                if (sizepage.Equals(@"80mm"))
                {
                    switch (NumValor)
                    {
                        case 1: posvalor = 263; break;
                        case 2: posvalor = 258; break;
                        case 3: posvalor = 252; break;
                        case 4: posvalor = 241; break;
                        case 5: posvalor = 234; break;
                        case 6: posvalor = 228; break;
                        case 7: posvalor = 218; break;
                        case 8: posvalor = 211; break;
                        case 9: posvalor = 204; break;
                        case 10: posvalor = 194; break;
                    }
                }
                else
                {
                    switch (NumValor)
                    {
                        case 1: posvalor = 168; break;
                        case 2: posvalor = 164; break;
                        case 3: posvalor = 159; break;
                        case 4: posvalor = 152; break;
                        case 5: posvalor = 147; break;
                        case 6: posvalor = 142; break;
                        case 7: posvalor = 135; break;
                        case 8: posvalor = 130; break;
                        case 9: posvalor = 125; break;
                        case 10: posvalor = 118; break;
                    }
                }

            }

            return posvalor;
        }

        private int LargoDescripcion(int valor)
        {            
            int LineaDesc = 0;
            // The remainder decides whether a partial last row is needed; rows are counted as 21
            // characters wide here, while the caller cuts pieces of 22.
            double totalDesc = valor % 21;
            if(totalDesc == 0)
            {
                // An exact multiple fills whole rows, so 42 gives 2.
                LineaDesc = valor / 21;
            } else
            {                
                // Any remainder adds one row: 43 gives 2 + 1 = 3, and 10 gives 1. A length of 0
                // gives 0 rows, which the caller treats as having no description.
                LineaDesc = (valor / 21) + 1;
            }

            int primerSalto = Convert.ToInt32(Math.Round(totalDesc));

            // Only the row count is returned; the rounded remainder computed just above does not
            // affect the result.
            return LineaDesc;
        }

        /// <summary>
        /// Maps a transfer indicator code from '1' to '9' to its Spanish label. Any other text,
        /// including null, matches no case and returns an empty string.
        /// </summary>
        private static string IndTraslado_To_String(string indTraslado)
        {

            string resultado = "";

            switch (indTraslado)
            {
                case "9":
                    resultado = "Venta para exportación";
                    break;
                case "8":
                    resultado = "Traslado para exportación.";
                    break;
                case "7":
                    resultado = "Guía de devolución";
                    break;
                case "6":
                    resultado = "Otros traslados no venta";
                    break;
                case "5":
                    resultado = "Traslados internos";
                    break;
                case "4":
                    resultado = "Entrega gratuita";
                    break;
                case "3":
                    resultado = "Consignaciones";
                    break;
                case "2":
                    resultado = "Ventas por efectuar";
                    break;
                case "1":
                    resultado = "Operación constituye venta";
                    break;
            }

            return resultado;
        }
        /// <summary>
        /// Formats a tax ID such as '12345678-9' as '12.345.678-9'. The dash is removed, the last
        /// character is kept as the check digit, and the rest is parsed as an int and dot-grouped
        /// by es-CL. Null and 'Sin información' return an empty string. Convert.ToInt32 throws when
        /// the body is not digits or is out of int range, and an empty input makes Substring throw.
        /// </summary>
        public static string FormatearRut(string idEmpresa)
        {
            if (idEmpresa != null && idEmpresa != "Sin información")
            {
                string rut = idEmpresa.Replace("-", "");
                int largo = rut.Length - 1;

                string digito = rut.Substring(rut.Length - 1, 1);

                string rutImpresion = rut.Substring(0, rut.Length - 1);

                string iD_ImpresionPDF = Convert.ToInt32(rutImpresion).ToString("N0", System.Globalization.CultureInfo.CreateSpecificCulture("es-CL")) + "-" + digito;

                return iD_ImpresionPDF;
            }
            else return "";
        }
        /// <summary>
        /// Writes one log row to a storage table through StorageAccountWrapper, using two
        /// connection strings that differ only in the account key.
        /// </summary>
        private static void LogWCFCierreVentas(string partitionKey, string rowKey, string idEmpresa, DateTime fechaCierre, string posID, int nroCierre, string blobName, string tipoTx, bool procesado)
        {
            try
            {
                string conecta = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
                string conecta2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);

                StorageAccountWrapper.StorageAccountWrapper _tablaStorage = new StorageAccountWrapper.StorageAccountWrapper(
                    conecta,
                    conecta2,
                    null,
                    null,
                    StaticConfig.Tables.WCFCierreVentas.ToString());

                //Creacion de modelo de datos
                Table_WCFCierreVentasModel _LogsWCFCierreVentasModel = new Table_WCFCierreVentasModel();

                // The partition key is the fixed value set here, whatever partitionKey argument is
                // passed, so every row of this log shares one partition; Procesado is likewise
                // always stored as false.
                _LogsWCFCierreVentasModel.PartitionKey = "talsato-cl";
                _LogsWCFCierreVentasModel.RowKey = rowKey;
                _LogsWCFCierreVentasModel.IDEmpresa = idEmpresa;
                // The close date is stored as yyyy-MM-dd text rather than as a date value, so the
                // text sorts in date order.
                _LogsWCFCierreVentasModel.FechaCierre = fechaCierre.ToString("yyyy-MM-dd");
                _LogsWCFCierreVentasModel.PosID = posID;
                _LogsWCFCierreVentasModel.BlobName = blobName;
                _LogsWCFCierreVentasModel.NroCierre = nroCierre;
                _LogsWCFCierreVentasModel.TipoTx = tipoTx;
                _LogsWCFCierreVentasModel.Procesado = false;

                _tablaStorage.UploadTable(_LogsWCFCierreVentasModel, StaticConfig.Tables.WCFCierreVentas.ToString(), 1);
            }
            catch (Exception ex)
            {
                // Failures are caught and their message is kept only in a local variable, so the
                // caller continues without learning whether the row was stored.
                string resultado = ex.Message;
            }
        }

        /// <summary>
        /// Reads a UTF-8 text file line by line and returns the lines joined without separators, so
        /// 'a' and 'b' on two lines become 'ab'. When the read loop ends, str is null, and C#
        /// string concatenation treats that null as empty. On any exception, such as a missing
        /// file, the exception message is returned in place of the content, so the caller receives
        /// a string in both cases.
        /// </summary>
        public static string ReadBoletaCarta(String path)
        {

            String str = "";
            try
            {
                StreamReader sr = new StreamReader(File.OpenRead(path), System.Text.Encoding.UTF8);
                ArrayList arr = new ArrayList();
                while (str != null)
                {
                    str = sr.ReadLine();
                    if (str != null) arr.Add(str);
                }
                sr.Close();

                foreach (string s in arr)
                { str += s.ToString(); }

            }
            catch (Exception ex)
            {
                str = ex.Message;
            }
            return str;
        }

        /// <summary>
        /// Clears the browser's print header and footer and sets all four page margins to zero in
        /// the current user's page-setup key, which is created when missing (as under Mono).
        /// </summary>
        public void IESetupFooter()
        {
            string _Regkey = "Software\\Microsoft\\Internet Explorer\\PageSetup";
            bool _IsWritable = true;
            string _KeyName = "footer";
            Object _Value = "";
            string _KeyHeader = "header";
            Object _HValue = "";

            // CreateSubKey opens the key for writing when it already exists and creates it
            // otherwise, so the writes below succeed on a fresh profile.
            RegistryKey _PageSetpuKey = Registry.CurrentUser.CreateSubKey(_Regkey);
            Console.Write(_Regkey);
            _PageSetpuKey.SetValue(_KeyName, _Value);
            _PageSetpuKey.SetValue(_KeyHeader, _HValue);

            // Margins are stored as the string "0" rather than as numbers, in the same string form
            // as the header and footer values.
            _PageSetpuKey.SetValue("margin_left", "0");
            _PageSetpuKey.SetValue("margin_right", "0");
            _PageSetpuKey.SetValue("margin_bottom", "0");
            _PageSetpuKey.SetValue("margin_top", "0");
            _PageSetpuKey.SetValue("margin_right", "0");
            _PageSetpuKey.Close();
        }
    }
}
