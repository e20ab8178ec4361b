using System.Threading.Tasks;
using TalsaTo.Tools;

namespace TalsaTo.SII.Controller
{
    public partial class Auth
    {
        /// <summary>
        /// Token for the taxpayer's RUT (with or without hyphen): its certificate comes from
        /// SGO_DTE.getCertificado.
        /// </summary>
        public async Task<string> getToken(string rut)
        {
            return await getToken(await SGO_DTE.getCertificado(rut));
        }
    }
}
