/*
 * Defines the closed value sets that XmlSerializer uses when reading and writing DTE-related XML.
 * Each enum member stands for one exact text value, and the serializer converts between the member
 * and that text in both directions. Where a member carries XmlEnum, the XML text is the attribute
 * string; where it carries none, the text is the member name itself. The integer behind a member
 * is separate from its XML text, so only the attribute or the name decides what appears in a
 * document. Text that no member of an enum lists cannot be read into that enum by the serializer.
 */
namespace TalsaTo.SII.Model.DTE {
    /// <summary>
    /// Members without an explicit value count on from the previous one, so the integer and the XML
    /// code usually differ. Item14 is 0, Item19 is 5 and Item53 is 33; then Item54 = 54 and Item55
    /// = 55 line up, Item271 = 271 restarts the count, and Item481 ends at 278. Code that stores or
    /// compares the integer must not treat it as the code written in XML.
    /// </summary>
    [System.Serializable()]
    public enum ImpAdicDTEType {
        
        [System.Xml.Serialization.XmlEnum("14")]
        Item14,
        
        [System.Xml.Serialization.XmlEnum("15")]
        Item15,
        
        [System.Xml.Serialization.XmlEnum("16")]
        Item16,
        
        [System.Xml.Serialization.XmlEnum("17")]
        Item17,
        
        [System.Xml.Serialization.XmlEnum("18")]
        Item18,
        
        [System.Xml.Serialization.XmlEnum("19")]
        Item19,
        
        [System.Xml.Serialization.XmlEnum("23")]
        Item23,
        
        [System.Xml.Serialization.XmlEnum("24")]
        Item24,
        
        [System.Xml.Serialization.XmlEnum("25")]
        Item25,
        
        [System.Xml.Serialization.XmlEnum("26")]
        Item26,
        
        [System.Xml.Serialization.XmlEnum("27")]
        Item27,
        
        [System.Xml.Serialization.XmlEnum("28")]
        Item28,
        
        [System.Xml.Serialization.XmlEnum("30")]
        Item30,
        
        [System.Xml.Serialization.XmlEnum("31")]
        Item31,
        
        [System.Xml.Serialization.XmlEnum("32")]
        Item32,
        
        [System.Xml.Serialization.XmlEnum("33")]
        Item33,
        
        [System.Xml.Serialization.XmlEnum("34")]
        Item34,
        
        [System.Xml.Serialization.XmlEnum("35")]
        Item35,
        
        [System.Xml.Serialization.XmlEnum("36")]
        Item36,
        
        [System.Xml.Serialization.XmlEnum("37")]
        Item37,
        
        [System.Xml.Serialization.XmlEnum("38")]
        Item38,
        
        [System.Xml.Serialization.XmlEnum("39")]
        Item39,
        
        [System.Xml.Serialization.XmlEnum("40")]
        Item40,
        
        [System.Xml.Serialization.XmlEnum("41")]
        Item41,
        
        [System.Xml.Serialization.XmlEnum("44")]
        Item44,
        
        [System.Xml.Serialization.XmlEnum("45")]
        Item45,
        
        [System.Xml.Serialization.XmlEnum("46")]
        Item46,
        
        [System.Xml.Serialization.XmlEnum("47")]
        Item47,
        
        [System.Xml.Serialization.XmlEnum("48")]
        Item48,
        
        [System.Xml.Serialization.XmlEnum("49")]
        Item49,
        
        [System.Xml.Serialization.XmlEnum("50")]
        Item50,
        
        [System.Xml.Serialization.XmlEnum("51")]
        Item51,
        
        [System.Xml.Serialization.XmlEnum("52")]
        Item52,
        
        [System.Xml.Serialization.XmlEnum("53")]
        Item53,
        
        /// <summary>
        /// Setting 54 here makes this member and Item55 equal their XML text numerically; without
        /// it, Item54 would be 34.
        /// </summary>
        [System.Xml.Serialization.XmlEnum("54")]
        Item54 = 54,
        
        [System.Xml.Serialization.XmlEnum("55")]
        Item55,
        
