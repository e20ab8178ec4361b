using TalsaTo;
using Xunit;

namespace Tests
{
    public class StaticConfigTests
    {
        [Fact]
        public void DeployModeMovesAccountAndUploadAddress()
        {
            var before = StaticConfig.DeployMode;
            try
            {
                StaticConfig.DeployMode = StaticConfig.ModeTypeEnum.Desarrollo;
                Assert.Equal("STORAGE_ACCOUNT_NAME_DEV_PLACEHOLDER", StaticConfig._accountName);
                Assert.Equal("STORAGE_ACCOUNT_KEY1_DEV_PLACEHOLDER", StaticConfig._accountKey1);
                Assert.Equal("STORAGE_ACCOUNT_KEY2_DEV_PLACEHOLDER", StaticConfig._accountKey2);
                Assert.Contains("/DTE/CERT/", StaticConfig.WebServicesConfig.getURI);

                StaticConfig.DeployMode = StaticConfig.ModeTypeEnum.Produccion;
                Assert.Equal("STORAGE_ACCOUNT_NAME_PROD_PLACEHOLDER", StaticConfig._accountName);
                Assert.Equal("STORAGE_ACCOUNT_KEY_PROD_PLACEHOLDER", StaticConfig._accountKey1);
                Assert.Contains("/DTE/PROD/", StaticConfig.WebServicesConfig.getURI);

                StaticConfig.DeployMode = StaticConfig.ModeTypeEnum.Localhost;
                Assert.Equal("STORAGE_ACCOUNT_NAME_DEV_PLACEHOLDER", StaticConfig._accountName);
                Assert.Equal("http://localhost:29997/svcUpload.svc", StaticConfig.WebServicesConfig.getURI);
            }
            finally { StaticConfig.DeployMode = before; }
        }
    }
}
