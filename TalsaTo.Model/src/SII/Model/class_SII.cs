using System;
using Newtonsoft.Json;
using System.Xml;
using Newtonsoft.Json.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using TalsaTo.SII.Model;
using System.Runtime.Serialization;

namespace Core.CustomAttributes
{
    /// <summary>
    /// JSON converter between Unix-epoch seconds and DateTime, used wherever it is named in a
    /// JsonConverter attribute.
    /// </summary>
    public class EpochDateTimeConverter : JsonConverter
    {
        /// <summary>
        /// Matches only XmlElement, not DateTime, so a serializer that selects converters through
        /// CanConvert will not apply this one to date properties on its own.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            // Type.Equals compares type identity, so a subclass of XmlElement does not match
            // either; a converter named in a JsonConverter attribute is used by Json.NET for that
            // member without consulting this method.
            return typeof(XmlElement).Equals(objectType);
        }

        /// <summary>
        /// Reads a JSON integer of seconds since 1970-01-01; null or undefined gives null, and any
        /// other token type throws.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Handled before the integer test so that a JSON null comes back as a null object
            // instead of reaching the throw below.
            if (reader.TokenType == JsonToken.Null || reader.TokenType == JsonToken.Undefined)
                return null;

            // Every other token lands here, so a string such as "1970-01-02" or a float such as
            // 86400.0 is rejected rather than parsed.
            if (reader.TokenType != JsonToken.Integer)
            {
                // The message names the token type that was found, for example Float or String,
                // which is what a caller sees when a payload carries the wrong shape.
                throw new Exception(String.Format("Unexpected token parsing date. Expected Integer, got {0}.", reader.TokenType));
            }            

            // Convert.ToInt32 throws OverflowException for values outside the int range, so only
            // dates from about 1901-12-13 to 2038-01-19 can be read.
            var ticks = Convert.ToInt32(reader.Value);

            // int.MinValue is the value WriteJson uses for DateTime.MinValue.
            if (ticks == int.MinValue)
                return DateTime.MinValue;

            // The result has DateTimeKind.Unspecified and no time-zone shift; 86400 reads as
            // 1970-01-02 00:00:00.
            return new DateTime(1970, 1, 1).AddSeconds(ticks);
        }

        /// <summary>
        /// Writes a DateTime as whole epoch seconds; any other value type throws.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Assigned on every path that reaches WriteValue, because the non-DateTime branch
            // throws before it.
            int ticks;

            // Only a boxed DateTime passes this test; a DateTimeOffset, a string or a number goes
            // to the throwing branch.
            if (value is DateTime)
            {
                // DateTime.Equals compares ticks and ignores Kind, so DateTime.MinValue with any
                // Kind takes the sentinel branch; for example 1970-01-02 00:00 gives 86400 from
                // ToEpoch, and ReadJson turns 86400 back into that same date.
                var dateTime = (DateTime)value;

                // DateTime.MinValue is written as int.MinValue rather than converted, because its
                // span from 1970 does not fit in an int.
                if (!dateTime.Equals(DateTime.MinValue))
                    ticks = dateTime.ToEpoch();
                else                                    
                    ticks = int.MinValue;
            }
            else
            {
                // Reached for any value that is not a DateTime, so attaching this converter to a
                // property of another type fails when the object is written, not when the
                // serializer is set up.
                throw new Exception("Expected date object value.");
            }

            // Writes a JSON integer, the only token ReadJson accepts, so any value written here
            // can be read back while it stays inside the int range.
            writer.WriteValue(ticks);
        }       
    }
}

namespace TalsaTo.SII.Model
{
    /// <summary>
    /// Extension methods in this namespace; the converter in Core.CustomAttributes reaches ToEpoch
    /// through the using directive for TalsaTo.SII.Model at the top of the file.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Whole seconds from 1970-01-01 to the date, ignoring DateTime.Kind; fractions are
        /// truncated toward zero, so 1969-12-31 23:59:59.5 gives 0.
        /// </summary>
        public static int ToEpoch(this DateTime date)
        {
            // Year70 is built with DateTimeKind.Unspecified, the same epoch that ReadJson adds
            // seconds to, which keeps both directions on one reference point.
            DateTime Year70;
            TimeSpan Interval;
            Year70 = new DateTime(1970, 1, 1);
            // For 2000-01-01 00:00 the interval is 10957 days, so TotalSeconds is 946684800; a
            // date before 1970 gives a negative span, for example 1969-12-31 00:00 gives -86400.
            Interval = date - Year70;
            // The cast to int gives an unchecked result outside roughly 1901 to 2038, so such
            // dates do not round-trip.
            return (int)(Interval.TotalSeconds);
            
        }

