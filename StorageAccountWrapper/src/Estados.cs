/*
 * Defines a three-member enum with implicit values 0, 1 and 2.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using TalsaTo.SII.Model;

namespace StorageAccountWrapper
{    
    public enum Estados
    {        
        /// <summary>
        /// Being zero, this is the default value of an unassigned Estados.
        /// </summary>
        Nuevo,
        Procesando,
        Transferido
    }    
}
