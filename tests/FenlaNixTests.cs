/*
 * Drives the FenlaNix forms and its offline download end to end against development storage. Each
 * test seeds tables and blobs under a fresh RUT, then checks the settings, folders, files and
 * storage rows left behind. Form work goes through EnPantalla, which starts one shared UI thread
 * on first use (IniciarPantalla), posts the form-building delegate to it and polls a condition
 * there. A timer on that thread closes message boxes into Textos and answers file dialogs from
 * Archivo. Settings.Default and those static fields are shared by every test, so each test sets
 * the settings it relies on with Ajustes before starting its screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using FenlaNix;
using FenlaNix.Controller;
using FenlaNix.Properties;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using TalsaTo;
using TalsaTo.Model;
using Xunit;

// FenlaNix's screens and offline download against Azurite (.ci/services/azurite.sh), its forms under
// the X display that .ci/test gives the tests.
public class FenlaNixTests
{
    /// <summary>
    /// Every helper below builds its table and blob clients from this one development-storage
    /// account, and so does the WCFCaf query in SubirCaf_GuardaBlobYFila.
    /// </summary>
    static readonly CloudStorageAccount Cuenta = CloudStorageAccount.Parse("UseDevelopmentStorage=true");
    /// <summary>
    /// Password of Pfx: Sembrar stores it in the WCFCert row, and the offline test expects the
    /// downloaded CDCP to decrypt back to it.
    /// </summary>
    const string Clave = "clave123";
    // A self-signed test certificate (PKCS#12, password clave123).
    static readonly byte[] Pfx = Convert.FromBase64String(
            "MIIGCQIBAzCCBc8GCSqGSIb3DQEHAaCCBcAEggW8MIIFuDCCArcGCSqGSIb3DQEHBqCCAqgwggKkAgEAMIICnQYJKoZIhvcNAQcB" +
            "MBwGCiqGSIb3DQEMAQYwDgQIz72XEn1o+E4CAggAgIICcKQFA3ueAWJpnzjWrZ7HNut8G6RH+T6dp31lSk7h6pM6HfltRnMb/obW" +
            "57KMfxtx7EIWRTOR4Ad+6d3HLfOJ9X2rD1HurfSMD79vOWWqzYPlnX/m385EjtCNdP19diDOUL+rhnlPkHhqZg4UEST4aB7vW7WE" +
            "9wMLHCU2tYWGSO27npc5/B7LPDP/SvI6GWfSS50t7t04O3ZiCMrXq5Xh2tEpBwZ+dj0bIZnf1U7rxe837Aq6QtZgA0k3WSsKHQ+u" +
            "eZ0b5twxKARPxqUJZD8RMoE05U2AFwBL2h0kiqE0+gQh4bAnYI8tFEzzKZaRiKTWT4QT0sfb7t5GjYlxjgKLa1rXnpUDGBggOAoR" +
            "LuqpiAidL/JyaZmJJX/hApD8RB2rxM6TAPuTYprydLQKOSR4aqTnsL3E19iCAm/eV2t22CUDPFKbT2cVNrjU7KYxJDfeviU8xkoD" +
            "BlUxebPfvOd6Q0DFEUjpytMQLABkfGQZTA8unzSq8OXZcepXjPnkjFi/uIssMW02MPiclBCj9Z+cnU85HJCQpa59v7KRxP+OHtqA" +
            "nAGr5J/40n9b/s4VCzqPGUKSl6V/zLvcXFt1XQ74RLDZ9eW6Dm9QWIfrZXbIM/fbrNzdVJ9GjWCvNWVqJk1SLLNJOrGytkzGESJh" +
            "KWIkrVWVOR09s+OccF8dbBPqgsz3uMPSGgFw4R4I4lp/yCp7iS2psu72ehmL590bouMbRQEefuySUeHapTwKtmRHOGGb/ydz+Frk" +
            "acZ56H7jFf2xfSQvjBdN31V7Qd0h0KAg8xflTnIhiAHwV8kFs0nLVAAGR3Odv6YR22u7Us4RJpyzdzCCAvkGCSqGSIb3DQEHAaCC" +
            "AuoEggLmMIIC4jCCAt4GCyqGSIb3DQEMCgECoIICpjCCAqIwHAYKKoZIhvcNAQwBAzAOBAgBeWVBtshWqwICCAAEggKArGt17bhc" +
            "FFBYM+DmRqVvXlwOZvYHoFE6XBLCq+gD5cS4Ys8/8DXMoaPUQzqMpKUrRevoBJtsVMfTpsT1KiUtJxdL7Kr4D84OAC4eHelKQhTd" +
            "/3ChSta2XsKNVWxBmdKWReqBnnGpPXoKpOmBzkEEFeloR5iNQrkz2YMc0+QWmJhydhUhFvx4hzdzl3LFyrYjXMRoVul5cTyKJaqH" +
            "X7jKtYwxCNPss6A/hMi4dYkpniyehSJnT0NRikah0TWs5It1gykf830/XEYYewzbB9NPM1Gb0CcarEIFf6mi0lyECWFdh1lMX1rU" +
            "tvSTN2Twfx5pNBTwl+KjrW0PTg7jlWpenPDmBcsdMgG9IOxf+AEXptkEldifdIz+jWed7/H1FRpBw8nvPz9gtBS8rkvEuZtt7fB2" +
            "rHKEw2JaVepW2wnCwl7HrRm8/fbwAjc3q9wyTBQWChU36cjx1Nch1jJiFnhYQ64ufAMdoDXmOa4U0RorFqxaUFZfhHiQyTFQCvtr" +
            "+qaopENZcvYOkICSIURvOuX2JJzX4FFqoF80qIS0PzPYL0B30otP6/VbL98G9pK96Te/6Gx4aCLGek7BgAk28p7RjJBlrNCrrtMp" +
            "ASoalmBa4rdRP20PVvt48IVOLYErPaHiKkPQijeAWpJ8VebUmNjFYiRR+W3Qew30brG9xtkUamQ5HAgjqIaWH0hym9akGLYS8LCN" +
            "tYU7MDrO9+6WuffEFxkemf9RF5dmWUL/eLCSq33lQLL8mCgm+1CLDFKXGylHCvYm6xs8vv/d689FPs9L6ZjkQhSmC8EyBDxJEbV5" +
            "lGT/rN61P0xa7KSHK06vS6JwwiP+2u3omI91WP4swNlA/zElMCMGCSqGSIb3DQEJFTEWBBSsWpox4/cMp5KnMUF8B4WdjnN+3TAx" +
            "MCEwCQYFKw4DAhoFAAQU8NYiRN0Nc0G7pWqE02robYbP1FwECG5Vx2rtkwGzAgIIAA==");

    /// <summary>
    /// Runs once, before the class's first test, so the program's storage setting and the raised
    /// connection limits are in place for all of them.
    /// </summary>
    static FenlaNixTests()
    {
        // Makes the program's own storage code use the same development storage that the seeding
        // helpers write to.
        StaticConfig.UseStorageSetting("UseDevelopmentStorage=true");
        // As FenlaNix.exe.config's connectionManagement: under Mono the storage client's unawaited
        // calls keep their connections until the UI thread is free.
        System.Net.ServicePointManager.DefaultConnectionLimit = 100;
        // Raises the limit on both endpoints' service points as well, since a service point that
        // already exists keeps the limit it was created with.
        foreach (var uri in new[] { Cuenta.BlobEndpoint, Cuenta.TableEndpoint })
            System.Net.ServicePointManager.FindServicePoint(uri).ConnectionLimit = 100;
    }

    // A RUT of its own for each test, so runs do not meet in the storage.
    static string NuevoRut()
    {
        // Seeds from a new Guid rather than the clock, so two calls in quick succession, as in
        // SubirCaf_RechazaCafDeOtroRut, do not repeat a seed; n falls in 10000000..29999998
        // because Next's upper bound is exclusive.
        int n = new Random(Guid.NewGuid().GetHashCode()).Next(10000000, 29999999);
        // Appends n's last digit after a hyphen, e.g. 23456789 gives 23456789-9; Sembrar and the
        // Propiedades test strip that hyphen where they need the bare number.
        return n + "-" + (n % 10);
    }

    /// <summary>
    /// A fresh empty working folder under the temp path, named by a Guid in N format (32 hex
    /// digits), so tests never share files.
    /// </summary>
    static string NuevaCarpeta()
    {
        string dir = Path.Combine(Path.GetTempPath(), "fenlanix-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>
    /// Minimal CAF for rut and tipo with folios 1 to 50; the output is deterministic, so the
    /// offline test compares the downloaded caf33.xml with a second call character for character,
    /// and the other-RUT test changes only RE.
    /// </summary>
    static string Caf(string rut, int tipo)
    {
        return "<?xml version=\"1.0\"?><AUTORIZACION><CAF version=\"1.0\"><DA><RE>" + rut + "</RE><RS>PRUEBA</RS><TD>" + tipo +
            "</TD><RNG><D>1</D><H>50</H></RNG><FA>2024-01-01</FA><RSAPK><M>AQAB</M><E>Aw==</E></RSAPK><IDK>100</IDK></DA>" +
            "<FRMA algoritmo=\"SHA1withRSA\">AQAB</FRMA></CAF><RSASK>x</RSASK><RSAPUBK>x</RSAPUBK></AUTORIZACION>";
    }

    /// <summary>
    /// Creates the table first, so empty storage needs no setup; InsertOrReplace lets a rerun with
    /// the same keys overwrite instead of failing on a conflict.
    /// </summary>
    static void Fila(string tabla, ITableEntity fila)
    {
        var t = Cuenta.CreateCloudTableClient().GetTableReference(tabla);
        t.CreateIfNotExists();
        t.Execute(TableOperation.InsertOrReplace(fila));
    }

    /// <summary>
    /// Creates the container on first use; callers name it by a RUT, with or without hyphen
    /// depending on what is stored.
    /// </summary>
    static void Blob(string contenedor, string nombre, byte[] contenido)
    {
        var c = Cuenta.CreateCloudBlobClient().GetContainerReference(contenedor);
        c.CreateIfNotExists();
        c.GetBlockBlobReference(nombre).UploadFromByteArray(contenido, 0, contenido.Length);
    }

    /// <summary>
    /// Asks for the blob without creating its container, so an absent container also reads as
    /// false.
    /// </summary>
    static bool ExisteBlob(string contenedor, string nombre)
    {
        return Cuenta.CreateCloudBlobClient().GetContainerReference(contenedor).GetBlockBlobReference(nombre).Exists();
    }

    /// <summary>
    /// Propiedades accepts a RUT only once this row exists in Actores under the talsato-cl
    /// partition.
    /// </summary>
    static void Actor(string rut)
    {
        Fila("Actores", new Table_ActoresModel { PartitionKey = "talsato-cl", RowKey = rut, IDEmpresa = rut, FechaResolucion = "2020-01-01", NumeroResolucion = 80 });
    }

    // What the company's offline download finds in storage: its certificate (stored as a serialized
    // byte[]), a CAF for types 33 and 39, the ticket logo and a print design.
    static void Sembrar(string rut)
    {
        // The certificate's container and its WCFCert keys use the RUT without hyphen, while the
        // CAFs, logo and design go to a container named by the RUT with its hyphen.
        string clave = rut.Replace("-", "");
        var ms = new MemoryStream();
        // The blob holds the BinaryFormatter-serialized array rather than the raw PFX, yet the
        // offline test expects CDC to equal the raw Pfx, so the download has to undo the
        // serialization.
        new BinaryFormatter().Serialize(ms, Pfx);
        Blob(clave, "cert/prueba.pfx", ms.ToArray());
        Fila("WCFCert", new Table_WCFCertModel { PartitionKey = clave, RowKey = clave, BlobName = "cert/prueba.pfx", Password = Clave });
        foreach (int tipo in new[] { 33, 39 })
        {
            Blob(rut, "CAF/" + tipo + "/caf" + tipo + ".xml", System.Text.Encoding.UTF8.GetBytes(Caf(rut, tipo)));
            // One row per type with a random RowKey, so reseeding adds rows; FolioInicial and
            // FolioFinal match the 1 to 50 range in the CAF text, and BlobName matches the path
            // just uploaded.
            Fila("WCFCaf", new Table_WCFCafModel { PartitionKey = rut, RowKey = Guid.NewGuid().ToString(), IDEmpresa = rut, TipoDTE = tipo, FolioInicial = 1, FolioFinal = 50,
                BlobName = "CAF/" + tipo + "/caf" + tipo + ".xml", FechaAutorizacion = new DateTime(2024, 1, 1), FechaVencimiento = new DateTime(2024, 6, 29), Estado = true });
        }
        // The offline test only checks that this file exists, so four bytes are enough.
        Blob(rut, "logo-boleta.png", new byte[] { 137, 80, 78, 71 });
        // Distinct text so the offline test can check the exact content that arrives in
        // Config/IMP/Design.
        Blob(rut, "DesignDEV/Carta.html", System.Text.Encoding.UTF8.GetBytes("<html>Propio</html>"));
    }

    /// <summary>
    /// Sets the process-wide settings the program reads; passing empty strings clears what an
    /// earlier test left, which the Propiedades tests need before checking what Aceptar saves.
    /// </summary>
    static void Ajustes(string carpeta, string rut)
    {
        Settings.Default.RutaTrabajo = carpeta;
        Settings.Default.RutEmisor = rut;
        Settings.Default.FirmaOnline = false;
    }

    static T Campo<T>(object o, string nombre)
    {
        // Reads an instance field of any visibility, which reaches a form's control fields; a
        // misspelt name makes GetField return null and the call throw NullReferenceException.
        return (T)o.GetType().GetField(nombre, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
    }

    static IEnumerable<Control> Controles(Control c)
    {
        // Walks the whole tree depth-first, each control before its children, so controls nested
        // inside a dialog's panels are found too.
        foreach (Control h in c.Controls) { yield return h; foreach (var n in Controles(h)) yield return n; }
    }

    // One UI thread for all the tests, as in the program (Mono's Windows Forms serves one UI thread
    // well, not a new one per test). Its timer closes each message box that opens, keeping its text,
    // and gives a file dialog the file of the test and Open.
    static Form Anfitrion;
    /// <summary>
    /// Changed only on the UI thread (by the timer and EnPantalla's delegates) and read there
    /// through Invoke; it is also the lock that keeps the UI thread from being started twice.
    /// </summary>
    static readonly List<string> Textos = new List<string>();
    /// <summary>
    /// File name the timer types into the next file dialog; null leaves dialogs alone, and
    /// EnPantalla resets it after each screen.
    /// </summary>
    static string Archivo;

    static void IniciarPantalla()
    {
        // Lets the caller wait until the UI thread has created Anfitrion, which EnPantalla uses
        // right after.
        var listo = new ManualResetEventSlim();
        var hilo = new Thread(() =>
        {
            // Mono's WindowsFormsSynchronizationContext posts to the thread that first used Windows
            // Forms in the process, which may be another test's: the forms' awaits come back here instead.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            Anfitrion = new Form();
            // Reading Handle forces the window handle into existence, which BeginInvoke and Invoke
            // from other threads require.
            IntPtr h = Anfitrion.Handle;
            SynchronizationContext.SetSynchronizationContext(new ContextoPantalla());
            var reloj = new System.Windows.Forms.Timer { Interval = 100 };
            reloj.Tick += (s, e) =>
            {
                // Copied to a list first, because closing a form while enumerating OpenForms would
                // change the collection.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Message boxes are recognised by type name; all their string fields are
                    // joined with | into one entry, so tests look for their message with Contains.
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        Textos.Add(string.Join("|", f.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                            .Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(f))));
                        f.Close();
                    }
                    else if (Archivo != null && f.GetType().Name == "DialogForm")
                    {
                        // The file-name box is the first control whose type is exactly ComboBox
                        // and whose text has no (*. pattern, which leaves out the file-type combo;
                        // First throws if there is none.
                        Controles(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && !c.Text.Contains("(*.")).Text = Archivo;
                        // Matches Open with its & mnemonic marker removed; while the dialog stays
                        // open, each tick fills and clicks it again.
                        Controles(f).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
                    }
                }
            };
            reloj.Start();
            // Signalled before Application.Run: work posted with BeginInvoke waits in the queue
            // until the message loop picks it up.
            listo.Set();
            Application.Run();
        });
        // Background, so the endless message loop does not keep the test process alive once the
        // tests end.
        hilo.IsBackground = true;
        // Windows Forms dialogs need a single-threaded apartment.
        hilo.SetApartmentState(ApartmentState.STA);
        hilo.Start();
        listo.Wait();
    }

    /// <summary>
    /// Sends every continuation posted by form code to Anfitrion's thread; CreateCopy returns the
    /// same instance, since it holds no state.
    /// </summary>
    class ContextoPantalla : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) { Anfitrion.BeginInvoke(d, state); }
        public override void Send(SendOrPostCallback d, object state) { Anfitrion.Invoke(d, state); }
        public override SynchronizationContext CreateCopy() { return this; }
    }

    /// <summary>
    /// Runs inicio on the UI thread and waits until hasta holds there (or 90 s pass); returns the
    /// texts of the message boxes that opened meanwhile.
    /// </summary>
    static List<string> EnPantalla(Func<Form> inicio, Func<Form, List<string>, bool> hasta, string archivo = null)
    {
        // Only the first caller starts the UI thread; Anfitrion is set before IniciarPantalla
        // returns, so later callers skip it.
        lock (Textos) if (Anfitrion == null) IniciarPantalla();
        Form form = null;
        Exception error = null;
        var hecho = new ManualResetEventSlim();
        Anfitrion.BeginInvoke(new Action(() =>
        {
            // Runs on the UI thread before inicio, so only boxes opened by this screen are counted
            // and Archivo is ready before inicio can open a dialog.
            Textos.Clear();
            Archivo = archivo;
            // An exception from inicio is kept and rethrown on the test thread after cleanup,
            // instead of escaping into the shared message loop.
            try { form = inicio(); }
            catch (Exception ex) { error = ex; }
            hecho.Set();
        }));
        var fin = DateTime.Now.AddSeconds(90);
        // Checks every 100 ms; hasta runs on the UI thread through Invoke, so it reads form and
        // Textos without racing the timer. An error from inicio ends the wait at once. After 90 s
        // the loop just stops and returns what it gathered, leaving the failure to the test's
        // asserts.
        while (DateTime.Now < fin)
        {
            Thread.Sleep(100);
            if (hecho.IsSet && (error != null || (bool)Anfitrion.Invoke(new Func<bool>(() => hasta(form, Textos))))) break;
        }
        var textos = (List<string>)Anfitrion.Invoke(new Func<List<string>>(() =>
        {
            Archivo = null;
            // Disposes the screen's form unless it already closed itself, so forms do not pile up
            // on the shared thread.
            if (form != null && !form.IsDisposed) form.Dispose();
            // Returns a copy, because the next screen clears Textos.
            return new List<string>(Textos);
        }));
        if (error != null) throw error;
        return textos;
    }

    // Propiedades' Aceptar with a working folder and a RUT registered in Actores, the RUT typed
    // without hyphen as a user would: the mask puts the hyphen in, the settings keep the RUT with it,
    // and the folder tree is made.
    static frmPropiedades Propiedades(string carpeta, string rut)
    {
        var frm = new frmPropiedades();
        // Shown before the fields are set, so the form's load-time code has already run when the
        // values go in.
        frm.Show();
        Campo<TextBox>(frm, "txtRutaTrabajo").Text = carpeta;
        Campo<MaskedTextBox>(frm, "MtbRutEmisor").Text = rut;
        // Assumes the printer list has at least one entry; an empty list would throw
        // ArgumentOutOfRangeException.
        Campo<ComboBox>(frm, "cmbImpresora").SelectedIndex = 0;
        // The private click handler is called by reflection with a null sender; callers then wait
        // for the form to close or for a message box to appear.
        frm.GetType().GetMethod("btnAceptar_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new object[] { null, EventArgs.Empty });
        return frm;
    }

    [Fact]
    public void Propiedades_GuardaRutConGuionYCreaCarpetas()
    {
        string rut = NuevoRut(), carpeta = NuevaCarpeta();
        Actor(rut);
        // Clears both settings, so the asserts below can pass only on what Aceptar saves.
        Ajustes("", "");
        // The screen is done when the form closes or as soon as any message box opens, and
        // Assert.Empty then reports that box's text.
        var textos = EnPantalla(() => Propiedades(carpeta, rut.Replace("-", "")), (f, t) => f.IsDisposed || t.Count > 0);
        Assert.Empty(textos);
        Assert.Equal(rut, Settings.Default.RutEmisor);
        Assert.Equal(carpeta, Settings.Default.RutaTrabajo);
        Assert.True(Directory.Exists(Path.Combine(carpeta, "Config", "CAF", "T33")));
        Assert.True(Directory.Exists(Path.Combine(carpeta, "Timbrados")));
        // Leaving the RUT box with the saved RUT keeps Config.
        EnPantalla(() =>
        {
            var frm = new frmPropiedades();
            frm.Show();
            // Only the Leave handler runs: hasta is true at the first check, and EnPantalla then
            // disposes the form.
            frm.GetType().GetMethod("MtbRutEmisor_Leave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new object[] { null, EventArgs.Empty });
            return frm;
        }, (f, t) => true);
        Assert.True(Directory.Exists(Path.Combine(carpeta, "Config", "CAF", "T33")));
    }

    [Fact]
    public void Propiedades_RechazaRutQueNoEstaEnActores()
    {
        string rut = NuevoRut(), carpeta = NuevaCarpeta();
        Ajustes("", "");
        // This RUT keeps its hyphen and has no Actores row, so Aceptar must answer with exactly
        // one message box and change neither the settings nor the disk.
        var textos = EnPantalla(() => Propiedades(carpeta, rut), (f, t) => t.Count > 0);
        Assert.Contains("Rut NO registrado en TalsaTo", textos.Single());
        Assert.Equal("", Settings.Default.RutEmisor);
        Assert.False(Directory.Exists(Path.Combine(carpeta, "Config")));
    }

    // The offline download brings the certificate (CDC), its password encrypted with the RUT (CDCP),
    // the CAFs, the logo and the designs; the folder monitor then loads that certificate.
    [Fact]
    public void ModoOffline_DescargaCertificadoClaveYCaf()
    {
        string rut = NuevoRut(), carpeta = NuevaCarpeta();
        Sembrar(rut);
        Ajustes(carpeta, rut);
        // Runs the program's folder check on the new working folder before the download writes
        // into it.
        new FileMonitor(carpeta).checkFolders();
        var mensajes = new List<string>();
        // Gathers the download's messages for the failure text; the handler is removed afterwards
        // because the event is static and would keep feeding this list in later tests.
        ModoOperacion.ProccesMessageHandler h = m => mensajes.Add(m);
        ModoOperacion.ProccesMessageEvent += h;
        // Runs on a pool thread with no synchronization context while the test thread blocks on
        // Result, so continuations inside do not need the blocked thread.
        bool resultado = System.Threading.Tasks.Task.Run(() => ModoOperacion.Modo_Offline()).Result;
        ModoOperacion.ProccesMessageEvent -= h;

        Assert.True(resultado, string.Join("\n", mensajes));
        string cdsig = Path.Combine(carpeta, "Config", "CDSIG");
        // CDC must hold the raw Pfx bytes even though storage keeps them serialized (see Sembrar).
        Assert.Equal(Pfx, File.ReadAllBytes(Path.Combine(cdsig, "CDC")));
        // CDCP is decrypted with the RUT, hyphen included, to recover the password.
        Assert.Equal(Clave, new Encriptacion().DecryptFileToString(Path.Combine(cdsig, "CDCP"), rut));
        Assert.Equal(Caf(rut, 33), File.ReadAllText(Path.Combine(carpeta, "Config", "CAF", "T33", "caf33.xml")));
        Assert.True(File.Exists(Path.Combine(carpeta, "Config", "CAF", "T39", "caf39.xml")));
        Assert.True(File.Exists(Path.Combine(carpeta, "Config", "IMP", "Boletas", "logo-boleta.png")));
        Assert.Equal("<html>Propio</html>", File.ReadAllText(Path.Combine(carpeta, "Config", "IMP", "Design", "Carta.html")));

        bool cargado = false;
        // Runs on the UI thread because loading may open a message box; the empty Form only gives
        // EnPantalla something to dispose, and hasta true returns at once with any texts for the
        // failure message.
        var textos = EnPantalla(() => { cargado = new FileMonitor(carpeta).CargarDatosOffline(); return new Form(); }, (f, t) => true);
        Assert.True(cargado, string.Join("\n", textos));
    }

    /// <summary>
    /// Opens frmCAF and clicks its upload button; the timer answers the file dialog with archivo,
    /// and the screen counts as done at the first message box.
    /// </summary>
    static List<string> SubirCaf(string archivo)
    {
        return EnPantalla(() =>
        {
            var frm = new frmCAF();
            frm.Show();
            frm.GetType().GetMethod("btnSubirArchivosCAF_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new object[] { null, EventArgs.Empty });
            return frm;
        }, (f, t) => t.Count > 0, archivo);
    }

    // frmCAF uploads the issuer's own CAF as a blob under CAF/<type>/ and logs it in WCFCaf.
    [Fact]
    public void SubirCaf_GuardaBlobYFila()
    {
        string rut = NuevoRut(), carpeta = NuevaCarpeta();
        Ajustes(carpeta, rut);
        string archivo = Path.Combine(carpeta, "caf33.xml");
        File.WriteAllText(archivo, Caf(rut, 33));
        var textos = SubirCaf(archivo);
        Assert.Contains("1 archivo(s) subidos", textos.Last());
        Assert.True(ExisteBlob(rut, "CAF/33/caf33.xml"));
        // Filters the whole WCFCaf table by IDEmpresa; since the RUT is fresh, only this test's
        // row can match, so Single also proves that exactly one row was written.
        var filas = Cuenta.CreateCloudTableClient().GetTableReference("WCFCaf")
            .ExecuteQuery(new TableQuery<Table_WCFCafModel>().Where(TableQuery.GenerateFilterCondition("IDEmpresa", "eq", rut))).ToList();
        Assert.Equal("CAF/33/caf33.xml", filas.Single().BlobName);
    }

    [Fact]
    public void SubirCaf_RechazaCafDeOtroRut()
    {
        // Two fresh RUTs: the settings name rut as issuer, while the CAF's RE names otro.
        string rut = NuevoRut(), otro = NuevoRut(), carpeta = NuevaCarpeta();
        Ajustes(carpeta, rut);
        string archivo = Path.Combine(carpeta, "caf33.xml");
        File.WriteAllText(archivo, Caf(otro, 33));
        var textos = SubirCaf(archivo);
        Assert.Contains("Archivo CAF no pertenece al Emisor", textos.Single());
        // The blob may reach neither the issuer's container nor the one named by the CAF's own
        // RUT.
        Assert.False(ExisteBlob(rut, "CAF/33/caf33.xml"));
        Assert.False(ExisteBlob(otro, "CAF/33/caf33.xml"));
    }
}