        /// <summary>
        /// Ignores the date it is called on and always returns 1900-01-01 at midnight.
        /// </summary>
        public static DateTime ToEmpty(this DateTime date)
        {
            // Parsing uses the current culture; the ISO year-month-day form is read the same way
            // in common cultures.
            return Convert.ToDateTime("1900-01-01");
        }
       
    }
    /// <summary>
    /// Customs code lists for export documents; each numeric value is the official code, so values
    /// must not be renumbered.
    /// </summary>
    public class Aduana
    {
        /// <summary>
        /// Sale-clause codes. Implicit values count on from the previous explicit one: CFR=2
        /// through S_CL=6, DDP=9 through CIP=12, and DAP=18.
        /// </summary>
        public enum CodClauVenta
        {
            /// <summary>
            /// Only CIF, OTROS, DAT and their followers get their numbers from the explicit values;
            /// a member added in an implicit run shifts everything after it, so one placed after
            /// CFR would make EXW 4. With no XmlEnum attribute, XmlSerializer writes names such as
            /// CIF.
            /// </summary>
            CIF = 1,

            CFR,

            EXW,

            FAS,

            FOB,

            S_CL,

            /// <summary>
            /// No member has the value 7; casting 7 to this enum still compiles and gives an
            /// unnamed value whose ToString is "7".
            /// </summary>
            OTROS = 8,

            DDP,

            FCA,

            CPT,

            CIP,

            /// <summary>
            /// No member takes the values 13 to 16, so the jump to 17 here is what puts DAT and DAP
            /// at the right codes.
            /// </summary>
            DAT = 17,

            DAP

        }

        /// <summary>
        /// With XmlSerializer these members are written as the two-digit strings from XmlEnum, for
        /// example "01", and not as member names.
        /// </summary>
        public enum CodModVenta
        {
            /// <summary>
            /// A_FIRME is set to 1 so the implicit values 2 to 5 line up with the XmlEnum names
            /// "02" to "05"; Json.NET with default settings writes the number instead of these
            /// strings.
            /// </summary>
            [XmlEnum(Name = "01")]
            A_FIRME = 1,

            [XmlEnum(Name = "02")]
            BAJO_CONDICION,

            [XmlEnum(Name = "03")]
            EN_CONSIGNACION_LIBRE,

            [XmlEnum(Name = "04")]
            EN_CONSIGNACION_CON_UN_MINIMO_A_FIRME,

            /// <summary>
            /// SIN_PAGO takes 5 implicitly; reading an XML value outside "01" to "05" into this
            /// enum makes XmlSerializer throw.
            /// </summary>
            [XmlEnum(Name = "05")]
            SIN_PAGO

        }

        /// <summary>
        /// Country codes grouped by the first digit: 1 Africa, 2 America, 3 Asia, 4 Oceania, 5
        /// Europe, and 9 special destinations and Chile. The gaps between codes are intentional.
        /// </summary>
        public enum CodPais
        {
            /// <summary>
            /// Every member has an explicit value, so members can be reordered without changing any
            /// code; with no XmlEnum attribute, XmlSerializer writes names such as SENEGAL rather
            /// than 101.
            /// </summary>
            SENEGAL = 101,

            GAMBIA = 102,

            GUINEA_BISSAU = 103,

            GUINEA = 104,

            SIERRA_LEONA = 105,

            LIBERIA = 106,

            COSTA_DE_MARFIL = 107,

            GHANA = 108,

            TOGO = 109,

            NIGERIA = 111,

            SUDAFRICA = 112,

            BOTSWANA = 113,

            LESOTHO = 114,

            MALAWI = 115,

            ZIMBABWE = 116,

            ZAMBIA = 117,

            COMORAS = 118,

            MAURICIO = 119,

            MADAGASCAR = 120,

            MOZAMBIQUE = 121,

            SWAZILANDIA = 122,

            SUDAN = 123,

            EGIPTO = 124,

            LIBIA = 125,

            TUNEZ = 126,

            ARGELIA = 127,

            MARRUECOS = 128,

            CABO_VERDE = 129,

            CHAD = 130,

            NIGER = 131,

            MALI = 133,

            MAURITANIA = 134,

            TANZANIA = 135,

            UGANDA = 136,

            KENIA = 137,

            SOMALIA = 138,

            ETIOPIA = 139,

            ANGOLA = 140,

            BURUNDI = 141,

            RWANDA = 142,

            REP_DEM__CONGO = 143,

            CONGO = 144,

            GABON = 145,

            S_TOM_PRINCIPE = 146,

            GUINEA_ECUATRL = 147,

            REP_CENT_AFRIC_ = 148,

            CAMERUN = 149,

            BENIN = 150,

            TERR_BRIT_EN_AF = 151,

            TER_ESPAN_EN_AF = 152,

            TERR_FRAN_EN_AF = 153,

            DJIBOUTI = 155,

            SEYCHELLES = 156,

            NAMIBIA = 159,

            SUDAN_DEL_SUR = 160,

            BURKINA_FASO = 161,

            ERITREA = 163,

            ISLAS_MARSHALL = 164,

            SAHARAUI = 165,

            VENEZUELA = 201,

            COLOMBIA = 202,

            TRINID_Y_TOBAGO = 203,

            BARBADOS = 204,

            JAMAICA = 205,

            REP_DOMINICANA = 206,

            BAHAMAS = 207,

            HAITI = 208,

            CUBA = 209,

            PANAMA = 210,

            COSTA_RICA = 211,

            NICARAGUA = 212,

            EL_SALVADOR = 213,

            HONDURAS = 214,

            GUATEMALA = 215,

            MEXICO = 216,

            GUYANA = 217,

            ECUADOR = 218,

            PERU = 219,

            BRASIL = 220,

            BOLIVIA = 221,

            PARAGUAY = 222,

            URUGUAY = 223,

            ARGENTINA = 224,

            /// <summary>
            /// The trailing underscores in names such as U_S_A_ belong to the identifiers and
            /// appear unchanged wherever XmlSerializer or Enum.ToString writes the name.
            /// </summary>
            U_S_A_ = 225,

            CANADA = 226,

            TERR_BRIT_EN_AM = 227,

            TERR_FRAN_EN_AM = 228,

            TER_HOLAN_EN_AM = 229,

            TERR_D_DINAMARC = 230,

            DOMINICA = 231,

            GRANADA = 232,

            SANTA_LUCIA_ISL = 233,

            S_VTE_Y_GRANAD_ = 234,

            SURINAM = 235,

            BELICE = 236,

            ANTIGUA_Y_BBUDA = 240,

            SNT_KIT_Y_NEVIS = 241,

            ANGUILA = 242,

            ARUBA = 243,

            BERMUDAS = 244,

            ISLAS_VIRG_BRIT = 245,

            ISLAS_CAYMAN = 246,

            ANTILLAS_NEERLA = 247,

            TURCAS_Y_CAICOS = 248,

            ISLAS_VIRG_EUA = 249,

            MARTINICA = 250,

            PUERTO_RICO = 251,

            MONSERRAT = 252,

            GROENLADIA = 253,

            JORDANIA = 301,

            ARABIA_SAUDITA = 302,

            KUWAIT = 303,

            OMAN = 304,

            CHIPRE = 305,

            ISRAEL = 306,

            IRAK = 307,

            AFGHANISTAN = 308,

            IRAN = 309,

            SIRIA = 310,

            LIBANO = 311,

            QATAR = 312,

            BAHREIN = 313,

            SRI_LANKA = 314,

            CAMBODIA = 315,

            LAOS = 316,

            INDIA = 317,

            BUTAN = 318,

            THAILANDIA = 319,

            NEPAL = 320,

            BANGLADESH = 321,

            PAKISTAN = 324,

            VIETNAM = 325,

            MYANMAR__EX_BIR = 326,

            ISLAS_MALDIVAS = 327,

            INDONESIA = 328,

            MALASIA = 329,

            TAIWAN__FORMOSA = 330,

            JAPON = 331,

            SINGAPUR = 332,

            COREA_DEL_SUR = 333,

            RPD_COREA_DEL_N = 334,

            FILIPINAS = 335,

            CHINA = 336,

            MONGOLIA = 337,

            EMIR_ARAB_UNID_ = 341,

            HONG_KONG = 342,

            TER_PORTUG_E_AS = 343,

            BRUNEI = 344,

            MACAO = 345,

            REPUBLICA_DE_YE = 346,

            FIJI = 401,

            NAURU = 402,

            ISLAS_TONGA = 403,

            SAMOA_OCC_ = 404,

            NUEVA_ZELANDIA = 405,

            AUSTRALIA = 406,

            TERR_BRIT_EN_OP = 407,

            TERR_FRAN_EN_OP = 408,

            T_NORTEAM_EN_OP = 409,

            PPUA_NVA_GUINEA = 412,

            VANUATU = 415,

            KIRIBATI = 416,

            MICRONESIA = 417,

            ISLAS_SALOMON = 418,

            TUVALU = 419,

            BELAU = 420,

            NIUE = 421,

            POLINESIA_FRAN_ = 422,

            NUEVA_CALEDONIA = 423,

            ISLAS_MARIANAS = 424,

            GUAM = 425,

            TIMOR_ORIENTAL = 426,

            ISLAS_COOK = 427,

            PORTUGAL = 501,

            ITALIA = 504,

            FRANCIA = 505,

            IRLANDA = 506,

            DINAMARCA = 507,

            SUIZA = 508,

            AUSTRIA = 509,

            REINO_UNIDO = 510,

            SUECIA = 511,

            FINLANDIA = 512,

            NORUEGA = 513,

            BELGICA = 514,

            HOLANDA = 515,

            ISLANDIA = 516,

            ESPANA = 517,

            ALBANIA = 518,

            RUMANIA = 519,

            GRECIA = 520,

            U_R_S_S___NO = 521,

            TURQUIA = 522,

            MALTA = 523,

            SANTA_SEDE = 524,

            ANDORRA = 525,

            BULGARIA = 527,

            POLONIA = 528,

            HUNGRIA = 530,

            LUXEMBURGO = 532,

            LIECHTENSTEIN = 534,

            MONACO = 535,

            SAN_MARINO = 536,

            ARMENIA = 540,

            AZERBAIJAN = 541,

            BELARUS = 542,

            BOSNIA_HEZGVINA = 543,

            REPUBLICA_CHECA = 544,

            REP_ESLOVACA = 545,

            REPUBLICA_DE_SE = 546,

            CROACIA = 547,

            ESLOVENIA = 548,

            ESTONIA = 549,

            GEORGIA__B_ = 550,

            KASAJSTAN = 551,

            KIRGISTAN = 552,

            LETONIA = 553,

            LITUANIA = 554,

            MACEDONIA = 555,

            MOLDOVA = 556,

            TADJIKISTAN = 557,

            TURKMENISTAN = 558,

            UCRANIA = 559,

            UZBEKISTAN = 560,

            MONTENEGRO = 561,

            RUSIA = 562,

            ALEMANIA = 563,

            GIBRALTAR = 565,

            GUERNSEY = 566,

            ISLAS_DE_MAN = 567,

            JERSEY = 568,

            /// <summary>
            /// LOS_DEMAS at 888 lies outside the regional blocks, between the Europe codes in the
            /// 5xx range and the 9xx block.
            /// </summary>
            LOS_DEMAS = 888,

            COMB_Y_LUBRIC_ = 901,

            RANCHO_DE_NAVES = 902,

            PESCA_EXTRA = 903,

            ORIG_O_DEST__NO = 904,

            ZF_IQUIQUE = 905,

            DEPOSITO_FRANCO = 906,

            ZF_PARENAS = 907,

            ZF_ARICA_ZF_IND = 910,

            CHILE = 997,

            NAC_REPUTADA = 998,

            /// <summary>
            /// OTROS at 999 shares its name with CodClauVenta.OTROS at 8; they are separate enum
            /// types, so references must be qualified by the enum name.
            /// </summary>
            OTROS = 999

        }

        /// <summary>
        /// Port and border-crossing codes; blocks of a hundred follow the same regions as the
        /// country codes, and 9xx covers Chilean ports, passes and airports.
        /// </summary>
        public enum CodPtoEmbarque
        {
            /// <summary>
            /// Three members describe the Pacific coast under different codes, so a numeric suffix
            /// keeps their names unique.
            /// </summary>
            COSTA_DEL_PACIFICO = 112,

            /// <summary>
            /// Each member here has an explicit value, so the gaps between codes, such as 119, are
            /// left unnamed and a cast of such a number gives a value that Enum.IsDefined rejects.
            /// </summary>
            HALIFAX = 113,

            VANCOUVER = 114,

            SAINT_JOHN = 115,

            TORONTO = 116,

            OTROS_PUERTOS_CANADA = 117,

            BAYSIDE = 118,

            PORT_CARTIES = 120,

            COSTA_DEL_ATLANTICO = 121,

            PUERTOS_DEL_GOLFO_ME = 122,

            COSTA_DEL_PACIFICO2 = 123,

            QUEBEC = 124,

            PRINCE_RUPERT = 125,

            HAMILTON = 126,

            BOSTON = 131,

            NEW_HAVEN = 132,

            BRIDGEPORT = 133,

            NEW_YORK = 134,

            FILADELFIA = 135,

            BALTIMORE = 136,

            NORFOLK = 137,

            CHARLESTON = 139,

            SAVANAH = 140,

            MIAMI = 141,

            EVERGLADES = 142,

            JACKSONVILLE = 143,

            PALM_BEACH = 145,

            BATON_ROUGE = 146,

            COLUMBRES = 147,

            PITTSBURGH = 148,

            DULUTH = 149,

            MILWAUKEE = 150,

            TAMPA = 151,

            PENSACOLA = 152,

            MOBILE = 153,

            NEW_ORLEANS = 154,

            PORT_ARTHUR = 155,

            GALVESTON = 156,

            CORPUS_CRISTI = 157,

            BROWNSVILLE = 158,

            HOUSTON = 159,

            OAKLAND = 160,

            STOCKTON = 161,

            SEATTLE = 171,

            PORTLAND = 172,

            SAN_FRANCISCO = 173,

            LOS_ANGELES = 174,

            LONG_BEACH = 175,

            SAN_DIEGO = 176,

            OTROS_PUERTOS_EEUU = 180,

            /// <summary>
            /// Values are not grouped by where their names fall: LOS_VILOS is 199 and PATACHE to
            /// TRES_PUENTES are 204 to 209, all lying between OTROS_PUERTOS_EEUU at 180 and
            /// OTROS_PUERTOS_MEXICO at 210.
            /// </summary>
            LOS_VILOS = 199,

            PATACHE = 204,

            CALBUCO = 205,

            MICHILLA = 206,

            PUERTO_ANGAMOS = 207,

            POSEIDON = 208,

            TRES_PUENTES = 209,

            OTROS_PUERTOS_MEXICO = 210,

            TAMPICO = 211,

            COSTA_DEL_PACIFICO3 = 212,

            VERACRUZ = 213,

            COATZACOALCOS = 214,

            GUAYMAS = 215,

            MAZATLAN = 216,

            MANZANILLO = 217,

            ACAPULCO = 218,

            GOLFO_DE_MEXICO_OTRO = 219,

            ALTAMIRA = 220,

            CRISTOBAL = 221,

            BALBOA = 222,

            COLON = 223,

            OTROS_PTOS_PANAMA = 224,

            OTROS_PTOS_COLOMBIA = 231,

            BUENAVENTURA = 232,

            BARRANQUILLA = 233,

            OTROS_PTOS_ECUADOR = 241,

            GUAYAQUIL = 242,

            OTROS_PTOS_DE_PERU = 251,

            CALLAO = 252,

            ILO = 253,

            IQUITOS = 254,

            OTROS_PTOSARGENTINA = 261,

            BUENOS_AIRES = 262,

            NECOCHEA = 263,

            MENDOZA = 264,

            CORDOBA = 265,

            BAHIA_BLANCA = 266,

            COMODORO_RIVADAVIA = 267,

            PUERTO_MADRYN = 268,

            MAR_DEL_PLATA = 269,

            ROSARIO = 270,

            OTROS_PTOSURUGUAY = 271,

            MONTEVIDEO = 272,

            OTROS_PTOSVENEZUELA = 281,

            LA_GUAIRA = 282,

            MARACAIBO = 285,

            OTROS_PTOSBRASIL = 291,

            SANTOS = 292,

            RIO_DE_JANEIRO = 293,

            RIO_GRANDE_DEL_SUR = 294,

            PARANAGUA = 295,

            SAO_PAULO = 296,

            SALVADOR = 297,

            OTROS_ANTHOLANDESA = 301,

            CURAZAO = 302,

            OTROS_PTOSAMERICA = 399,

            SHANGAI = 411,

            DAIREN = 412,

            OTROS_PTOSDE_CHINA = 413,

            OTROS_PUERT_COREA_N = 420,

            NAMPO = 421,

            BUSAN = 422,

            OTROS_PTOS_COREA_S = 423,

            MANILA = 431,

            OTROS_PTOSFILIPINAS = 432,

            OTROS_PTOSJAPONESES = 441,

            OSAKA = 442,

            KOBE = 443,

            YOKOHAMA = 444,

            NAGOYA = 445,

            SHIMIZUI = 446,

            MOJI = 447,

            YAWATA = 448,

            FUKUYAMA = 449,

            KAOHSIUNG = 451,

            KEELUNG = 452,

            OTROS_PTOSTAIWAN = 453,

            KARHG_ISLAND = 461,

            OTROS_PTOIRAN_NO_ES = 462,

            CALCUTA = 471,

            OTROS_PTOS_DE_INDIA = 472,

            CHALNA = 481,

            OTROS_PTOBANGLADESH = 482,

            OTROS_PTOSINGAPURE = 491,

            /// <summary>
            /// HONG_KONG is also a CodPais member, with value 342; the two enums are distinct
            /// types, so converting one to the other through its number gives an unrelated member.
            /// </summary>
            HONG_KONG = 492,

            OTROS_PTOASIATICOS = 499,

            CONSTANZA = 511,

            OTROS_PTODE_RUMANIA = 512,

            VARNA = 521,

            OTROS_PTOS_BULGARIA = 522,

            BELGRADO = 533,

            OTROS_PUERTOS_DE_SER = 534,

            PODGORITSA = 535,

            OTROS_PUERTOS_DE_MON = 536,

            OTROS_PUERTOS_DE_CRO = 537,

            RIJEKA = 538,

            OTROS_PTOSDE_ITALIA = 541,

            GENOVA = 542,

            LIORNA_LIVORNO = 543,

            NAPOLES = 544,

            SALERNO = 545,

            AUGUSTA = 546,

            SAVONA = 547,

            OTROS_PTOSFRANCIA = 551,

            LA_PALLICE = 552,

            LE_HAVRE = 553,

            MARSELLA = 554,

            BURDEOS = 555,

            CALAIS = 556,

            BREST = 557,

            RUAN = 558,

            OTROS_PTOSESPANA = 561,

            CADIZ = 562,

            BARCELONA = 563,

            BILBAO = 564,

            HUELVA = 565,

            SEVILLA = 566,

            TARRAGONA = 567,

            ALGECIRAS = 568,

            VALENCIA = 569,

            LIVERPOOL = 571,

            LONDRES = 572,

            ROCHESTER = 573,

            ETEN_SALVERRY = 574,

            OTROS_PTOSINGLATERR = 576,

            DOVER = 577,

            PLYMOUTH = 578,

            HELSINKI = 581,

            OTROS_PTOSFINLANDIA = 582,

            HANKO = 583,

            KEMI = 584,

            KOKKOLA = 585,

            KOTKA = 586,

            OULO = 587,

            PIETARSAARI = 588,

            PORI = 589,

            BREMEN = 591,

            HAMBURGO = 592,

            NUREMBERG = 593,

            FRANKFURT = 594,

            DUSSELDORF = 595,

            OTROS_PTOSALEMANIA = 596,

            CUXHAVEN = 597,

            ROSTOCK = 598,

            OLDENBURG = 599,

            AMBERES = 601,

            OTROS_PTOBELGICA = 602,

            ZEEBRUGGE = 603,

            GHENT = 604,

            OOSTENDE = 605,

            LISBOA = 611,

            OTROSS_PTOSPORTUGAL = 612,

            SETUBAL = 613,

            AMSTERDAM = 621,

            ROTTERDAM = 622,

            OTROS_PTOSHOLANDA = 623,

            GOTEMBURGO = 631,

            OTROS_PTOSSUECIA = 632,

            MALMO = 633,

            HELSIMBORG = 634,

            KALMAR = 635,

            AARHUS = 641,

            COPENHAGEN = 642,

            OTROS_PTOSDINAMARCA = 643,

            AALBORG = 644,

            ODENSE = 645,

            OSLO = 651,

            OTROS_PTO_NORUEGA = 652,

            STAVANGER = 653,

            OTROS_PTOSEUROPA = 699,

            DURBAM = 711,

            CIUDAD_DEL_CABO = 712,

            OTROS_PTOSUDAFFRICA = 713,

            SALDANHA = 714,

            PORT_ELIZABETH = 715,

            MOSSEL_BAY = 716,

            EAST_LONDON = 717,

            OTROS_PTODE_AFRICA = 799,

            SIDNEY = 811,

            FREMANTLE = 812,

            OTROS_PTOSAUSTRALIA = 813,

            ADELAIDA = 814,

            DARWIN = 815,

            GERALDTON = 816,

            OTROS_PTOS_OCEANIA = 899,

            RANCHO_COMB_LUBRIC = 900,

            ARICA = 901,

            IQUIQUE = 902,

            ANTOFAGASTA = 903,

            COQUIMBO = 904,

            VALPARAISO = 905,

            SAN_ANTONIO = 906,

            TALCAHUANO = 907,

            SAN_VICENTE = 908,

            LIRQUEN = 909,

            PUERTO_MONTT = 910,

            CHACABUCO_PTOAYSEN = 911,

            PUNTA_ARENAS = 912,

            PATILLOS = 913,

            TOCOPILLA = 914,

            MEJILLONES = 915,

            TALTAL = 916,

            CHANARAL_BARQUITO = 917,

            CALDERA = 918,

            CALDERILLA = 919,

            HUASCO_GUACOLDA = 920,

            QUINTERO = 921,

            JUAN_FERNANDEZ = 922,

            CONSTUTUCION = 923,

            TOME = 924,

            PENCO = 925,

            CORONEL = 926,

            LOTA = 927,

            LEBU = 928,

            ISLA_DE_PASCUA = 929,

            CORRAL = 930,

            ANCUD = 931,

            CASTRO = 932,

            QUELLON = 933,

            CHAITEN = 934,

            TORTEL = 935,

            NATALES = 936,

            GUARELLO = 937,

            PUERTO_ANDINO = 938,

            PERCY = 939,

            CLARENCIA = 940,

            GREGORIO = 941,

            CABO_NEGRO = 942,

            PUERTO_WILLIAMS = 943,

            TERANTARTICO_CHILEN = 944,

            AEROP_CARRIEL_SUR = 945,

            GUAYACAN = 946,

            PASO_PEHUENCHE = 947,

            VENTANAS = 948,

            PINO_HACHADO_LIUCURA = 949,

            CALETA_COLOSO = 950,

            AGUAS_NEGRAS = 951,

            ZONA_FRANCA_IQUIQUE = 952,

            ZONA_FRANCA_PTA_AREN = 953,

            RIO_MAYER = 954,

            RIO_MOSCO = 955,

            VISVIRI = 956,

            CHACALLUTA = 957,

            CHUNGARA = 958,

            COLCHANE = 959,

            ABRA_DE_NAPA = 960,

            OLLAGUE = 961,

            SAN_PEDRO_DE_ATACAMA = 962,

            SOCOMPA = 963,

            /// <summary>
            /// SAN_FRANCISCO2 is 964 while SAN_FRANCISCO is 173; the suffix only keeps the two
            /// identifiers apart and plays no part in the code.
            /// </summary>
            SAN_FRANCISCO2 = 964,

            LOS_LIBERTADORES = 965,

            MAHUIL_MALAL = 966,

            CARDENAL_SAMORE = 967,

            PEREZ_ROSALES = 968,

            FUTALEUFU = 969,

            PALENA_CARRENLEUFU = 970,

            PANGUIPULLI = 971,

            HUAHUM = 972,

            LAGO_VERDE = 973,

            APPELEG = 974,

            PAMPA_ALTA = 975,

            HUEMULES = 976,

            CHILE_CHICO = 977,

            BAKER = 978,

            DOROTEA = 979,

            CASAS_VIEJAS = 980,

            MONTE_AYMOND = 981,

            SAN_SEBASTIAN = 982,

            COYHAIQUE_ALTO = 983,

            TRIANA = 984,

            IBANEZ_PALAVICINI = 985,

            VILLA_OHIGGINS = 986,

            AEROPCHACALLUTA = 987,

            AEROPDIEGO_ARACENA = 988,

            AEROPCERRO_MORENO = 989,

            AEROPEL_TEPUAL = 990,

            AEROPCIDEL_CAMPO = 991,

            AEROPAMBENITEZ = 992,

            ARICA_TACNA = 994,

            ARICA_LA_PAZ = 995,

            /// <summary>
            /// ARICA_LA_PAZ at 995 is followed by 997 and 998, so 993 and 996 have no member in
            /// this block.
            /// </summary>
            OTROS_PTOS_CHILENOS = 997,

            /// <summary>
            /// Also 998, after OTROS_PTOS_CHILENOS at 997; codes here are not in name order.
            /// </summary>
            PASO_JAMA = 998,

        }

        /// <summary>
        /// Package-type codes; with no XmlEnum attribute, XmlSerializer writes the member name,
        /// while JSON and casts use the number.
        /// </summary>
        public enum CodTpoBultos
        {
            /// <summary>
            /// Numbers such as 6 to 9 and 14 to 15 have no member; a cast from one of them
            /// compiles, but Enum.IsDefined returns false for it.
            /// </summary>
            POLVO = 1,

            GRANOS = 2,

            NODULOS = 3,

            LIQUIDO = 4,

            GAS = 5,

            PIEZA = 10,

            TUBO = 11,

            CILINDRO = 12,

            ROLLO = 13,

            BARRA = 16,

            LINGOTE = 17,

            TRONCO = 18,

            BLOQUE = 19,

            ROLLIZO = 20,

            CAJON = 21,

            CAJA_DE_CARTON = 22,

            FARDO = 23,

            BAUL = 24,

            COFRE = 25,

            ARMAZON = 26,

            BANDEJA = 27,

            CAJAMADERA = 28,

            CAJALATA = 29,

            BOTELLAGAS = 31,

            BOTELLA = 32,

            JAULA = 33,

            BIDON = 34,

            JABA = 35,

            CESTA = 36,

            BARRILETE = 37,

            TONEL = 38,

            PIPA = 39,

            CAJANOESP = 40,

            JARRO = 41,

            FRASCO = 42,

            DAMAJUANA = 43,

            BARRIL = 44,

            TAMBOR = 45,

            CUNETE = 46,

            TARRO = 47,

            CUBO = 51,

            PAQUETE = 61,

            SACO = 62,

            MALETA = 63,

            BOLSA = 64,

            BALA = 65,

            RED = 66,

            SOBRE = 67,

            CONT20 = 73,

            CONT40 = 74,

            REEFER20 = 75,

            REEFER40 = 76,

            ESTANQUE = 77,

            CONTNOESP = 78,

            PALLET = 80,

            TABLERO = 81,

            LAMINA = 82,

            CARRETE = 83,

            AUTOMOTOR = 85,

            ATAUD = 86,

            MAQUINARIA = 88,

            PLANCHA = 89,

            ATADO = 90,

            BOBINA = 91,

            BULTONOESP = 93,

            SIN_BULTO = 98,

            /// <summary>
            /// The trailing comma after the last member is allowed by C# and changes no value.
            /// </summary>
            S_EMBALAR = 99,

        }

        /// <summary>
        /// Unit-of-measure codes used for tare and quantity; 0 is also the enum default, so an
        /// unset field reads as S_U_M.
        /// </summary>
        public enum CodUnidMedTara
        {
            S_U_M = 0,

            TMB = 1,

            QMB = 2,

            MKWH = 3,

            TMN = 4,

            KLT = 5,

            KN = 6,

            GN = 7,

            HL = 8,

            LT = 9,

            U = 10,

            DOC = 11,

            U_JGO_ = 12,

            MU = 13,

            MT = 14,

            MT2 = 15,

            MCUB = 16,

            PAR = 17,

            KNFC = 18,

            CARTON = 19,

            KWH = 20,

            /// <summary>
            /// No member takes 21 or 22, so BAR keeps its explicit 23 and M2_1MM its 24.
            /// </summary>
            BAR = 23,

            M2_1MM = 24,

        }

        /// <summary>
        /// Transport-route codes written as two-digit strings through XmlEnum; 2 and 3 are not
        /// defined.
        /// </summary>
        public enum CodViaTransp
        {
            /// <summary>
            /// Each value matches the number in its XmlEnum name, so the integer and the XML string
            /// agree; reading "02" or "03" into this enum makes XmlSerializer throw because no
            /// member maps to them.
            /// </summary>
            [XmlEnum(Name = "01")]
            MARITIMA_FLUVIAL_Y_LACUSTRE = 1,

            [XmlEnum(Name = "04")]
            AEREO = 4,

            [XmlEnum(Name = "05")]
            POSTAL = 5,

            [XmlEnum(Name = "06")]
            FERROVIARIO = 6,

            [XmlEnum(Name = "07")]
            CARRETERO_TERRESTRE = 7,

            [XmlEnum(Name = "08")]
            OLEODUCTOS_GASODUCTOS = 8,

            /// <summary>
            /// The member name contains an accented letter; it is valid in C#, and the written
            /// value is still "09".
            /// </summary>
            [XmlEnum(Name = "09")]
            TENDIDO_ELÉCTRICO = 9,

            [XmlEnum(Name = "10")]
            OTRA = 10,

            [XmlEnum(Name = "11")]
            COURIER_AEREO = 11

        }

        /// <summary>
        /// Export payment codes. Declaration order differs from numeric order, so CBOF follows
        /// ACRED and gets 12, which matches its XmlEnum name "12".
        /// </summary>
        public enum FmaPagExp
        {
            [XmlEnum(Name = "01")]
            COB1 = 1,

            [XmlEnum(Name = "11")]
            ACRED = 11,

            [XmlEnum(Name = "12")]
            CBOF,

            /// <summary>
            /// COBRANZA needs its explicit 2; without it, it would take 13 from CBOF and no longer
            /// match its XmlEnum name "02".
            /// </summary>
            [XmlEnum(Name = "02")]
            COBRANZA = 2,

            /// <summary>
            /// S_PAGO, ANTICIPO and ANT_COB hold 21, 32 and 50, the same numbers as their XmlEnum
            /// names, so every member in this enum writes the string form of its own value.
            /// </summary>
            [XmlEnum(Name = "21")]
            S_PAGO = 21,

            [XmlEnum(Name = "32")]
            ANTICIPO = 32,

            [XmlEnum(Name = "50")]
            ANT_COB = 50

        }
    }


    #region Clase Autorizacion XML Timbre
    /// <summary>
    /// Root of the folio-authorization XML file. Property names map to element names, so renaming a
    /// member breaks reading existing files.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    [Serializable()]
    [DesignerCategory("code")]
    public class AUTORIZACION
    {       

        /// <summary>
        /// Stays null until XmlSerializer reads a CAF child element or a caller sets it; nothing in
        /// this class creates it.
        /// </summary>
        private AUTORIZACIONCAF cAFField;

        /// <summary>
        /// Stored as raw element text; no parsing or key handling happens in this class.
        /// </summary>
        private string rSASKField;

        /// <summary>
        /// Holds the RSAPUBK element as raw text, handled the same way as RSASK.
        /// </summary>
        private string rSAPUBKField;

        
        /// <summary>
        /// XmlSerializer takes the element name from the property name, so this reads a child
        /// element called CAF and maps its content with AUTORIZACIONCAF.
        /// </summary>
        public AUTORIZACIONCAF CAF
        {
            get
            {
                return this.cAFField;
            }
            set
            {
                this.cAFField = value;
            }
        }

        /// <summary>
        /// An absent RSASK element leaves this property null after deserialization.
        /// </summary>
        public string RSASK
        {
            get
            {
                return this.rSASKField;
            }
            set
            {
                this.rSASKField = value;
            }
        }

        /// <summary>
        /// Like the other setters here, it stores whatever it is given; any check on the content
        /// has to happen in the code that uses the object.
        /// </summary>
        public string RSAPUBK
        {
            get
            {
                return this.rSAPUBKField;
            }
            set
            {
                this.rSAPUBKField = value;
            }
        }

    }
    /// <summary>
    /// The DataContract name CAF only affects data-contract serialization; XmlSerializer takes the
    /// element name from the CAF property of AUTORIZACION.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Runtime.Serialization.DataContractAttribute(Name = "CAF")]
    [Serializable()]
    [DesignerCategory("code")]
    public class AUTORIZACIONCAF
    {
        /// <summary>
        /// Null when the source XML has no DA element, so code that walks CAF.DA.RNG must handle a
        /// null at each step.
        /// </summary>
        private AUTORIZACIONCAFDA daField;

        private AUTORIZACIONCAFFRMA fRMAField;

        /// <summary>
        /// Filled from the version attribute on the CAF element, because the property below carries
        /// XmlAttribute.
        /// </summary>
        private string versionField;

        public AUTORIZACIONCAFDA DA
        {
            get
            {
                return this.daField;
            }
            set
            {
                this.daField = value;
            }
        }

        /// <summary>
        /// Maps the child element named FRMA; no parsing or checking of it happens in this class.
        /// </summary>
        public AUTORIZACIONCAFFRMA FRMA
        {
            get
            {
                return this.fRMAField;
            }
            set
            {
                this.fRMAField = value;
            }
        }

        /// <summary>
        /// Read from an attribute on the CAF element, not from a child element.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }
    }

    /// <summary>
    /// Holds the content of the DA element of a CAF; each property reads the child element of the
    /// same name, and AnonymousType keeps the class from appearing as a named type in a generated
    /// schema.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [Serializable()]
    [DesignerCategory("code")]
    public class AUTORIZACIONCAFDA
    {

        /// <summary>
        /// Element text kept as a string, with no format check when it is read.
        /// </summary>
        private string reField;

        private string rsField;

        /// <summary>
        /// Read as the DTEType enum, so a TD value with no matching member makes XmlSerializer
        /// throw during deserialization.
        /// </summary>
        private TalsaTo.SII.Model.DTE.DTEType tdField;

        /// <summary>
        /// Null unless the XML has an RNG element; when present it holds the folio range as read by
        /// AUTORIZACIONCAFDARNG.
        /// </summary>
        private AUTORIZACIONCAFDARNG rNGField;

        /// <summary>
        /// Kept as text and never parsed as a date here.
        /// </summary>
        private string faField;

        private AUTORIZACIONCAFDARSAPK rSAPKField;

        /// <summary>
        /// Parsed as a long, so an empty or non-numeric IDK element makes deserialization fail.
        /// </summary>
        private long iDKField;

        public string RE
        {
            get
            {
                return this.reField;
            }
            set
            {
                this.reField = value;
            }
        }

        public string RS
        {
            get
            {
                return this.rsField;
            }
            set
            {
                this.rsField = value;
            }
        }

        /// <summary>
        /// Because the property is a non-nullable enum, a missing TD element leaves it at the
        /// enum's zero value rather than null.
        /// </summary>
        public TalsaTo.SII.Model.DTE.DTEType TD
        {
            get
            {
                return this.tdField;
            }
            set
            {
                this.tdField = value;
            }
        }

        public AUTORIZACIONCAFDARNG RNG
        {
            get
            {
                return this.rNGField;
            }
            set
            {
                this.rNGField = value;
            }
        }

        public string FA
        {
            get
            {
                return this.faField;
            }
            set
            {
                this.faField = value;
            }
        }

        public AUTORIZACIONCAFDARSAPK RSAPK
        {
            get
            {
                return this.rSAPKField;
            }
            set
            {
                this.rSAPKField = value;
            }
        }

        /// <summary>
        /// A missing IDK element leaves this at 0, which cannot be told apart from an explicit 0 in
        /// the file.
        /// </summary>
        public long IDK
        {
            get
            {
                return this.iDKField;
            }
            set
            {
                this.iDKField = value;
            }
        }
    }

    /// <summary>
    /// Range D to H of the authorized folios; both are kept as strings, so numeric comparisons need
    /// an explicit parse.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [Serializable()]
    [DesignerCategory("code")]
    public class AUTORIZACIONCAFDARNG
    {

        /// <summary>
        /// Compared as strings, "9" sorts after "10" because '9' is greater than '1', so a folio
        /// check done without parsing would wrongly place 9 outside a range of 1 to 10.
        /// </summary>
        private string dField;

        private string hField;

        public string D
        {
            get
            {
                return this.dField;
            }
            set
            {
                this.dField = value;
            }
        }

        /// <summary>
        /// Nothing ties H to D, so a file in which H is below D is accepted exactly as read.
        /// </summary>
        public string H
        {
            get
            {
                return this.hField;
            }
            set
            {
                this.hField = value;
            }
        }
    }
    #endregion
}
