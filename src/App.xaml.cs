/*
 * Starts the launcher by installing handlers that append UI-thread, app-domain and unobserved-task
 * exceptions to a log file beside the executable, then either runs the settings dialog and exits
 * or opens the main window.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace MuSuite.Launcher;

public partial class App : Application
{
    public static readonly string RutaRegistro = Path.Combine(AppContext.BaseDirectory, "launcher.log");
    public const string Juego = "main.exe";

    protected override void OnStartup(StartupEventArgs e)
    {
        // UI-thread exceptions are logged, shown and marked handled, so the app keeps running.
        DispatcherUnhandledException += (_, args) =>
        {
            Registrar("Error no controlado", args.Exception);
            MessageBox.Show(args.Exception.Message, "Mu Clásico Launcher", MessageBoxButton.OK, MessageBoxImage.Error);
            args.Handled = true;
        };
        // When ExceptionObject is not an Exception, the cast yields null and the logged message is
        // empty.
        AppDomain.CurrentDomain.UnhandledException += (_, args) => Registrar("Error fatal", args.ExceptionObject as Exception);
        TaskScheduler.UnobservedTaskException += (_, args) => { Registrar("Error en tarea", args.Exception); args.SetObserved(); };
        base.OnStartup(e);

        // With --ajustes in any case, the settings dialog opens only if AsegurarJuegoCerrado
        // returns true; the app then shuts down without a main window.
        if (e.Args.Contains("--ajustes", StringComparer.OrdinalIgnoreCase))
        {
            if (AjustesWindow.AsegurarJuegoCerrado(null, AppContext.BaseDirectory))
            {
                new AjustesWindow(AppContext.BaseDirectory).ShowDialog();
            }
            Shutdown();
            return;
        }

        new MainWindow().Show();
    }

    public static void Registrar(string contexto, Exception? ex)
    {
        // Only IOException and a denied write are swallowed, so a failed log write never hides the original error.
        try
        {
            File.AppendAllText(RutaRegistro, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {contexto}: {ex}{Environment.NewLine}");
        }
        catch (Exception error) when (error is IOException or UnauthorizedAccessException)
        {
        }
    }
}