        /// <summary>
        /// The explicit 271 restarts the numbering, so the members after it get 272 upward (Item301
        /// is 272, Item331 is 274) rather than their own XML numbers.
        /// </summary>
        [System.Xml.Serialization.XmlEnum("271")]
        Item271 = 271,
        
        [System.Xml.Serialization.XmlEnum("301")]
        Item301,
        
        [System.Xml.Serialization.XmlEnum("321")]
        Item321,
        
        [System.Xml.Serialization.XmlEnum("331")]
        Item331,
        
        [System.Xml.Serialization.XmlEnum("341")]
        Item341,
        
        [System.Xml.Serialization.XmlEnum("361")]
        Item361,
        
        [System.Xml.Serialization.XmlEnum("371")]
        Item371,
        
        [System.Xml.Serialization.XmlEnum("481")]
        Item481,
    }
    
    /// <summary>
    /// The only member, Item43, has the integer value 0, which is also default(LIQType), so an
    /// unset field of this type still serializes as "43".
    /// </summary>
    [System.Serializable()]
    public enum LIQType {
        
        [System.Xml.Serialization.XmlEnum("43")]
        Item43,
    }
    
    /// <summary>
    /// AnonymousType=true makes XmlSerializer treat this enum as a type declared inline inside an
    /// element rather than as a named schema type. With no XmlEnum attributes, C and O are written
    /// and read as those bare letters.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum LiquidacionComisionesTipoMovim {
        
        C,
        
