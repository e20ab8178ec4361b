/*
 * Holds one payment as carried in the Pagos list of lanmeVex_NoSII, keyed by Guid identifiers
 * rather than strings. Each property passes its value straight to and from a private field, and no
 * property is computed from another.
 */
namespace lanmeVex.Models.NoSII
{
    using System;

    /// <summary>
    /// Payment shape used inside lanmeVex_NoSII.Pagos. It has no serialization attributes of its
    /// own, so XmlSerializer writes every public property by its own name.
    /// </summary>
    public class PagoModel
    {
        /// <summary>
        /// XmlSerializer writes and reads the Guid ids in their standard hyphenated text form. Text
        /// that is not a valid Guid makes Deserialize throw, and an unset Guid is still written
        /// out.
        /// </summary>
        private Guid _idPago;
        private Guid _idVenta;
        private Guid _idMedioPago;
        /// <summary>
        /// The method name is kept beside its Guid, and nothing checks that the two describe the
        /// same method.
        /// </summary>
        private string _MedioPago;
        private decimal _Monto;
        /// <summary>
        /// NumeroCuenta, IdTx and TxResult are strings stored as given, with no format check.
        /// </summary>
        private string _NumeroCuenta;
        private string _idTx;
        private string _TxResult;
        /// <summary>
        /// Both dates default to DateTime.MinValue and are written even when unset, so a reader
        /// cannot tell a missing date from that value.
        /// </summary>
        private DateTime _FechaDocumento;
        private DateTime _FechaPago;
        private decimal _Propina;
        /// <summary>
        /// Total_Pagar is stored, not computed: with Monto 8000 and Propina 800 it stays 0 until a
        /// caller sets it.
        /// </summary>
        private decimal _Total_Pagar;

        public Guid IdPago
        {
            get
            {
                return this._idPago;
            }
            set
            {
                this._idPago = value;
            }
        }

        public Guid IdVenta
        {
            get
            {
                return this._idVenta;
            }
            set
            {
                this._idVenta = value;
            }
        }

        public Guid IdMedioPago
        {
            get
            {
                return this._idMedioPago;
            }
            set
            {
                this._idMedioPago = value;
            }
        }

        public string MedioPago
        {
            get
            {
                return this._MedioPago;
            }
            set
            {
                this._MedioPago = value;
            }
        }

        public decimal Monto
        {
            get
            {
                return this._Monto;
            }
            set
            {
                this._Monto = value;
            }
        }

        public string NumeroCuenta
        {
            get
            {
                return this._NumeroCuenta;
            }
            set
            {
                this._NumeroCuenta = value;
            }
        }

        public string IdTx
        {
            get
            {
                return this._idTx;
            }
            set
            {
                this._idTx = value;
            }
        }

        public string TxResult
        {
            get
            {
                return this._TxResult;
            }
            set
            {
                this._TxResult = value;
            }
        }

        public DateTime FechaDocumento
        {
            get
            {
                return this._FechaDocumento;
            }
            set
            {
                this._FechaDocumento = value;
            }
        }

        public DateTime FechaPago
        {
            get
            {
                return this._FechaPago;
            }
            set
            {
                this._FechaPago = value;
            }
        }

        public decimal Propina
        {
            get
            {
                return this._Propina;
            }
            set
            {
                this._Propina = value;
            }
        }

        public decimal Total_Pagar
        {
            get
            {
                return this._Total_Pagar;
            }
            set
            {
                this._Total_Pagar = value;
            }
        }
    }
}
