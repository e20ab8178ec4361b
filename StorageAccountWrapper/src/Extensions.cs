using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using System;
namespace StorageAccountWrapper
{
    public static class Extensions
    {
        /// <summary>
        /// Being async void, callers cannot await completion or see failures; exceptions after the
        /// await are caught here and traced.
        /// </summary>
        public static async void AddMetaData(this CloudBlockBlob blob, string key, string value)
        {
            try
            {
                // Add throws when the key is already present, so an existing tag goes to the trace
                // and nothing is saved; UpdateMetaData overwrites instead.
                blob.Metadata.Add(key, value);
                // Sends the whole local Metadata collection, not just this key.
                await blob.SetMetadataAsync();
            }
            catch (Exception ex)
            {
                WriteToEventLog(ex, key, value);
            }
        }
        public static async void UpdateMetaData(this CloudBlockBlob blob, string key, string value)
        {
            try
            {
                blob.Metadata[key] = value;
                await blob.SetMetadataAsync();
            }
            catch (Exception ex)
            {
                WriteToEventLog(ex, key, value);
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
