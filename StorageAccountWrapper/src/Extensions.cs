using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
namespace StorageAccountWrapper
{
    /// <summary>
    /// The blobs hold text and byte arrays, which BinaryFormatter reads without asking for a type;
    /// any other type that a blob names is refused instead of built.
    /// </summary>
    public sealed class BinderTextoYBytes : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            throw new SerializationException("Tipo no permitido en un blob: " + typeName);
        }
    }

    public static class Extensions
    {
        /// <summary>
        /// Failures are traced and then reach the caller through the returned task.
        /// </summary>
        public static async Task AddMetaData(this CloudBlockBlob blob, string key, string value)
        {
            try
            {
                // Add throws when the key is already present, so nothing is saved;
                // UpdateMetaData overwrites instead.
                blob.Metadata.Add(key, value);
                // Sends the whole local Metadata collection, not just this key.
                await blob.SetMetadataAsync();
            }
            catch (Exception ex)
            {
                WriteToEventLog(ex, key, value);
                throw;
            }
        }
        public static async Task UpdateMetaData(this CloudBlockBlob blob, string key, string value)
        {
            try
            {
                blob.Metadata[key] = value;
                await blob.SetMetadataAsync();
            }
            catch (Exception ex)
            {
                WriteToEventLog(ex, key, value);
                throw;
            }
        }
        public static void WriteToEventLog(this Exception ex,params string[] moreVals)
        {
            try
            {
                // Only the exception is traced; moreVals is not written.
                System.Diagnostics.Trace.TraceInformation(ex.ToString());
            }
            catch (Exception ex2)
            {
                System.Diagnostics.Trace.TraceInformation(ex2.ToString());
            }
        }
    }
}
