namespace FenlaNix
{
    // Eventos de FileMonitor: línea de log, impresión de boleta carta, cambio de estado y contadores.
    public delegate void WriteLogEventHandler(string log, bool newLine);
    public delegate void PrintBoletaCartaEventHandler(string html);
    public delegate void Status_ChangeEventHandler(string status);
    public delegate void ProcessXML_ChangeEventHandler(int cantidad);
}
