/*
 * Validates XML documents against XSD schemas read from an xsd folder beside the executing
 * assembly, with one public static method per kind of document. Each method fills an
 * XmlReaderSettings with schema files and compiles them. It then attaches a handler that appends
 * each warning or error to a local report, cResult, and clears isValid, and reads the input to its
 * end so the reader raises those events. Exceptions from schema loading or reading go into the
 * same report, which is handed back through OutString. IsValidDTE and the path-only
 * IsValidEnvioDTE overload also pass the XML they read to Valida and combine its answer with the
 * schema result.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;


namespace TalsaTo.Tools
    {
    public static partial class DTETools
    {
        
     
        /// <summary>
        /// Validates a receipts batch. When isPathFile is true, xmlFilePath goes to
        /// XmlReader.Create as a file path or URI; when false, it is the XML text itself. Returns
        /// true only when no setup exception, reading exception or validation event occurred, and
        /// then OutString is empty, because every append to cResult is paired with clearing
        /// isValid. Otherwise OutString holds one line per problem, in the order the problems were
        /// met.
        /// </summary>
        public static bool IsValidEnvioRecibos(string xmlFilePath, bool isPathFile, out string OutString)
        {
            // A null namespace makes Schemas.Add take the namespace from each schema file's own
            // targetNamespace attribute, so each file decides the namespace it covers.
            string cTargetNamespace = null;
            // The schema folder is located from the executing assembly's file location, not from
            // the current working directory, so the xsd files travel with the assembly.
            string rutaEnsamblado = System.Reflection.Assembly.GetExecutingAssembly().Location;
            // Path.Combine with a single argument returns it unchanged, so carpetaEnsamblado is just
            // the directory holding the executing assembly. The xsd folder must sit beside that
            // assembly.
            string carpetaEnsamblado = Path.Combine(Path.GetDirectoryName(rutaEnsamblado));
            // Both files must be loadable from these paths when the method runs; a missing or
            // unreadable file makes Schemas.Add throw, and the catch below records the message.
            string schemaFileName = Path.Combine(carpetaEnsamblado, @"xsd\EnvioRecibos_v10.xsd");
            string schemaFileName_recibos = Path.Combine(carpetaEnsamblado, @"xsd\Recibos_v10.xsd");
      
            // isValid starts true and only ever moves to false: each handler event and each catch
            // clears it, and nothing sets it back.
            bool isValid = true;
            // cResult is captured by the handler delegate below, so messages raised while
            // Reader.Read() runs land in this same local; the handler and the catch blocks thereby
            // build one combined report.
            string cResult = "";
            OutString = "";

            // A fresh settings object per call keeps schemas and handlers from one call out of the
            // next.
            var settings = new System.Xml.XmlReaderSettings();

            // Set the validation settings.
            try
            {
                // With CloseInput true, closing the reader also closes the StringReader it wraps
                // when the input is XML text.
                settings.CloseInput = true;
                // Schemas.Add loads and parses the file at once. If it throws, every later line in
                // this try is skipped, including ValidationType and the handler, so the read below
                // then checks only well-formedness while isValid is already false.
                settings.Schemas.Add(cTargetNamespace, schemaFileName);
                settings.Schemas.Add(cTargetNamespace, schemaFileName_recibos);
                // Compile resolves includes and imports between the added schemas up front. An
                // exception thrown here, or by a schema file that cannot be loaded, is recorded as
                // an error by the catch below, and reading still runs with whatever was configured.
                settings.Schemas.Compile();
                // ValidationType.Schema makes the reader check each node against the compiled set
                // as it reads; without it the reader only checks that the XML is well-formed.
                settings.ValidationType = System.Xml.ValidationType.Schema;
                // With a handler attached, the reader reports validation problems through this
                // delegate instead of throwing, so reading goes on past the first problem and all
                // of them are collected. Example: two invalid elements leave cResult with two
                // lines, each "ERROR: " plus the message plus a newline, and isValid false.
                settings.ValidationEventHandler += delegate (object sender, System.Xml.Schema.ValidationEventArgs e)
                {
                    // The reader raises warning events only when ValidationFlags include
                    // ReportValidationWarnings, which these settings leave at the default. A
                    // warning that does arrive counts as a failure just like an error.
                    if (e.Severity == System.Xml.Schema.XmlSeverityType.Warning)
                    {
                        cResult = cResult + "WARNING: " + e.Message + System.Environment.NewLine;
                        // Each problem is also echoed to the console, separately from the text
                        // returned through OutString.
                        System.Console.Write("WARNING: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                    else if (e.Severity == System.Xml.Schema.XmlSeverityType.Error)
                    {
                        cResult = cResult + "ERROR: " + e.Message + System.Environment.NewLine;
                        System.Console.Write("ERROR: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                };
            }
            catch (Exception Ex)
            {
                // A failure while setting up the schemas is recorded but does not stop the method;
                // the input is still read.
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }

            // Declared outside the try so that the finally block can close it even when Create or
            // Read throws.
            System.Xml.XmlReader Reader = null;
     
            // Verifica que el Xml de la DTE cumple con el Schema.
            try
            {
              

                //pongo en cero el mensaje de error
                OutString = "";
                

                if (isPathFile)
                {
                    Reader = System.Xml.XmlReader.Create(xmlFilePath, settings);
                }
                else
                {
                    // StringReader wraps the XML text, so this branch reads no input file, though
                    // the schema files still come from disk.
                    Reader = System.Xml.XmlReader.Create(new System.IO.StringReader(xmlFilePath), settings);
                }

                // The empty body is needed: each Read advances one node and validation happens as
                // a side effect of reading, so the whole document must be consumed for every node
                // to be checked.
                while (Reader.Read())
                {
                }
            }
            catch (System.Xml.XmlException Ex)
            {
                // XmlException means the input is not well-formed or could not be parsed. Reading
                // stops there, so nodes after that point are never validated.
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            catch (System.Xml.Schema.XmlSchemaException Ex)
            {
                System.Console.WriteLine(Ex.Message);
                // Each catch appends to the report rather than replacing it, so validation events
                // raised before the failure stay in OutString.
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            catch (Exception Ex)
            {
                // Any other exception ends up here, for example a file that cannot be found or
                // opened when isPathFile is true.
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            finally
            {
                // The finally runs on both the normal path and the exception path, so OutString
                // always receives the full report before the method returns.
                OutString = cResult;//Deja el resultado en el validado, para leerlo de una forma mas rapida
                // Reader is null when Create itself threw. Closing it also releases the file or
                // StringReader it was reading from.
                if (Reader != null) Reader.Close();
                settings = null;
                Reader = null;
            }
           
            // The result reflects schema validation only; no other check is applied in this
            // method.
            return isValid;

        }
        /// <summary>
        /// Validates against the AEC schema together with the signature and receipts schemas. The
        /// isPathFile switch, the report format and the meaning of the return value are the same as
        /// in IsValidEnvioRecibos.
        /// </summary>
        public static bool IsValidAEC(string xmlFilePath, bool isPathFile, out string OutString)
        {
            // Given explicitly, this namespace must equal the targetNamespace of each schema added
            // under it, or Add throws. Such an exception is recorded as an error by the catch below.
            string cTargetNamespace = @"http://www.sii.cl/SiiDte";
            string rutaEnsamblado = System.Reflection.Assembly.GetExecutingAssembly().Location;
            // All three paths are built from the assembly's directory; each file must exist there
            // or its Add call throws.
            string schemaFileName = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\AEC_v10.xsd");
            string schemaFileName1 = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\xmldsignature_v10.xsd");
            string schemaFileName2 = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\Recibos_v10.xsd");

            bool isValid = true;
            string cResult = "";
            OutString = "";

            var settings = new System.Xml.XmlReaderSettings();

            // Set the validation settings.
            try
            {
                settings.CloseInput = true;
                // The AEC and receipts schemas are both registered under cTargetNamespace, so both
                // files have to declare that namespace.
                settings.Schemas.Add(cTargetNamespace, schemaFileName);
                // The signature schema is registered under its own namespace, so that file must
                // declare it as its targetNamespace for Add to accept it.
                settings.Schemas.Add("http://www.w3.org/2000/09/xmldsig#", schemaFileName1);
                settings.Schemas.Add(cTargetNamespace, schemaFileName2);
                // Compile runs after all three Add calls, so references between the three files
                // are resolved within one set.
                settings.Schemas.Compile();
                settings.ValidationType = System.Xml.ValidationType.Schema;
                // Messages from this handler carry no line or position, only the severity prefix
                // and the reader's message.
                settings.ValidationEventHandler += delegate (object sender, System.Xml.Schema.ValidationEventArgs e)
                {
                    if (e.Severity == System.Xml.Schema.XmlSeverityType.Warning)
                    {
                        cResult = cResult + "WARNING: " + e.Message + System.Environment.NewLine;
                        System.Console.Write("WARNING: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                    else if (e.Severity == System.Xml.Schema.XmlSeverityType.Error)
                    {
                        cResult = cResult + "ERROR: " + e.Message + System.Environment.NewLine;
                        System.Console.Write("ERROR: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                };
            }
            catch (Exception Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }

            System.Xml.XmlReader Reader = null;

            // Verifica que el Xml de la DTE cumple con el Schema.
            try
            {
                //pongo en cero el mensaje de error
                OutString = "";


                if (isPathFile)
                {
                    // With isPathFile true, the string goes to Create as a path or URI; with
                    // false, it is treated as XML text.
                    Reader = System.Xml.XmlReader.Create(xmlFilePath, settings);
                }
                else
                {
                    Reader = System.Xml.XmlReader.Create(new System.IO.StringReader(xmlFilePath), settings);
                }

                // Reading to the end drives validation over the whole document.
                while (Reader.Read())
                {
                }
            }
            catch (System.Xml.XmlException Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            catch (System.Xml.Schema.XmlSchemaException Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            catch (Exception Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            finally
            {
                // The finally hands back the combined report on every path, including when an
                // exception ended the read.
                OutString = cResult;//Deja el resultado en el validado, para leerlo de una forma mas rapida
                if (Reader != null) Reader.Close();
                settings = null;
                Reader = null;
            }

            return isValid;
        }
        /// <summary>
        /// Builds the paths for the EnvioBOLETA and signature schemas and then follows the same
        /// steps as IsValidEnvioRecibos.
        /// </summary>
        public static bool IsValidBoleta(string xmlFilePath, bool isPathFile, out string OutString)
        {
            string cTargetNamespace = @"http://www.sii.cl/SiiDte";
            string rutaEnsamblado = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string schemaFileName = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\EnvioBOLETA_v11.xsd");
            string schemaFileName1 = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\xmldsignature_v10.xsd");

            bool isValid = true;
            string cResult = "";
            OutString = "";

            var settings = new System.Xml.XmlReaderSettings();

            // Set the validation settings.
            try
            {
                settings.CloseInput = true;
                // This is the only Add call here, so the set holds the signature schema alone,
                // under the xmldsig namespace, and the reader has declarations for that namespace
                // only.
                settings.Schemas.Add("http://www.w3.org/2000/09/xmldsig#", schemaFileName1);
                // With one schema in the set, Compile can only resolve references that file makes
                // itself or imports.
                settings.Schemas.Compile();
                settings.ValidationType = System.Xml.ValidationType.Schema;
                settings.ValidationEventHandler += delegate (object sender, System.Xml.Schema.ValidationEventArgs e)
                {
                    if (e.Severity == System.Xml.Schema.XmlSeverityType.Warning)
                    {
                        cResult = cResult + "WARNING: " + e.Message + System.Environment.NewLine;
                        System.Console.Write("WARNING: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                    else if (e.Severity == System.Xml.Schema.XmlSeverityType.Error)
                    {
                        cResult = cResult + "ERROR: " + e.Message + System.Environment.NewLine;
                        System.Console.Write("ERROR: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                };
            }
            catch (Exception Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }

            System.Xml.XmlReader Reader = null;

            // Verifica que el Xml de la DTE cumple con el Schema.
            try
            {
                //pongo en cero el mensaje de error
                OutString = "";


                if (isPathFile)
                {
                    // Path or URI input when isPathFile is true; otherwise the XML text itself,
                    // read further down through a StringReader.
                    Reader = System.Xml.XmlReader.Create(xmlFilePath, settings);
                }
                else
                {
                    Reader = System.Xml.XmlReader.Create(new System.IO.StringReader(xmlFilePath), settings);
                }

                // The whole document is read so that every node passes through the validating
                // reader.
                while (Reader.Read())
                {
                }
            }
            catch (System.Xml.XmlException Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            catch (System.Xml.Schema.XmlSchemaException Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            catch (Exception Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            finally
            {
                // OutString gets the combined report on every path; it is empty only when isValid
                // stayed true.
                OutString = cResult;//Deja el resultado en el validado, para leerlo de una forma mas rapida
                if (Reader != null) Reader.Close();
                settings = null;
                Reader = null;
            }

            return isValid;
        }

        /// <summary>
        /// Validates against the EnvioBOLETA schema alone, registered under the explicit namespace
        /// in cTargetNamespace; otherwise the flow matches IsValidEnvioRecibos.
        /// </summary>
        public static bool IsValidBoletaDoc(string xmlFilePath, bool isPathFile, out string OutString)
        {
            string cTargetNamespace = @"http://www.sii.cl/SiiDte";
            string rutaEnsamblado = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string schemaFileName = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\EnvioBOLETA_v11.xsd");
            string schemaFileName1 = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\xmldsignature_v10.xsd");

            bool isValid = true;
            string cResult = "";
            OutString = "";

            var settings = new System.Xml.XmlReaderSettings();

            // Set the validation settings.
            try
            {
                settings.CloseInput = true;
                // Because the namespace is given explicitly, the EnvioBOLETA file must declare
                // that same targetNamespace, or Add throws and the catch records it.
                settings.Schemas.Add(cTargetNamespace, schemaFileName);
                // Anything the EnvioBOLETA schema imports has to be resolvable from that file's
                // own references, since nothing else is added to the set.
                settings.Schemas.Compile();
                settings.ValidationType = System.Xml.ValidationType.Schema;
                settings.ValidationEventHandler += delegate (object sender, System.Xml.Schema.ValidationEventArgs e)
                {
                    if (e.Severity == System.Xml.Schema.XmlSeverityType.Warning)
                    {
                        cResult = cResult + "WARNING: " + e.Message + System.Environment.NewLine;
                        System.Console.Write("WARNING: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                    else if (e.Severity == System.Xml.Schema.XmlSeverityType.Error)
                    {
                        cResult = cResult + "ERROR: " + e.Message + System.Environment.NewLine;
                        System.Console.Write("ERROR: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                };
            }
            catch (Exception Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }

            System.Xml.XmlReader Reader = null;

            // Verifica que el Xml de la DTE cumple con el Schema.
            try
            {
                //pongo en cero el mensaje de error
                OutString = "";

                if (isPathFile)
                {
                    Reader = System.Xml.XmlReader.Create(xmlFilePath, settings);
                }
                else
                {
                    // The XML text is wrapped in a StringReader; CloseInput set above means Close
                    // in the finally also closes it.
                    Reader = System.Xml.XmlReader.Create(new System.IO.StringReader(xmlFilePath), settings);
                }

                // Validation events are raised while this loop runs, so the report fills up here.
                while (Reader.Read())
                {
                }
            }
            catch (System.Xml.XmlException Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            catch (System.Xml.Schema.XmlSchemaException Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            catch (Exception Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            finally
            {
                // The finally passes the report back even when an exception stopped the read
                // partway.
                OutString = cResult;//Deja el resultado en el validado, para leerlo de una forma mas rapida
                if (Reader != null) Reader.Close();
                settings = null;
                Reader = null;
            }

            return isValid;
        }
        /// <summary>
        /// Validates against the EnvioBOLETA schema, with its namespace taken from the file itself,
        /// following the same read, collect and report steps as the methods above.
        /// </summary>
        public static bool IsValidCAF(string xmlFilePath, bool isPathFile, out string OutString)
        {
            string cTargetNamespace = null;
            string rutaEnsamblado = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string schemaFileName = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\EnvioBOLETA_v11.xsd");
         

            bool isValid = true;
            string cResult = "";
            OutString = "";

            var settings = new System.Xml.XmlReaderSettings();

            // Set the validation settings.
            try
            {
                settings.CloseInput = true;
                // The null namespace accepts whatever targetNamespace the file declares, so this
                // call succeeds as long as the file loads and parses.
                settings.Schemas.Add(cTargetNamespace, schemaFileName);
                settings.Schemas.Compile();
                settings.ValidationType = System.Xml.ValidationType.Schema;
                settings.ValidationEventHandler += delegate (object sender, System.Xml.Schema.ValidationEventArgs e)
                {
                    if (e.Severity == System.Xml.Schema.XmlSeverityType.Warning)
                    {
                        cResult = cResult + "WARNING: " + e.Message + System.Environment.NewLine;
                        System.Console.Write("WARNING: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                    else if (e.Severity == System.Xml.Schema.XmlSeverityType.Error)
                    {
                        cResult = cResult + "ERROR: " + e.Message + System.Environment.NewLine;
                        System.Console.Write("ERROR: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                };
            }
            catch (Exception Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }

            System.Xml.XmlReader Reader = null;

            // Verifica que el Xml de la DTE cumple con el Schema.
            try
            {
                //pongo en cero el mensaje de error
                OutString = "";


                if (isPathFile)
                {
                    // A path or URI is opened by the reader itself; with CloseInput set, Close in
                    // the finally releases it.
                    Reader = System.Xml.XmlReader.Create(xmlFilePath, settings);
                }
                else
                {
                    Reader = System.Xml.XmlReader.Create(new System.IO.StringReader(xmlFilePath), settings);
                }

                // Every node must be read for the schema checks to cover the whole input.
                while (Reader.Read())
                {
                }
            }
            catch (System.Xml.XmlException Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            catch (System.Xml.Schema.XmlSchemaException Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            catch (Exception Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            finally
            {
                // Same hand-back rule as above: OutString is empty exactly when the method returns
                // true.
                OutString = cResult;//Deja el resultado en el validado, para leerlo de una forma mas rapida
                if (Reader != null) Reader.Close();
                settings = null;
                Reader = null;
            }

            return isValid;
        }
        /// <summary>
        /// Validates a boleta batch against the EnvioBOLETA and signature schemas, both with
        /// namespaces read from their files. It differs from IsValidEnvioRecibos in that each
        /// message from the handler also carries the line and position the reader reported.
        /// </summary>
        public static bool IsValidEnvioBoleta(string xmlFilePath, bool isPathFile, out string OutString)
        {
            string cTargetNamespace = null;
            string rutaEnsamblado = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string carpetaEnsamblado = Path.Combine(Path.GetDirectoryName(rutaEnsamblado));
            string schemaFileName = Path.Combine(carpetaEnsamblado, @"xsd\EnvioBOLETA_v11.xsd");
            // The signature schema sits in the same xsd folder as the other files.
            string schemaFileName_sig = Path.Combine(carpetaEnsamblado, @"xsd\xmldsignature_v10.xsd");

            bool isValid = true;
            string cResult = "";
            OutString = "";

            var settings = new System.Xml.XmlReaderSettings();

            // Set the validation settings.
            try
            {
                settings.CloseInput = true;
 
                // Both files are added with a null namespace, so each contributes the namespace it
                // declares, and the two can differ.
                settings.Schemas.Add(cTargetNamespace,schemaFileName);
                settings.Schemas.Add(cTargetNamespace, schemaFileName_sig);
                settings.Schemas.Compile();
                settings.ValidationType = System.Xml.ValidationType.Schema;
                settings.ValidationEventHandler += delegate (object sender, System.Xml.Schema.ValidationEventArgs e)
                {
                    if (e.Severity == System.Xml.Schema.XmlSeverityType.Warning)
                    {
                        cResult = cResult + "WARNING: " + e.Message + " LINE:" + e.Exception.LineNumber.ToString() + "," + e.Exception.LinePosition.ToString() + System.Environment.NewLine;
                        System.Console.Write("WARNING: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                    else if (e.Severity == System.Xml.Schema.XmlSeverityType.Error)
                    {
                        // Errors use the same layout with the "ERROR: " prefix, so a caller can
                        // parse both kinds of line the same way.
                        cResult = cResult + "ERROR: " + e.Message + " LINE:" + e.Exception.LineNumber.ToString() + "," + e.Exception.LinePosition.ToString() + System.Environment.NewLine;
                        System.Console.Write("ERROR: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                };
            }
            catch (Exception Ex)
            {
                // Setup exceptions are written without line or position, because they come from
                // loading schema files, not from the input.
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }

            System.Xml.XmlReader Reader = null;

            // Verifica que el Xml de la DTE cumple con el Schema.
            try
            {
                //pongo en cero el mensaje de error
                OutString = "";


                if (isPathFile)
                {
                    Reader = System.Xml.XmlReader.Create(xmlFilePath, settings);
                }
                else
                {
                    // When isPathFile is false, line numbers in the messages refer to lines within
                    // this string.
                    Reader = System.Xml.XmlReader.Create(new System.IO.StringReader(xmlFilePath), settings);
                }

                // Reading to the end lets the handler record every problem and its position.
                while (Reader.Read())
                {
                }
            }
            catch (System.Xml.XmlException Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            catch (System.Xml.Schema.XmlSchemaException Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            catch (Exception Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            finally
            {
                // The finally returns the report with any line and position details it collected.
                OutString = cResult;//Deja el resultado en el validado, para leerlo de una forma mas rapida
                if (Reader != null) Reader.Close();
                settings = null;
                Reader = null;
            }

            return isValid;
        }
        /// <summary>
        /// Validates against the ConsumoFolio schema together with the SiiTypes and signature
        /// schemas, all three taking their namespaces from their own files.
        /// </summary>
        public static bool IsValidConsumoFolios(string xmlFilePath, bool isPathFile, out string OutString)
        {
            string cTargetNamespace = null;
            string rutaEnsamblado = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string schemaFileName = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\ConsumoFolio_v10.xsd");

            // The SiiTypes and signature files are loaded next to the main schema from the same
            // folder.
            string schemaFileName1 = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\SiiTypes_v10.xsd");
            string schemaFileName2 = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\xmldsignature_v10.xsd");

            bool isValid = true;
            string cResult = "";
            OutString = "";

            var settings = new System.Xml.XmlReaderSettings();

            // Set the validation settings.
            try
            {
                settings.CloseInput = true;
                // The three Add calls run in order, and an exception in any of them skips the
                // remaining ones along with ValidationType and the handler.
                settings.Schemas.Add(cTargetNamespace, schemaFileName);
                settings.Schemas.Add(cTargetNamespace, schemaFileName1);
                settings.Schemas.Add(cTargetNamespace, schemaFileName2);
                // Compile resolves the whole set at once; an error here is recorded in the same
                // way as a failed Add.
                settings.Schemas.Compile();
                settings.ValidationType = System.Xml.ValidationType.Schema;
                settings.ValidationEventHandler += delegate (object sender, System.Xml.Schema.ValidationEventArgs e)
                {
                    if (e.Severity == System.Xml.Schema.XmlSeverityType.Warning)
                    {
                        cResult = cResult + "WARNING: " + e.Message + System.Environment.NewLine;
                        System.Console.Write("WARNING: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                    else if (e.Severity == System.Xml.Schema.XmlSeverityType.Error)
                    {
                        cResult = cResult + "ERROR: " + e.Message + System.Environment.NewLine;
                        System.Console.Write("ERROR: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                };
            }
            catch (Exception Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }

            System.Xml.XmlReader Reader = null;

            // Verifica que el Xml de la DTE cumple con el Schema.
            try
            {
                //pongo en cero el mensaje de error
                OutString = "";


                if (isPathFile)
                {
                    // Path or URI input for isPathFile true; text input otherwise, through a
                    // StringReader.
                    Reader = System.Xml.XmlReader.Create(xmlFilePath, settings);
                }
                else
                {
                    Reader = System.Xml.XmlReader.Create(new System.IO.StringReader(xmlFilePath), settings);
                }

                // The reader validates as it goes, so the whole input is read.
                while (Reader.Read())
                {
                }
            }
            catch (System.Xml.XmlException Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            catch (System.Xml.Schema.XmlSchemaException Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            catch (Exception Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            finally
            {
                // The report reaches the caller through OutString on every path.
                OutString = cResult;//Deja el resultado en el validado, para leerlo de una forma mas rapida
                if (Reader != null) Reader.Close();
                settings = null;
                Reader = null;
            }

            return isValid;
        }
        /// <summary>
        /// Validates against the LibroBOLETA schema, with its namespace read from the file.
        /// Messages from the handler include line and position, in the same layout as
        /// IsValidEnvioBoleta.
        /// </summary>
        public static bool IsValidLibroBoletas(string xmlFilePath, bool isPathFile, out string OutString)
        {
            string cTargetNamespace = null;
            string rutaEnsamblado = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string schemaFileName = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\LibroBOLETA_v10.xsd");

            bool isValid = true;
            string cResult = "";
            OutString = "";

            var settings = new System.Xml.XmlReaderSettings();

            // Set the validation settings.
            try
            {
                settings.CloseInput = true;
                // One schema file forms the whole set here.
                settings.Schemas.Add(cTargetNamespace, schemaFileName);
                settings.Schemas.Compile();
                settings.ValidationType = System.Xml.ValidationType.Schema;
                settings.ValidationEventHandler += delegate (object sender, System.Xml.Schema.ValidationEventArgs e)
                {
                    if (e.Severity == System.Xml.Schema.XmlSeverityType.Warning)
                    {
                        cResult = cResult + "WARNING: " + e.Message + " LINE:" + e.Exception.LineNumber.ToString() + "," + e.Exception.LinePosition.ToString() + System.Environment.NewLine;
                        System.Console.Write("WARNING: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                    else if (e.Severity == System.Xml.Schema.XmlSeverityType.Error)
                    {
                        cResult = cResult + "ERROR: " + e.Message + " LINE:" + e.Exception.LineNumber.ToString() + "," + e.Exception.LinePosition.ToString() + System.Environment.NewLine;
                        System.Console.Write("ERROR: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                };
            }
            catch (Exception Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }

            System.Xml.XmlReader Reader = null;

            // Verifica que el Xml de la DTE cumple con el Schema.
            try
            {
                //pongo en cero el mensaje de error
                OutString = "";


                if (isPathFile)
                {
                    Reader = System.Xml.XmlReader.Create(xmlFilePath, settings);
                }
                else
                {
                    // Text input is wrapped in a StringReader; positions in messages then refer to
                    // that string.
                    Reader = System.Xml.XmlReader.Create(new System.IO.StringReader(xmlFilePath), settings);
                }

                // The whole document is read so that every node is checked.
                while (Reader.Read())
                {
                }
            }
            catch (System.Xml.XmlException Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            catch (System.Xml.Schema.XmlSchemaException Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            catch (Exception Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }
            finally
            {
                // The finally hands back the combined report, whether the read finished or an
                // exception stopped it.
                OutString = cResult;//Deja el resultado en el validado, para leerlo de una forma mas rapida
                if (Reader != null) Reader.Close();
                settings = null;
                Reader = null;
            }

            return isValid;
        }
        /// <summary>
        /// Validates one DTE read from a path or URI, with no text-input mode. Schema events are
        /// collected as in the other methods; the captured XML is then converted and passed to
        /// Valida, and the result is true only when both checks pass. On the exception paths it
        /// returns false and reports only that exception's message.
        /// </summary>
        public static bool IsValidDTE(string xmlFilePath, out string OutString)
        {
            // The DTE and SiiTypes schemas are registered under this namespace and must declare
            // it; the signature schema gets its own namespace in the third Add call.
            string cTargetNamespace = @"http://www.sii.cl/SiiDte";
            string rutaEnsamblado = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string schemaFileName = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\DTE_v10.xsd");
       
            string schemaFileName1 = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\SiiTypes_v10.xsd");
            string schemaFileName2 = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\xmldsignature_v10.xsd");

            bool isValid = true;
            string cResult = "";
            OutString = "";

            var settings = new System.Xml.XmlReaderSettings();

            // Set the validation settings.
            try
            {
                // An Add that throws skips the rest of this try, so the validating settings are
                // left unfinished and the catch below records the message.
                settings.Schemas.Add(cTargetNamespace, schemaFileName);
                settings.Schemas.Add(cTargetNamespace, schemaFileName1);
                settings.Schemas.Add("http://www.w3.org/2000/09/xmldsig#", schemaFileName2);
                settings.Schemas.Compile();
                settings.ValidationType = System.Xml.ValidationType.Schema;
                settings.ValidationEventHandler += delegate (object sender, System.Xml.Schema.ValidationEventArgs e)
                {
                    if (e.Severity == System.Xml.Schema.XmlSeverityType.Warning)
                    {
                        cResult = cResult + "WARNING: " + e.Message + System.Environment.NewLine;
                        System.Console.Write("WARNING: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                    else if (e.Severity == System.Xml.Schema.XmlSeverityType.Error)
                    {
                        cResult = cResult + "ERROR: " + e.Message + System.Environment.NewLine;
                        System.Console.Write("ERROR: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                };
            }
            catch (Exception Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }

            // Verifica que el Xml de la DTE cumple con el Schema.
            try
            {
                //pongo en cero el mensaje de error
                OutString = "";

                // The input is always opened as a path or URI.
                System.Xml.XmlReader Reader = System.Xml.XmlReader.Create(xmlFilePath, settings);
                string xml="";
                // Each pass advances the reader twice. Read moves to the next node; ReadOuterXml
                // returns the markup of the current element with its children (an empty string for
                // other node kinds) and moves past it. xml collects the markup of the nodes the
                // loop stops on, while schema validation covers everything the reader passes.
                while (Reader.Read())
                {
                    xml += Reader.ReadOuterXml();

                }
                
                // Valida runs only when some markup was captured; with an empty capture the result
                // rests on schema validation alone.
                if (xml!="")
                {
                    string result="";
                    // Task.Run runs the async check on a thread-pool thread, and Wait blocks until
                    // it ends. A failure inside Valida or ConvertToDTE arrives as an
                    // AggregateException, which the last catch records with that exception's
                    // message.
                    var task = Task.Run(async () => await Valida(ConvertToDTE(xml, out result)));
                    task.Wait();
                    // The DTE is valid only when both the schema and the signature hold.
                    isValid &= task.Result;
                }

                Reader.Close();
                // OutString holds only schema messages, so it can be empty while the method
                // returns false, when only the Valida check failed.
                OutString = cResult;

                return isValid;

            }
            // Handle errors.
            catch (System.Xml.XmlException Ex)
            {
                System.Console.WriteLine(Ex.Message);
                // On these paths OutString holds just the exception's message; entries gathered
                // earlier in cResult are not included.
                OutString = Ex.Message;
                return false;
            }
            catch (System.Xml.Schema.XmlSchemaException Ex)
            {
                System.Console.WriteLine(Ex.Message);
                OutString = Ex.Message;
                return false;
            }
            catch (Exception Ex)
            {
                System.Console.WriteLine(Ex.Message);
                OutString = Ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Validates an EnvioDTE batch against the EnvioDTE, document-types and signature schemas.
        /// The isPathFile switch works as in IsValidEnvioRecibos. Handler messages put line and
        /// position first; exception messages keep the plain "ERROR: " form.
        /// </summary>
        public static bool IsValidEnvioDTE(string xmlFilePath, bool isPathFile, out string OutString)
        {
            string cTargetNamespace = null;
            string rutaEnsamblado = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string schemaFileName = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\EnvioDTE_v10.xsd");
   
            string schemaFileName1 = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\SiiDocumentoTypes_v10.xsd");


            string schemaFileName2 = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\xmldsignature_v10.xsd");

            bool isValid = true;
            string cResult = "";
            OutString = "";

            var settings = new System.Xml.XmlReaderSettings();

            // Set the validation settings.
            try
            {
                // The first two schemas take their namespaces from their files; the signature
                // schema is registered under the xmldsig namespace and must declare it.
                settings.Schemas.Add(cTargetNamespace, schemaFileName);
                settings.Schemas.Add(cTargetNamespace, schemaFileName1);
                settings.Schemas.Add("http://www.w3.org/2000/09/xmldsig#", schemaFileName2);
                settings.Schemas.Compile();
                settings.ValidationType = System.Xml.ValidationType.Schema;
                settings.ValidationEventHandler += delegate (object sender, System.Xml.Schema.ValidationEventArgs e)
                {
                    if (e.Severity == System.Xml.Schema.XmlSeverityType.Warning)
                    {
                        cResult = cResult + string.Format("LINE: {0}, POSITION: {1}, WARNING: {2}", e.Exception.LineNumber, e.Exception.LinePosition, e.Message) + System.Environment.NewLine;
                        System.Console.Write("WARNING: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                    else if (e.Severity == System.Xml.Schema.XmlSeverityType.Error)
                    {
                        // Errors use the same layout with "ERROR:" in the severity slot.
                        cResult = cResult + string.Format("LINE: {0}, POSITION: {1}, ERROR: {2}", e.Exception.LineNumber, e.Exception.LinePosition, e.Message) + System.Environment.NewLine;
                        System.Console.Write("ERROR: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                };
            }
            catch (Exception Ex)
            {
                System.Console.WriteLine(Ex.Message);
                // Setup failures are reported without position, since they concern schema files,
                // not the input.
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }



            System.Xml.XmlReader Reader = null;
            // Verifica que el Xml de la DTE cumple con el Schema.

            try
            {
                // A path or URI when isPathFile is true; otherwise xmlFilePath holds the XML text.
                if (isPathFile)
                {
                    Reader = System.Xml.XmlReader.Create(xmlFilePath, settings);
                }
                else
                {
                    Reader = System.Xml.XmlReader.Create(new System.IO.StringReader(xmlFilePath), settings);
                }




                // Reading to the end raises every validation event for the document.
                while (Reader.Read())
                {

                }
            }
            // Handle errors.
            catch (System.Xml.XmlException Ex)
            {
                // The message is appended to the report, so events recorded before the parse
                // failure are kept.
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
                System.Console.WriteLine(Ex.Message);
            }
            catch (System.Xml.Schema.XmlSchemaException Ex)
            {
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
                System.Console.WriteLine(Ex.Message);
            }
            catch (Exception Ex)
            {
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
                System.Console.WriteLine(Ex.Message);
            }
            finally
            {
                // The finally gives OutString the full report on every path; it is empty exactly
                // when the method returns true.
                OutString = cResult;
                if (Reader != null) Reader.Close();
                settings = null;
                Reader = null;
            }

            return isValid;
        }
        /// <summary>
        /// Path-only overload. It validates the batch against the schemas, then passes the captured
        /// XML to Valida; the batch is valid only when both hold.
        /// </summary>
        public static bool IsValidEnvioDTE(string xmlFilePath, out string OutString)
        {
            string cTargetNamespace = null;
            string rutaEnsamblado = System.Reflection.Assembly.GetExecutingAssembly().Location;
            // Same three schema files as the overload above, resolved from the assembly's
            // directory.
            string schemaFileName = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\EnvioDTE_v10.xsd");
            string schemaFileName1 = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\SiiDocumentoTypes_v10.xsd");


            string schemaFileName2 = Path.Combine(Path.GetDirectoryName(rutaEnsamblado), @"xsd\xmldsignature_v10.xsd");

            bool isValid = true;
            string cResult = "";
            OutString = "";

            var settings = new System.Xml.XmlReaderSettings();

            // Set the validation settings.
            try
            {
                // The namespace rules are the same as in the overload above: null for the first
                // two files, xmldsig for the signature schema.
                settings.Schemas.Add(cTargetNamespace, schemaFileName);
                settings.Schemas.Add(cTargetNamespace, schemaFileName1);
                settings.Schemas.Add("http://www.w3.org/2000/09/xmldsig#", schemaFileName2);
                settings.Schemas.Compile();
                settings.ValidationType = System.Xml.ValidationType.Schema;
                settings.ValidationEventHandler += delegate (object sender, System.Xml.Schema.ValidationEventArgs e)
                {
                    if (e.Severity == System.Xml.Schema.XmlSeverityType.Warning)
                    {
                        // Same message layout as the overload above, with line and position first.
                        cResult = cResult + string.Format("LINE: {0}, POSITION: {1}, WARNING: {2}", e.Exception.LineNumber, e.Exception.LinePosition, e.Message) + System.Environment.NewLine;
                        System.Console.Write("WARNING: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                    else if (e.Severity == System.Xml.Schema.XmlSeverityType.Error)
                    {
                        cResult = cResult + string.Format("LINE: {0}, POSITION: {1}, ERROR: {2}", e.Exception.LineNumber, e.Exception.LinePosition, e.Message) + System.Environment.NewLine;
                        System.Console.Write("ERROR: ");
                        System.Console.WriteLine(e.Message);
                        isValid = false;
                    }
                };
            }
            catch (Exception Ex)
            {
                System.Console.WriteLine(Ex.Message);
                cResult = cResult + "ERROR: " + Ex.Message + System.Environment.NewLine;
                isValid = false;
            }



            // Declared outside the try so the finally can close it whichever way the try ends.
            System.Xml.XmlReader Reader = null;
            // Verifica que el Xml de la DTE cumple con el Schema.

            try
            {
                string xml = "";
                // The input is always opened as a path or URI in this overload.
                Reader = System.Xml.XmlReader.Create(xmlFilePath, settings);
                while (Reader.Read())
                {
                    // As in IsValidDTE, Read and ReadOuterXml each advance the reader, and xml
                    // collects the markup of the elements the loop stops on.
                    xml += Reader.ReadOuterXml();

                }

                if (xml != "")
                    isValid &= Valida(ConvertToEnvioDTE(xml)).Result;

                Reader.Close();
                OutString = cResult;
                // The return value is fixed here before the finally runs, and the finally does not
                // change isValid.
                return isValid;
            }
            // Handle errors.
            catch (System.Xml.XmlException Ex)
            {
                OutString = Ex.Message;
                isValid = false;
                System.Console.WriteLine(Ex.Message);
            }
            catch (System.Xml.Schema.XmlSchemaException Ex)
            {
                OutString = Ex.Message;
                isValid = false;
                System.Console.WriteLine(Ex.Message);
            }
            catch (Exception Ex)
            {
                OutString =Ex.Message;
                isValid = false;
                System.Console.WriteLine(Ex.Message);
            }
            finally
            {
                // The finally runs last on every path and sets OutString to cResult, which holds
                // the schema-setup messages and the handler's entries.
                OutString = cResult;
                if (Reader != null) Reader.Close();
                settings = null;
                Reader = null;
            }

            // Reached only after one of the catches, so the value returned here is always false.
            return isValid;
        }

      
    }
}