        O,
    }
    
    /// <summary>
    /// Item1 through Item6 hold the integers 0 through 5, one below the text they write; for
    /// example, Item3 is 2 in code and "3" in XML.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum LiquidacionDetalleIndExe {
        
        [System.Xml.Serialization.XmlEnum("1")]
        Item1,
        
        [System.Xml.Serialization.XmlEnum("2")]
        Item2,
        
        [System.Xml.Serialization.XmlEnum("3")]
        Item3,
        
        [System.Xml.Serialization.XmlEnum("4")]
        Item4,
        
        [System.Xml.Serialization.XmlEnum("5")]
        Item5,
        
        [System.Xml.Serialization.XmlEnum("6")]
        Item6,
    }
    
    /// <summary>
    /// As in the other Item-named enums, Item1 is 0 in code but "1" in XML, so a field left at its
    /// default writes "1".
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum LiquidacionEncabezadoIdDocFmaPago {
        
        [System.Xml.Serialization.XmlEnum("1")]
        Item1,
        
        [System.Xml.Serialization.XmlEnum("2")]
        Item2,
        
        [System.Xml.Serialization.XmlEnum("3")]
        Item3,
    }
    
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum LiquidacionEncabezadoIdDocIndServicio {
        
        [System.Xml.Serialization.XmlEnum("1")]
        Item1,
        
        [System.Xml.Serialization.XmlEnum("2")]
        Item2,
        
        [System.Xml.Serialization.XmlEnum("3")]
        Item3,
    }
    
    /// <summary>
    /// A single member at 0 means every value of this type, including an unset one, serializes as
    /// "1".
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum LiquidacionEncabezadoIdDocMntBruto {
        
        [System.Xml.Serialization.XmlEnum("1")]
        Item1,
    }
    
    /// <summary>
    /// No XmlEnum attributes, so the text must match the member names exactly: "AHORRO" is read,
    /// but other spellings or casings match no member.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum LiquidacionEncabezadoIdDocTpoCtaPago {
        
        AHORRO,
        
        CORRIENTE,
        
        VISTA,
    }
    
    /// <summary>
    /// Item1 to Item3 are 0 to 2 in code while writing "1" to "3", following the same offset as the
    /// other Item-named enums.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum LiquidacionReferenciaCodRef {
        
        [System.Xml.Serialization.XmlEnum("1")]
        Item1,
        
        [System.Xml.Serialization.XmlEnum("2")]
        Item2,
        
        [System.Xml.Serialization.XmlEnum("3")]
        Item3,
    }
    
    /// <summary>
    /// Only one member exists, so any value of this type, including the default 0, writes "1".
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum LiquidacionReferenciaIndGlobal {
        
        [System.Xml.Serialization.XmlEnum("1")]
        Item1,
    }
    
    /// <summary>
    /// The algorithm names are written verbatim as the member names, with SHA1withRSA at 0 as the
    /// default.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum LiquidacionTEDFRMTAlgoritmo {
        
        SHA1withRSA,
        
        SHA1withDSA,
    }
    
    /// <summary>
    /// Seven two-letter codes are written exactly as the member names; their integer values run
    /// from CH = 0 to OT = 6.
    /// </summary>
    [System.Serializable()]
    public enum MedioPagoType {
        
        CH,
        
        LT,
        
        EF,
        
        PE,
        
        TC,
        
        CF,
        
        OT,
    }
    
    /// <summary>
    /// Currency names that contain a space cannot be C# identifiers, so those members drop the
    /// space in code and restore it through XmlEnum. DOLARUSA, for example, is read and written as
    /// "DOLAR USA", while single-word members such as EURO or YEN use the name as is.
    /// </summary>
    [System.Serializable()]
    public enum TipMonType {
        
        BOLIVAR,
        
        BOLIVIANO,
        
        CHELIN,
        
        [System.Xml.Serialization.XmlEnum("CORONA DIN")]
        CORONADIN,
        
        [System.Xml.Serialization.XmlEnum("CORONA NOR")]
        CORONANOR,
        
        [System.Xml.Serialization.XmlEnum("CORONA SC")]
        CORONASC,
        
        [System.Xml.Serialization.XmlEnum("CRUZEIRO REAL")]
        CRUZEIROREAL,
        
        DIRHAM,
        
        [System.Xml.Serialization.XmlEnum("DOLAR AUST")]
        DOLARAUST,
        
        [System.Xml.Serialization.XmlEnum("DOLAR CAN")]
        DOLARCAN,
        
        [System.Xml.Serialization.XmlEnum("DOLAR HK")]
        DOLARHK,
        
        [System.Xml.Serialization.XmlEnum("DOLAR NZ")]
        DOLARNZ,
        
        [System.Xml.Serialization.XmlEnum("DOLAR SIN")]
        DOLARSIN,
        
        [System.Xml.Serialization.XmlEnum("DOLAR TAI")]
        DOLARTAI,
        
        [System.Xml.Serialization.XmlEnum("DOLAR USA")]
        DOLARUSA,
        
        DRACMA,
        
        ESCUDO,
        
        EURO,
        
        FLORIN,
        
        [System.Xml.Serialization.XmlEnum("FRANCO BEL")]
        FRANCOBEL,
        
        [System.Xml.Serialization.XmlEnum("FRANCO FR")]
        FRANCOFR,
        
        [System.Xml.Serialization.XmlEnum("FRANCO SZ")]
        FRANCOSZ,
        
        GUARANI,
        
        [System.Xml.Serialization.XmlEnum("LIBRA EST")]
        LIBRAEST,
        
        LIRA,
        
        [System.Xml.Serialization.XmlEnum("MARCO AL")]
        MARCOAL,
        
        [System.Xml.Serialization.XmlEnum("MARCO FIN")]
        MARCOFIN,
        
        [System.Xml.Serialization.XmlEnum("NUEVO SOL")]
        NUEVOSOL,
        
        /// <summary>
        /// The two-word text "OTRAS MONEDAS" is the only accepted spelling when reading; the joined
        /// member name is not recognised in XML.
        /// </summary>
        [System.Xml.Serialization.XmlEnum("OTRAS MONEDAS")]
        OTRASMONEDAS,
        
        PESETA,
        
        PESO,
        
        [System.Xml.Serialization.XmlEnum("PESO CL")]
        PESOCL,
        
        [System.Xml.Serialization.XmlEnum("PESO COL")]
        PESOCOL,
        
        [System.Xml.Serialization.XmlEnum("PESO MEX")]
        PESOMEX,
        
        [System.Xml.Serialization.XmlEnum("PESO URUG")]
        PESOURUG,
        
        RAND,
        
        RENMINBI,
        
        RUPIA,
        
        SUCRE,
        
        YEN,
    }
}
