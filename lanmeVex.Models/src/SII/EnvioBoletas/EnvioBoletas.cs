/*
 * Defines the enum value sets XmlSerializer uses for boleta documents and their XML signature,
 * each member tied to the exact text the serializer writes and accepts. In every enum here whose
 * XML text is a number, the integer value equals that number, so casting a member to int gives the
 * code that appears in the document. Three of these enums start above 0, leaving their default
 * value without a matching member.
 */
namespace TalsaTo.SII.Model.EnvioBoletas {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.SerializableAttribute()]
    public enum BOLETADefTypeDocumentoDetalleIndExe {

        [global::System.Xml.Serialization.XmlEnumAttribute("0")]
        Afecto,

        [global::System.Xml.Serialization.XmlEnumAttribute("1")]
        Item1,

        [global::System.Xml.Serialization.XmlEnumAttribute("2")]
        NoFacturable,

        /// <summary>
        /// The explicit 6 skips 3 to 5 so the integer keeps matching the written code; the integers
        /// 3, 4 and 5 match no member.
        /// </summary>
        [global::System.Xml.Serialization.XmlEnumAttribute("6")]
        NoFacturableNegativo = 6,
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.SerializableAttribute()]
    public enum BOLETADefTypeDocumentoDscRcgGlobalIndExeDR {

        /// <summary>
        /// Starting at 1 leaves 0, the default for an unset field, without a member, so such a
        /// field has no XML text until a member is assigned.
        /// </summary>
        [global::System.Xml.Serialization.XmlEnumAttribute("1")]
        ExentoNoAfecto = 1,

        [global::System.Xml.Serialization.XmlEnumAttribute("2")]
        NoFacturable,
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.SerializableAttribute()]
    public enum BOLETADefTypeDocumentoDscRcgGlobalTpoMov {

        D,

        R,
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.SerializableAttribute()]
    public enum BOLETADefTypeDocumentoDscRcgGlobalTpoValor {

        /// <summary>
        /// Porcentaje and Peso are written as the single characters % and $, not as their names.
        /// </summary>
        [global::System.Xml.Serialization.XmlEnumAttribute("%")]
        Porcentaje,

        [global::System.Xml.Serialization.XmlEnumAttribute("$")]
        Peso,
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.SerializableAttribute()]
    public enum BOLETADefTypeDocumentoEncabezadoIdDocIndMntNeto {

        /// <summary>
        /// The lone member is pinned to 2, so the default 0 is not one of its values.
        /// </summary>
        [global::System.Xml.Serialization.XmlEnumAttribute("2")]
        LineasDetalleIndicanMontosNetos = 2,
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.SerializableAttribute()]
    public enum BOLETADefTypeDocumentoEncabezadoIdDocIndServicio {

        /// <summary>
        /// Numbering from 1 runs the four members to 4, keeping each integer equal to its XML code.
        /// </summary>
        [global::System.Xml.Serialization.XmlEnumAttribute("1")]
        BoletaServiciosPeriodicos = 1,

        [global::System.Xml.Serialization.XmlEnumAttribute("2")]
        BoletaServiciosPeriodicosDomiciliarios,

        [global::System.Xml.Serialization.XmlEnumAttribute("3")]
        BoletaDeVentaYServicios,

        [global::System.Xml.Serialization.XmlEnumAttribute("4")]
        BoletaDeEspectaculoEmitidaPorTercero,
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.SerializableAttribute()]
    public enum BOLETADefTypeDocumentoTEDFRMTAlgoritmo {

        /// <summary>
        /// No XmlEnum here, so the member names themselves are the XML text.
        /// </summary>
        SHA1withRSA,

        SHA1withDSA,
    }

    /// <summary>
    /// Namespace places this enum's type in the XML Signature namespace, and each member writes the
    /// full algorithm identifier string; the member names are those identifiers with punctuation
    /// removed.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.w3.org/2000/09/xmldsig#")]
    public enum SignatureTypeSignedInfoSignatureMethodAlgorithm {

        [global::System.Xml.Serialization.XmlEnumAttribute("http://www.w3.org/2000/09/xmldsig#rsa-sha1")]
        httpwwww3org200009xmldsigrsasha1,

        [global::System.Xml.Serialization.XmlEnumAttribute("http://www.w3.org/2000/09/xmldsig#dsa-sha1")]
        httpwwww3org200009xmldsigdsasha1,
    }
}
