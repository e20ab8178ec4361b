/*
 * Pairs a certificate blob name with its password in a row whose keys the caller sets.
 */
using Microsoft.WindowsAzure.Storage.Table;

namespace TalsaTo.Model
{
    public class Table_WCFCertModel : TableEntity
    {
        #region Constructor

        public Table_WCFCertModel()
        {
        }

        #endregion Constructor

        public string BlobName { get; set; }
        public string Password { get; set; }
    }
}
