/*
 * Reads key=value lines from config.ini in the given folder, shows two keys as checkboxes, and on
 * save writes every loaded entry back, including keys it does not display. A static check lets
 * callers refuse to open settings while that folder's game executable is running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;

namespace MuSuite.Launcher;

public partial class AjustesWindow : Window
{
    private readonly string ruta;
    private readonly Dictionary<string, string> valores = new();

    public AjustesWindow(string carpeta)
    {
        InitializeComponent();
        ruta = Path.Combine(carpeta, "config.ini");
        if (File.Exists(ruta))
        {
            foreach (var linea in File.ReadAllLines(ruta))
            {
                var i = linea.IndexOf('=');
                if (i >= 0)
                {
                    // Splits at the first '=', so "A=b=c" gives key "A" and value "b=c". A
                    // repeated key keeps its last value, and lines without '=' are dropped and not
                    // saved.
                    valores[linea[..i]] = linea[(i + 1)..];
                }
            }
        }
        ModoVentana.IsChecked = valores.GetValueOrDefault("WindowMode") == "1";
        // A missing Sound key means on, while a missing WindowMode key means off.
        Sonido.IsChecked = valores.GetValueOrDefault("Sound", "1") == "1";
    }

    private void Guardar_Click(object sender, RoutedEventArgs e)
    {
        valores["WindowMode"] = ModoVentana.IsChecked == true ? "1" : "0";
        valores["Sound"] = Sonido.IsChecked == true ? "1" : "0";
        File.WriteAllLines(ruta, valores.Select(v => $"{v.Key}={v.Value}"));
        DialogResult = true;
    }

    public static bool AsegurarJuegoCerrado(Window? owner, string carpeta)
    {
        var juego = Path.Combine(carpeta, App.Juego);
        // Only processes whose main module path matches this folder's game count.
        if (!Process.GetProcessesByName(Path.GetFileNameWithoutExtension(App.Juego)).Any(p => string.Equals(p.MainModule?.FileName, juego, StringComparison.OrdinalIgnoreCase)))
        {
            return true;
        }
        const string texto = "Cierra el juego antes de cambiar los ajustes.";
        _ = owner == null
            ? MessageBox.Show(texto, "Mu Clásico Launcher", MessageBoxButton.OK, MessageBoxImage.Warning)
            : MessageBox.Show(owner, texto, "Mu Clásico Launcher", MessageBoxButton.OK, MessageBoxImage.Warning);
        return false;
    }
}
