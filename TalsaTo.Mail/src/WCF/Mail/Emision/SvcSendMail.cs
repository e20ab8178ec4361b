/*
 * Routes each mail request to a new ExchangeController. Every public method or private helper
 * builds one, calls Start on it, then calls a single send or XML method. The uploadXML overloads
 * choose the constructor by the context present: none, an EnvioDTE, an EnvioDTE with a row key, or
 * a status response with blob path and key. Nothing is shared between calls, and ObjetoOrigen is
 * only stored and returned here.
 */
using System;
using TalsaTo.WR.Mail.Emision;
using TalsaTo.WCF.Mail.Emision;
using TalsaTo.SII.Model;

namespace TalsaTo.WCF.Mail.Emision 
{
    public class SvcSendMail : ISendMail 
    {
        private Object mvarObjetoOrigen = null;
        public Object ObjetoOrigen
        {
            get { return mvarObjetoOrigen; }
            set { mvarObjetoOrigen = value; }
        }

        public SvcSendMail()
        {
        }

        /// <summary>
        /// Passes an empty recipient and no context, the same path used when a context object is
        /// null.
        /// </summary>
        public void uploadXML(string[] xml)
        {
            procesaXML(xml, "");
        }

        private void procesaXML(string[] aContenidoXML, string emailReceptor)
        {
            ExchangeController WorkerMail = new ExchangeController();
            WorkerMail.Start();
            WorkerMail.procesaXML(aContenidoXML, emailReceptor);
        }

        public void uploadXML(string[] xml, SII.Model.EnvioDTE envioDTE, string RowKey, string emailReceptor)
        {
            // A null EnvioDTE falls back to the contextless worker, so RowKey is also discarded.
            if (envioDTE == null)
            {
                procesaXML(xml, emailReceptor);
            }else{
                // Only exactly "" counts as no key. A null RowKey takes the keyed branch.
                if (RowKey == "")
                {
                    procesaXML(xml, envioDTE, emailReceptor);
                }else{
                    procesaXML(xml, envioDTE, RowKey, emailReceptor);
                }
            }
        }

        public void uploadXML(string[] xml, SII.Model.EstadoUp.RESPUESTA respuestaEstadoDTE, string PathBlob, string RowKey, string emailReceptor)
        {
            // A null response also drops PathBlob and RowKey.
            if (respuestaEstadoDTE == null)
            {
                procesaXML(xml, emailReceptor);
            }else{
                procesaXML(xml, respuestaEstadoDTE, PathBlob, RowKey, emailReceptor);
            }
        }

        /// <summary>
        /// The row key goes to the worker's constructor, while the body and recipient go to the
        /// send call.
        /// </summary>
        public void procesaBoleta(string BodyText, string RowKey, string emailReceptor)
        {
            ExchangeController WorkerMail = new ExchangeController(RowKey);
            WorkerMail.Start();
            WorkerMail.SendMailInfoBoleta(BodyText, emailReceptor);
        }

        public void procesaInfo(string BodyText, string RowKey)
        {
            ExchangeController WorkerMail = new ExchangeController(RowKey);
            WorkerMail.Start();
            WorkerMail.SendMailInfoDTE(BodyText);
        }

        /// <summary>
        /// No row key is available on this path, so the worker uses its parameterless constructor.
        /// </summary>
        public void procesaInfo(string BodyHTML)
        {
            ExchangeController WorkerMail = new ExchangeController();
            WorkerMail.Start();
            WorkerMail.SendMailInfoHTMLBody(BodyHTML);
        }

        /// <summary>
        /// Like the two-argument procesaInfo, but it also passes the XML content string to
        /// SendMailInfoDTE.
        /// </summary>
        public void procesaInfo(string BodyText, string ContenidoXML, string RowKey)
        {
            ExchangeController WorkerMail = new ExchangeController(RowKey);
            WorkerMail.Start();
            WorkerMail.SendMailInfoDTE(BodyText, ContenidoXML);
        }

        private void procesaXML(string[] aContenidoXML, SII.Model.EnvioDTE envioDTE, string emailReceptor)
        {
            ExchangeController WorkerMail = new ExchangeController(envioDTE);
            WorkerMail.Start();
            WorkerMail.procesaXML(aContenidoXML, emailReceptor);
        }

        private void procesaXML(string[] aContenidoXML, SII.Model.EnvioDTE envioDTE, string RowKey, string emailReceptor)
        {
            ExchangeController WorkerMail = new ExchangeController(envioDTE, RowKey);
            WorkerMail.Start();
            WorkerMail.procesaXML(aContenidoXML, emailReceptor);
        }

        private void procesaXML(string[] aContenidoXML, SII.Model.EstadoUp.RESPUESTA respuestaEstadoDTE, string PathBlob, string RowKey, string emailReceptor)
        {
            ExchangeController WorkerMail = new ExchangeController(respuestaEstadoDTE, PathBlob, RowKey);
            WorkerMail.Start();
            WorkerMail.procesaXML(aContenidoXML, emailReceptor);
        }
    }
}
