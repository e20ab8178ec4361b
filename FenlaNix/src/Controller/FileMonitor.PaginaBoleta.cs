/*
 * Draws an electronic receipt as one ticket on a print page. Issuer data, totals, line items and
 * the TED stamp come from the shared boleta field, and payments come from _fenleniaDoc when that
 * field is set. The handler runs as a PrintPage callback, so boleta must be filled before printing
 * starts. The FormatoImpresion setting ("80mm" or "58mm") picks every font and horizontal
 * position, and a running yAxis cursor moves down the page as each block is drawn. Amounts are
 * formatted N0 in es-CL, while PosicionNombreEmpresa and PosicionValor supply x positions for name
 * lines and amount columns; any exception is logged and swallowed.
 */
using System;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using lanmeVex.Models.NoSII;

namespace FenlaNix.Controller
{
    public partial class FileMonitor
    {
        /// <summary>
        /// Renders the whole receipt in one call and never sets HasMorePages, so everything must
        /// fit on a single page.
        /// </summary>
        private void pd_PrintPageBTE(object sender, PrintPageEventArgs e)
        {
            // The start and end log lines bracket a successful run; when an exception occurs, only
            // the error line from the catch block is written.
            WriteLog("Inicio de Impresion", true);
            try
            {
                //logo
                string ImagenPath = Path.Combine(_Path, "Config", "IMP", "Boletas") + Path.DirectorySeparatorChar;

                string RznSoc = boleta.Documento.Encabezado.Emisor.RznSocEmisor.ToUpper();
                // The issuer RUT is upper-cased before formatRUT formats it and the "R.U.T.: "
                // label is prepended.
                string RutSoc = "R.U.T.: " + formatRUT(boleta.Documento.Encabezado.Emisor.RUTEmisor.ToUpper());
                string GiroSoc = boleta.Documento.Encabezado.Emisor.GiroEmisor;
                string Direccion1 = boleta.Documento.Encabezado.Emisor.DirOrigen;
                // Commune and city are joined by a bare comma with no space.
                string Direccion2 = boleta.Documento.Encabezado.Emisor.CmnaOrigen + "," + boleta.Documento.Encabezado.Emisor.CiudadOrigen;
                // ToShortDateString uses the current thread culture, so the date layout depends on
                // the machine running the print.
                string FechaEmision = boleta.Documento.Encabezado.IdDoc.FchEmis.ToShortDateString().ToString();
                string HoraEmision = boleta.Documento.TmstFirma.ToLongTimeString();
                string FolioBoleta = boleta.Documento.Encabezado.IdDoc.Folio.ToString();
                // Each total is rounded to an int and formatted N0 with the es-CL culture, which
                // uses a dot as the thousands separator, so 11900 prints as "11.900".
                string MontoTotal = Convert.ToInt32(boleta.Documento.Encabezado.Totales.MntTotal).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL")); ;
                string MontoExento = Convert.ToInt32(boleta.Documento.Encabezado.Totales.MntExe).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL")); ;
                string MontoNeto = Convert.ToInt32(boleta.Documento.Encabezado.Totales.MntNeto).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL")); ;
                //Timbre
                string FchResolucion = Properties.Settings.Default.FchResolucion;
                string NroResolucion = Properties.Settings.Default.NroResolucion;
                // This resolution line is built from the FchResolucion and NroResolucion settings
                // and is printed below the stamp image.
                string ResolucionSii = "RES. EXE. No " + NroResolucion + " DEL " + FchResolucion;
                //Totales
                int IVA = Convert.ToInt32(Convert.ToInt32(boleta.Documento.Encabezado.Totales.MntTotal));
                // For a total of 11900, the expression 11900 / 1.19 gives 10000, so IVA becomes
                // 1900. Convert.ToInt32 rounds any fraction to the nearest integer, with ties
                // going to even.
                IVA = Convert.ToInt32(IVA - (IVA / 1.19));
                string IvaTotal = IVA.ToString("N0", CultureInfo.CreateSpecificCulture("es-CL"));

                string MontoPropina = "";
                // The tip total is kept as formatted es-CL text and reparsed on each addition. Its
                // string comparison with "0" later decides whether the tip and grand-total rows
                // are printed.
                string PropinaTotal = "0";
                string FormatoImpresion = Properties.Settings.Default.FormatoImpresion;

                // These are x coordinates in page units. posDatosCliente and posDetalleVenta are
                // also used as the stamp image's width and height, and posNomEmpresa serves as the
                // value column, so editing one moves more than its name suggests.
                int posNomEmpresa = 0;
                int posDirEmpresa = 0;
                int posTextoDireccion = 0;
                int posFechaT = 0;
                int posFechaV = 0;
                int posFecha = 0;
                int posRut = 0;
                int posDatosCliente = 0;
                int posLogo = 0;
                int posDetalleVenta = 0;
                int posTotalCantidad = 0;
                int posTimbre = 0;
                int posCopyright = 0;
                int posMensaje = 0;
                int posTextoNotaVenta = 0;
                int posSubTotal = 0;

                Graphics g = e.Graphics;
                // yAxis is the vertical cursor: each block draws at its current value and then
                // advances it by that block's height.
                int yAxis = 0;

                int k = 0; //Posicion para los totales
                int y = 0; //Margen izquierdo
                string fuente = "Lucida";

                Font fuenteNombreEmpresa = null;
                Font fuenteDatosEmpresa = null;
                Font fuenteTextoDireccion = null;
                Font fuenteTextoDetalle = null;
                Font fuenteTimbre = null;

                Font fuenteTotales = null;
                Font fuenteImgTimbre = null;
                Font fuenteSummary = null;

                // Only the exact strings "80mm" and "58mm" are recognised. Any other value leaves
                // every font null and every position 0, so the first text draw fails and control
                // jumps to the catch block.
                if (FormatoImpresion.Equals("80mm"))
                {
                    fuenteNombreEmpresa = new Font(fuente, 9, FontStyle.Bold);
                    fuenteDatosEmpresa = new Font(fuente, 7, FontStyle.Regular);
                    fuenteTextoDireccion = new Font(fuente, 7, FontStyle.Bold);
                    fuenteTextoDetalle = new Font("Calibri", 8, FontStyle.Regular);
                    fuenteTimbre = new Font(fuente, 10, FontStyle.Bold);
                    fuenteImgTimbre = new Font("Berlin Sans FB", 8, FontStyle.Bold);
                    fuenteTotales = new Font(fuente, 8, FontStyle.Bold);
                    fuenteSummary = new Font(fuente, 8, FontStyle.Bold);
                    posLogo = 40;
                    posNomEmpresa = 95;
                    posDirEmpresa = 170;
                    posTextoDireccion = 220;
                    posFechaT = 200;
                    posFechaV = 140;
                    posFecha = 220;
                    posDatosCliente = 280;
                    posDetalleVenta = 140;
                    posTotalCantidad = 275;
                    posTimbre = 90;
                    posCopyright = 80;
                    posMensaje = 25;
                    y = 10;
                    posRut = 240;
                    posTextoNotaVenta = 80;
                    posSubTotal = 80;

                }

                // The 58mm layout uses fonts about two points smaller and narrower positions than
                // the 80mm layout, with a left margin y of 0 instead of 10.
                if (FormatoImpresion.Equals("58mm"))
                {
                    fuenteNombreEmpresa = new Font(fuente, 7, FontStyle.Bold);
                    fuenteDatosEmpresa = new Font(fuente, 5, FontStyle.Regular);
                    fuenteTextoDireccion = new Font(fuente, 5, FontStyle.Bold);
                    fuenteTextoDetalle = new Font("Calibri", 6, FontStyle.Regular);
                    fuenteTimbre = new Font(fuente, 7, FontStyle.Bold);
                    fuenteImgTimbre = new Font("Berlin Sans FB", 6, FontStyle.Bold);
                    fuenteTotales = new Font(fuente, 6, FontStyle.Bold);
                    fuenteSummary = new Font(fuente, 6, FontStyle.Bold);
                    posLogo = 5;
                    posNomEmpresa = 70;
                    posDirEmpresa = 125;
                    posTextoDireccion = 155;
                    posFechaT = 130;
                    posFechaV = 100;
                    posFecha = 160;
                    posDatosCliente = 190;
                    posDetalleVenta = 100;
                    posTotalCantidad = 191;
                    posTimbre = 55;
                    posCopyright = 50;
                    posMensaje = 10;
                    y = 0;
                    posRut = 145;
                    posTextoNotaVenta = 40;
                    posSubTotal = 45;

                }

                SolidBrush drawBrush = new SolidBrush(Color.Black);

                // Dibuja el logo.
                using (Image logo = Image.FromFile(ImagenPath + "logo-boleta.png"))
                    g.DrawImage(logo, posLogo, yAxis, 190, 80);
                yAxis += 80;

                int numCharacters = RznSoc.Length;
                // The company name is broken at spaces by Split with a limit of 32. Each piece is
                // placed at an x that PosicionNombreEmpresa computes from that piece's length and
                // the format, and pieces are drawn 14 units apart.
                string[] splitStr = Split(RznSoc, 32, ' ').ToArray();

                foreach (string s in splitStr)
                {
                    int starPosicionNombreEmpresa = 0;
                    starPosicionNombreEmpresa = PosicionNombreEmpresa(s.Length, FormatoImpresion);

                    g.DrawString(s, fuenteNombreEmpresa, drawBrush, starPosicionNombreEmpresa, yAxis);
                    yAxis += 14;
                }

                g.DrawString(RutSoc, fuenteNombreEmpresa, drawBrush, posTextoNotaVenta, yAxis);
                yAxis += 20;
                numCharacters = 0;
                numCharacters = GiroSoc.Length;

                // The business activity text is split the same way with a limit of 40 and drawn at
                // a fixed x of 30, whatever the format.
                splitStr = Split(GiroSoc, 40, ' ').ToArray();
                foreach (string s in splitStr)
                {
                    g.DrawString(s, fuenteDatosEmpresa, drawBrush, 30, yAxis);
                    yAxis += 14;
                }

                yAxis += 6;
                // Labels go at the left margin y, and the values start at posNomEmpresa.
                g.DrawString("DIRECCION: ", fuenteDatosEmpresa, drawBrush, y, yAxis);
                g.DrawString(Direccion1, fuenteTextoDireccion, drawBrush, posNomEmpresa, yAxis);

                yAxis += 10;
                g.DrawString(Direccion2, fuenteTextoDireccion, drawBrush, posNomEmpresa, yAxis);

                yAxis += 20;
                g.DrawString("FECHA EMISION: ", fuenteDatosEmpresa, drawBrush, y, yAxis);
                g.DrawString(FechaEmision, fuenteTextoDireccion, drawBrush, posNomEmpresa, yAxis);
                g.DrawString("HORA: ", fuenteDatosEmpresa, drawBrush, posDirEmpresa, yAxis);
                g.DrawString(HoraEmision, fuenteTextoDireccion, drawBrush, posTextoDireccion, yAxis);

                yAxis += 20;
                g.DrawString("____________________________________________________", fuenteImgTimbre, drawBrush, 1, yAxis);
                yAxis += 15;
                // The folio number is drawn on the same line as its label, at posFechaT.
                g.DrawString("BOLETA ELECTRONICA: ", fuenteTimbre, drawBrush, y, yAxis);
                g.DrawString(FolioBoleta, fuenteTimbre, drawBrush, posFechaT, yAxis);
                yAxis += 10;
                g.DrawString("____________________________________________________", fuenteImgTimbre, drawBrush, 1, yAxis);
                // When the receiver RUT, with dashes and dots removed, equals 666666666, the whole
                // receiver block is skipped. Both branches end with a 35-unit gap before the item
                // table header.
                if (!(boleta.Documento.Encabezado.Receptor.RUTRecep.Replace("-", "").Replace(".", "") == "666666666"))
                {
                    yAxis += 20;
                    g.DrawString("RECEPTOR:", fuenteDatosEmpresa, drawBrush, 10, yAxis);
                    yAxis += 15;
                    g.DrawString("RUT:", fuenteDatosEmpresa, drawBrush, 10, yAxis);
                    // The receiver RUT goes through FormatearRut, while the issuer RUT above uses
                    // formatRUT.
                    g.DrawString(FormatearRut(boleta.Documento.Encabezado.Receptor.RUTRecep), fuenteTotales, drawBrush, 75, yAxis);
                    yAxis += 15;
                    g.DrawString("RZN SOCIAL:", fuenteDatosEmpresa, drawBrush, 10, yAxis);
                    g.DrawString(boleta.Documento.Encabezado.Receptor.RznSocRecep, fuenteTotales, drawBrush, 75, yAxis);
                    // Contact is compared only with the empty string, so any other value,
                    // including whitespace, gets its own row.
                    if (boleta.Documento.Encabezado.Receptor.Contacto != "")
                    {
                        yAxis += 15;
                        g.DrawString("CONTACTO:", fuenteDatosEmpresa, drawBrush, 10, yAxis);
                        g.DrawString(boleta.Documento.Encabezado.Receptor.Contacto, fuenteTotales, drawBrush, 75, yAxis);
                    }
                    // Address, city and commune are printed together, and only when DirRecep is
                    // non-empty. The commune is followed by a trailing comma.
                    if (boleta.Documento.Encabezado.Receptor.DirRecep != "")
                    {
                        yAxis += 15;
                        g.DrawString("DIRECCIÓN:", fuenteDatosEmpresa, drawBrush, 10, yAxis);
                        g.DrawString(boleta.Documento.Encabezado.Receptor.DirRecep, fuenteTotales, drawBrush, 75, yAxis);
                        yAxis += 15;
                        g.DrawString("CIUDAD:", fuenteDatosEmpresa, drawBrush, 10, yAxis);
                        g.DrawString(boleta.Documento.Encabezado.Receptor.CiudadRecep, fuenteTotales, drawBrush, 75, yAxis);
                        yAxis += 15;
                        g.DrawString("COMUNA:", fuenteDatosEmpresa, drawBrush, 10, yAxis);
                        g.DrawString(boleta.Documento.Encabezado.Receptor.CmnaRecep + ",", fuenteTotales, drawBrush, 75, yAxis);
                    }
                    yAxis += 35;
                }
                else
                {
                    yAxis += 35;
                }
                // The column header places the description at the margin, quantity at posFechaV
                // and value at posFecha. The item rows below reuse these x positions.
                g.DrawString("DESCRIPCIÓN", fuenteDatosEmpresa, drawBrush, y, yAxis);
                g.DrawString("CANT", fuenteDatosEmpresa, drawBrush, posFechaV, yAxis);
                g.DrawString("VALOR", fuenteDatosEmpresa, drawBrush, posFecha, yAxis);
                yAxis += 3;
                g.DrawString("____________________________________________________", fuenteImgTimbre, drawBrush, 1, yAxis);
                yAxis += 15;

                // Each item takes 25 units of height: its upper-cased name on one line, then unit
                // price, quantity with unit, and line amount on the next.
                for (int i = 0; i < boleta.Documento.Detalle.Length; i++)
                {
                    g.DrawString(boleta.Documento.Detalle[i].NmbItem.ToUpper(), fuenteTextoDireccion, drawBrush, y, yAxis);
                    yAxis += 10;
                    g.DrawString("$ " + boleta.Documento.Detalle[i].PrcItem.ToString("N0", CultureInfo.CreateSpecificCulture("es-CL")), fuenteTextoDireccion, drawBrush, y, yAxis);
                    g.DrawString(boleta.Documento.Detalle[i].QtyItem.ToString() + "(" + boleta.Documento.Detalle[i].UnmdItem + ")", fuenteTextoDireccion, drawBrush, posFechaV, yAxis);
                    // The line amount is rounded to an int before formatting, while the unit price
                    // above is formatted directly with N0.
                    string subTotal = Convert.ToInt32(boleta.Documento.Detalle[i].MontoItem).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL"));

                    // The "detalleventa" key asks PosicionValor for the x of the line-amount
                    // column, based on the formatted text.
                    int posSubTotalDetalle = PosicionValor(subTotal, "detalleventa", FormatoImpresion);
                    g.DrawString("$ " + subTotal, fuenteTextoDireccion, drawBrush, posSubTotalDetalle, yAxis);
                    yAxis += 15;
                }

                g.DrawString("____________________________________________________", fuenteImgTimbre, drawBrush, 1, yAxis);
                yAxis += 20;

                // Payments exist only when _fenleniaDoc is set. Without it, the tip stays "0", the
                // payments total is 0 and the change prints as 0.
                if (_fenleniaDoc != null)
                    foreach (PagoModel pago in _fenleniaDoc.lanmeVex.Pagos)
                    {
                        // Each payment's tip is added to the parsed running text. For tips of 500
                        // and 1000, "0" becomes "500" and then "1.500"; es-CL reads the dot as a
                        // thousands separator, so the text reparses as 1500.
                        PropinaTotal = (Convert.ToDecimal(PropinaTotal, CultureInfo.CreateSpecificCulture("es-CL")) + pago.Propina).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL"));
                    }
                // The exempt row prints only when the formatted amount is longer than one
                // character, so "0" is skipped, as is any one-digit amount.
                if (MontoExento.Length > 1)
                {
                    g.DrawString("Total Exento:", fuenteTotales, drawBrush, y, yAxis);
                    k = PosicionValor(MontoExento, "MontoTotal", FormatoImpresion);
                    g.DrawString("$ " + MontoExento, fuenteTotales, drawBrush, k, yAxis);
                    yAxis += 15;
                }

                g.DrawString("TOTAL COMPRA:", fuenteTotales, drawBrush, y, yAxis);
                // Amounts in the totals block are placed at x values that PosicionValor gives for
                // the "MontoTotal" key and the formatted text.
                k = PosicionValor(MontoTotal, "MontoTotal", FormatoImpresion);
                g.DrawString("$ " + MontoTotal, fuenteTotales, drawBrush, k, yAxis);
                yAxis += 15;
                g.DrawString("El IVA de esta boleta es: ", fuenteTotales, drawBrush, y, yAxis);
                // The IVA amount's x is computed from the total's text rather than the IVA's, so
                // it starts in the same column as the total.
                k = PosicionValor(MontoTotal, "MontoTotal", FormatoImpresion);
                g.DrawString("$ " + IvaTotal, fuenteTotales, drawBrush, k, yAxis);

                // The tip row and a grand total appear only when the tips sum to something other
                // than zero.
                if (PropinaTotal != "0")
                {
                    yAxis += 15;
                    g.DrawString("Propina:", fuenteTotales, drawBrush, y, yAxis);
                    int posicionPropina = PosicionValor(PropinaTotal, "MontoTotal", FormatoImpresion);
                    g.DrawString("$ " + PropinaTotal, fuenteTotales, drawBrush, posicionPropina, yAxis);
                    // The grand total strips separators from both texts and adds them. For
                    // example, "11.900" plus "1.000" gives 12900, printed as "12.900".
                    string total = (Convert.ToInt64(MontoTotal.Replace(".", "").Replace(",", "")) + Convert.ToInt64(PropinaTotal.Replace(".", "").Replace(",", ""))).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL"));
                    yAxis += 15;
                    g.DrawString("Total:", fuenteTotales, drawBrush, y, yAxis);
                    posicionPropina = PosicionValor(total, "MontoTotal", FormatoImpresion);
                    g.DrawString("$ " + total, fuenteTotales, drawBrush, posicionPropina, yAxis);
                }

                yAxis += 15;
                g.DrawString("-------------------------------------------------------", fuenteImgTimbre, drawBrush, 1, yAxis);

                //imprime los pagos que se hacen en la boleta
                double MontoPago = 0;

                // This second pass over the payments draws each payment method with its rounded
                // amount. MontoPago accumulates the unrounded amounts as a double.
                if (_fenleniaDoc != null)
                    foreach (PagoModel pago in _fenleniaDoc.lanmeVex.Pagos)
                    {
                        yAxis += 15;
                        g.DrawString(pago.MedioPago, fuenteTotales, drawBrush, y, yAxis);


                        string MontoValorPago = Convert.ToInt32(pago.Monto).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL"));

                        k = PosicionValor(MontoValorPago, "MontoTotal", FormatoImpresion);

                        g.DrawString("$ " + Convert.ToInt32(pago.Monto).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL")), fuenteTotales, drawBrush, k, yAxis);
                        MontoPago += Convert.ToDouble(pago.Monto);
                    }

                //Fin de pagos
                string PagoTotal = Convert.ToInt32(MontoPago).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL"));
                yAxis += 15;
                g.DrawString("Sus Pagos:", fuenteTotales, drawBrush, y, yAxis);
                int kptes = PosicionValor(PagoTotal, "MontoTotal", FormatoImpresion);
                g.DrawString("$ " + PagoTotal, fuenteTotales, drawBrush, kptes, yAxis);

                yAxis += 15;
                g.DrawString("Su Vuelto:", fuenteTotales, drawBrush, y, yAxis);
                // Change is payments minus the document total minus tips. For example, 15000 -
                // 11900 - 1000 gives 2100, printed as "2.100".
                int vuelto = Convert.ToInt32(MontoPago) - Convert.ToInt32(boleta.Documento.Encabezado.Totales.MntTotal) - Convert.ToInt32(PropinaTotal.Replace(".", "").Replace(",", ""));
                string strVuelto = "";

                // A negative result, meaning an underpayment or no payment data, is shown as "0"
                // rather than as a negative amount.
                if ((vuelto) < 0)
                    strVuelto = "0";
                else
                    strVuelto = (vuelto).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL"));

                kptes = PosicionValor(strVuelto, "MontoTotal", FormatoImpresion);
                g.DrawString("$ " + strVuelto, fuenteTotales, drawBrush, kptes, yAxis);

                yAxis += 35;
                // GeneraTimbrePDF417BoletaV02 builds the stamp image from the document's TED. The
                // image is encoded as PNG into memory, read back, and stretched to posDatosCliente
                // by posDetalleVenta (280 by 140 on 80mm, 190 by 100 on 58mm) at x = 1.
                MemoryStream ms = new MemoryStream();
                GeneraTimbrePDF417BoletaV02(boleta.Documento.TED).Save(ms, ImageFormat.Png);
                g.DrawImage(Image.FromStream(ms), 1, yAxis, posDatosCliente, posDetalleVenta);
                // The cursor moves past the stamp's height plus a 2-unit gap, so the caption below
                // follows the image size.
                yAxis += posDetalleVenta + 2;

                // The footer lines are 10 units apart. The branch name comes from the Sucursal
                // setting, and each line has its own x from the format table.
                g.DrawString("TIMBRE ELECTRONICO SII.", fuenteTextoDetalle, drawBrush, posCopyright, yAxis);
                yAxis += 10;
                g.DrawString(ResolucionSii, fuenteTextoDetalle, drawBrush, posCopyright, yAxis);
                yAxis += 10;
                g.DrawString("S.I.I. - " + Properties.Settings.Default.Sucursal, fuenteTextoDetalle, drawBrush, posTimbre, yAxis);
                yAxis += 10;
                g.DrawString("Verifique documento https://boletas.verificador.example", fuenteSummary, drawBrush, posMensaje, yAxis);
                yAxis += 30;
                g.DrawString("____________________________________________________", fuenteImgTimbre, drawBrush, 1, yAxis);
                // The final rule and the 30-unit gaps around it leave blank paper after the
                // footer.
                yAxis += 30;

                WriteLog("Fin de Impresion", true);

            }
            catch (System.Exception e2)
            {
                // Only the message is logged. Anything drawn before the failure still stays on the
                // page.
                WriteLog("Error en el Proceso de Impresion Boleta: " + e2.Message, true);
            }
        }
    }
}
