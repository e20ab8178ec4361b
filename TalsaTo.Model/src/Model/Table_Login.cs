/*
 * Stores a user account row with user name, password, company ID, display name, company name,
 * active flag and document design. The full constructor throws ArgumentNullException when any of
 * its first five strings is null, but accepts a null diseñoDTE. It does not set the keys.
 */
using Microsoft.WindowsAzure.Storage.Table;
using System;

namespace TalsaTo.Model
{
    public class Table_Login : TableEntity
    {
        #region Constructor

        /// <summary>
        /// This form skips those null checks, since the table client fills the properties after
        /// construction.
        /// </summary>
        public Table_Login()
        {
        }

        #endregion Constructor

        public Table_Login(string usuario, string password, string idEmpresa, string nombre, string razon_Social, bool estado, string diseñoDTE)
        {
            Usuario = usuario ?? throw new ArgumentNullException(nameof(usuario));
            Password = password ?? throw new ArgumentNullException(nameof(password));
            this.idEmpresa = idEmpresa ?? throw new ArgumentNullException(nameof(idEmpresa));
            Nombre = nombre ?? throw new ArgumentNullException(nameof(nombre));
            Razon_Social = razon_Social ?? throw new ArgumentNullException(nameof(razon_Social));
            Estado = estado;
            DiseñoDTE = diseñoDTE;
        }

        public string Usuario { get; set; }
        public string Password { get; set; }
        public string idEmpresa { get; set; }
        public string Nombre { get; set; }
        public string Razon_Social { get; set; }
        public bool Estado { get; set; }
        public string DiseñoDTE { get; set; }
    }
}
