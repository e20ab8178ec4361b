/*
 * Holds one company's profile as a row in an Azure Table: legal and contact data, tax office
 * branch, document exchange settings and certification status. The full constructor places the row
 * in the partition given by idTalsaTo and gives it a fresh GUID row key. The empty constructor
 * lets the storage client build instances when it reads rows back. TableEntity writes and reads
 * every public property that has both a getter and a setter as a column of the same name.
 */
using System;
using Microsoft.WindowsAzure.Storage.Table;

namespace TalsaTo.Model
{
    public class Table_ActoresModel : TableEntity
    {
        #region Constructor

        /// <summary>
        /// The table client needs this parameterless form, because it creates the entity first and
        /// only then fills its properties from a stored row.
        /// </summary>
        public Table_ActoresModel()
        {
        }

        #endregion Constructor

        public Table_ActoresModel(string idTalsaTo, string IDEmpresa, string Nombre, string RazonSocial, string Giro, string FechaResolucion, int NumeroResolucion, string IDRepresentanteLegal, string Telefono, string Direccion, string Comuna, string Ciudad, string Pais, string Mail, string SitioWeb, int CodigoActividad, int CodigoSucursalSII, string NombreSucursalSII, string DominioVerificacionDTE, string MailIntercambioDTE, string Cultura, string NombreContacto, string TelefonoContacto, string MailContacto, bool ConexionSGO, string RecintoMercaderias, int EstadoCertificacion, string DescripcionEstado, bool Estado)
        {
            // The row key is a new random GUID on each call. Building the same company twice and
            // inserting both gives two rows in the partition, not a key conflict. To find a
            // company again, a caller needs the stored RowKey or a filter on a column such as
            // IDEmpresa.
            PartitionKey = idTalsaTo;
            RowKey = Guid.NewGuid().ToString();

            this.IDEmpresa = IDEmpresa;
            this.Nombre = Nombre;
            this.RazonSocial = RazonSocial;
            this.Giro = Giro;
            this.FechaResolucion = FechaResolucion;
            this.NumeroResolucion = NumeroResolucion;
            this.IDRepresentanteLegal = IDRepresentanteLegal;
            this.Telefono = Telefono;
            this.Direccion = Direccion;
            this.Comuna = Comuna;
            this.Ciudad = Ciudad;
            this.Pais = Pais;
            this.Mail = Mail;
            this.SitioWeb = SitioWeb;
            // The argument CodigoActividad is stored in CodigoActividadEconomica, so the column
            // name differs from the parameter name.
            CodigoActividadEconomica = CodigoActividad;
            this.CodigoSucursalSII = CodigoSucursalSII;
            this.NombreSucursalSII = NombreSucursalSII;
            this.MailIntercambioDTE = MailIntercambioDTE;
            this.Cultura = Cultura;
            this.NombreContacto = NombreContacto;
            this.TelefonoContacto = TelefonoContacto;
            this.MailContacto = MailContacto;

            this.RecintoMercaderias = RecintoMercaderias;

            this.DominioVerificacionDTE = DominioVerificacionDTE;
            this.ConexionSGO = ConexionSGO;
            this.EstadoCertificacion = EstadoCertificacion;
            this.DescripcionEstado = DescripcionEstado;
            this.Estado = Estado;
        }

        public string IDEmpresa { get; set; }
        public string Nombre { get; set; }
        public string RazonSocial { get; set; }
        public string Giro { get; set; }
        public string FechaResolucion { get; set; }
        public int NumeroResolucion { get; set; }
        public string IDRepresentanteLegal { get; set; }
        public string Telefono { get; set; }
        public string Direccion { get; set; }
        public string Comuna { get; set; }
        public string Ciudad { get; set; }
        public string Pais { get; set; }
        public string Mail { get; set; }
        public string SitioWeb { get; set; }
        public int CodigoActividadEconomica { get; set; }
        public int CodigoSucursalSII { get; set; }
        public string NombreSucursalSII { get; set; }
        public string MailIntercambioDTE { get; set; }
        public string Cultura { get; set; }
        public string NombreContacto { get; set; }
        public string TelefonoContacto { get; set; }
        public string MailContacto { get; set; }
        public string RecintoMercaderias { get; set; }
        public string DominioVerificacionDTE { get; set; }
        public bool ConexionSGO { get; set; }
        public int EstadoCertificacion { get; set; }
        public string DescripcionEstado { get; set; }
        public bool Estado { get; set; }

        /// <summary>
        /// The constructor does not set Level or the four NotificacionWS properties. They stay 0
        /// and null until assigned, and are then stored like any other column.
        /// </summary>
        public int Level { get; set; }

        public string NotificacionWSBoletas { get; set; }
        public string NotificacionWSDTE { get; set; }
        public string NotificacionWSUsuario { get; set; }
        public string NotificacionWSPassword { get; set; }
    }
}
