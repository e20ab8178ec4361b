namespace TalsaTo
{
    public static class StaticConfig
    {
        public static string MailUsername = "mailer@dte-service.example";
        public static string MailPassword = "MAIL_PASSWORD_PLACEHOLDER";

        public static string _connStringFormat = "DefaultEndpointsProtocol=https;AccountName={0};AccountKey={1}";

        /// <summary>
        /// Static initializers run in textual order, so these run before deployMode at its own
        /// declaration is assigned; DeployMode then still reads the enum default, which is
        /// Produccion, the same value it is later given.
        /// </summary>
        public static string _accountKey1 = StorageAccountConfig.AccountKey1;
        public static string _accountKey2 = StorageAccountConfig.AccountKey2;
        public static string _accountName = StorageAccountConfig.AccountName;

        /// <summary>
        /// Called at each program's start (and by the tests). Points the storage connection at the
        /// appSettings entry "StorageConnectionString" of the program's config, or at connString when
        /// given (e.g. "UseDevelopmentStorage=true" for Azurite on 127.0.0.1). _connStringFormat
        /// becomes that string, so every string.Format(_connStringFormat, name, key) gives it; the
        /// _account fields take its AccountName/AccountKey when it has them. With no setting the code's
        /// own values stay. It also makes Mono send a DELETE with Content-Length 0, else it
        /// intermittently fails with "Error writing headers" though the server answered.
        /// </summary>
        public static void UseStorageSetting(string connString = null)
        {
            // Removing the handler before adding it keeps a single subscription, so calling this
            // method again, as each program and test may, never sends DeleteWithLength twice per
            // request.
            Microsoft.WindowsAzure.Storage.OperationContext.GlobalSendingRequest -= DeleteWithLength;
            Microsoft.WindowsAzure.Storage.OperationContext.GlobalSendingRequest += DeleteWithLength;
            // Only null falls back to the config file; an empty string passed in skips the lookup
            // and returns on the next line, keeping the current values.
            connString = connString ?? System.Configuration.ConfigurationManager.AppSettings["StorageConnectionString"];
            if (string.IsNullOrEmpty(connString)) return;
            // Doubling the braces makes string.Format treat the whole setting as literal text, so
            // Format(_connStringFormat, name, key) returns it unchanged and ignores both
            // arguments.
            _connStringFormat = connString.Replace("{", "{{").Replace("}", "}}");
            // Parts are matched case-sensitively and without trimming, so " AccountName=x" after a
            // space is not picked up; "UseDevelopmentStorage=true" has no matching part and leaves
            // the account fields as they were.
            foreach (string part in connString.Split(';'))
            {
                // 12 and 11 are the lengths of the prefixes, so "AccountName=abc" gives "abc" and
                // "AccountKey=k" gives "k"; one key fills both key fields.
                if (part.StartsWith("AccountName=")) _accountName = part.Substring(12);
                if (part.StartsWith("AccountKey=")) _accountKey1 = _accountKey2 = part.Substring(11);
            }
        }

        private static void DeleteWithLength(object sender, Microsoft.WindowsAzure.Storage.RequestEventArgs e)
        {
            // HttpWebRequest reports ContentLength -1 while no length was set, so only DELETEs
            // still unset are changed and other methods pass through.
            var r = e.Request as System.Net.HttpWebRequest;
            if (r != null && r.Method == "DELETE" && r.ContentLength < 0) r.ContentLength = 0;
        }

        /// <summary>
        /// Each property picks the Prod value only in Produccion and the Dev value for both
        /// Desarrollo and Localhost, because there are no local storage credentials.
        /// </summary>
        public static class StorageAccountConfig
        {
            private static string accountKey1_Dev = "STORAGE_ACCOUNT_KEY1_DEV_PLACEHOLDER";
            private static string accountKey2_Dev = "STORAGE_ACCOUNT_KEY2_DEV_PLACEHOLDER";
            private static string accountName_Dev = "STORAGE_ACCOUNT_NAME_DEV_PLACEHOLDER";

            // Se necesita una key para desarrollo y otra para Produccion.
            private static string accountKey1_Prod = "STORAGE_ACCOUNT_KEY_PROD_PLACEHOLDER";
            private static string accountKey2_Prod = "STORAGE_ACCOUNT_KEY_PROD_PLACEHOLDER";
            private static string accountName_Prod = "STORAGE_ACCOUNT_NAME_PROD_PLACEHOLDER";

            public static string AccountKey1
            {
                get
                {
                    if (DeployMode == ModeTypeEnum.Produccion)
                        return accountKey1_Prod;
                    else if (DeployMode == ModeTypeEnum.Desarrollo)
                        return accountKey1_Dev;
                    else
                        return accountKey1_Dev;
                }
            }

            public static string AccountKey2
            {
                get
                {
                    if (DeployMode == ModeTypeEnum.Produccion)
                        return accountKey2_Prod;
                    else if (DeployMode == ModeTypeEnum.Desarrollo)
                        return accountKey2_Dev;
                    else
                        return accountKey2_Dev;
                }
            }

            public static string AccountName
            {
                get
                {
                    if (DeployMode == ModeTypeEnum.Produccion)
                        return accountName_Prod;
                    else if (DeployMode == ModeTypeEnum.Desarrollo)
                        return accountName_Dev;
                    else
                        return accountName_Dev;
                }
            }
        }

        public static class WebServicesConfig
        {
            private static string URI_Dev = "http://dte-upload.example/DTE/CERT/WS/Upload/svcUpload.svc";
            private static string URI_Prod = "http://dte-upload.example/DTE/PROD/WS/Upload/svcUpload.svc";
            private static string URI_Local = "http://localhost:29997/svcUpload.svc";

            /// <summary>
            /// Unlike storage, Localhost has its own endpoint; the last else is reached only by a
            /// value outside the three defined modes.
            /// </summary>
            public static string getURI
            {
                get
                {
                    if (DeployMode == ModeTypeEnum.Produccion)
                        return URI_Prod;
                    else if (DeployMode == ModeTypeEnum.Desarrollo)
                        return URI_Dev;
                    else if (DeployMode == ModeTypeEnum.Localhost)
                        return URI_Local;
                    else
                        return URI_Local;
                }
            }
        }

        /// <summary>
        /// Produccion is the enum's first member and thus also its default, so the account fields
        /// initialized earlier agree with this value.
        /// </summary>
        private static ModeTypeEnum deployMode = ModeTypeEnum.Produccion;
        /// <summary>
        /// Setting the mode overwrites the _account fields with that mode's built-in values,
        /// discarding any taken from a storage setting, so it belongs before UseStorageSetting;
        /// _connStringFormat is not reset and still yields the setting string.
        /// </summary>
        public static ModeTypeEnum DeployMode
        {
            get
            {
                return deployMode;
            }
            set
            {
                deployMode = value;
                UpdatePrivateFields();
            }
        }

        /// <summary>
        /// Reads through the nested properties, which consult DeployMode, so it must run after
        /// deployMode holds the new value, as the setter ensures.
        /// </summary>
        private static void UpdatePrivateFields()
        {
            _accountKey1 = StaticConfig.StorageAccountConfig.AccountKey1;
            _accountKey2 = StaticConfig.StorageAccountConfig.AccountKey2;
            _accountName = StaticConfig.StorageAccountConfig.AccountName;
        }

        public enum Tables
        {
            WCFUpload,
            WCFBoleta,
            WCFConsumoFolios,
            WRDocumento,
            WRBoleta,
            WREstadoUp,
            WRConsumoFolios,
            WRIECV,
            WCFCert,
            WCFCaf,
            WCFRespuestaDTE,
            WCFMailEmision,
            WCFCierreVentas,
            Actores,
            Login,
            InfoCorreo,
            DteEmitidos,
            DteRecibidos,
            BoletaEmitidos,
            FiltroWorker,
            Contribuyentes,
            CorreoIntercambioDTE,
            Caf,
            BlobStorage,
            WCFProcesoDTE, WCFBlobAuditoria, Evolblob,
        }

        public enum TipoTx
        {
            DTE,
            IEC,
            IEV,
            BE,
            RCOF,
            Documento,
            Unknow,
            SetDTE,
            EnvioDTE,
            AEC,
        }

        /// <summary>
        /// Chooses how a table lookup is keyed: by RowKey alone, by both keys, or by PartitionKey
        /// with only part of the RowKey.
        /// </summary>
        public enum TableSearchMode
        {
            RowKey,
            PartitionKeyAndRowKey,
            PartitionKeyAndPartialRowKey
        }

        public enum JobType
        {
            Documento, RecepcionDTE, EstadoUp, EnvioLibro, Boleta, ConsumoFolios,
            CAF, EnvioDTE, DTE, RespuestaDTE, EnvioRecibos, LibroCompraVenta,
            LanmeVexDoc, CierreVentas, Exportaciones, ResultadoEnvio, Unknow,
            lanmeVexRCOF, Token, EnviaCorreo, AutoCommit
        }

        /// <summary>
        /// The order matters because Produccion, as value 0, is what every mode check sees before
        /// any assignment.
        /// </summary>
        public enum ModeTypeEnum
        {
            Produccion,
            Desarrollo,
            Localhost
        }
    }
}
