/*
 * Maps an action name to a recipients string and an active flag in an Azure Table row. The
 * constructor leaves both keys unset for the caller.
 */
using Microsoft.WindowsAzure.Storage.Table;

namespace TalsaTo.Model
{
    public class Table_InfoCorreo : TableEntity
    {
        #region Constructor

        public Table_InfoCorreo()
        {
        }

        #endregion Constructor

        public Table_InfoCorreo(string accion, string Destinatarios, bool activo)
        {
            Accion = accion;
            this.Destinatarios = Destinatarios;
            Activo = activo;
        }

        public string Accion { get; set; }
        public string Destinatarios { get; set; }
        public bool Activo { get; set; }
    }
}
