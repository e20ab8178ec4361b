/*
 * Builds a storage account wrapper bound to one table, formatting a primary and a secondary
 * connection string from the static account name and its two keys.
 */
using static TalsaTo.StaticConfig;
using StorageAccountWrapper;

namespace FenlaNix
{
    class Utils
    {
        public static StorageAccountWrapper.StorageAccountWrapper ObtenerConexionAzure(Tables tabla)
        {
            try
            {
                var conStringPrimary = string.Format(_connStringFormat, _accountName, _accountKey1);
                var conStringSecondary = string.Format(_connStringFormat, _accountName, _accountKey2);

                // The table is passed by its enum member name, so renaming a Tables member changes
                // which table is opened.
                var accountWrapper = new StorageAccountWrapper.StorageAccountWrapper(conStringPrimary, conStringSecondary, null, null, tabla.ToString());

                return accountWrapper;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }
    }
}
