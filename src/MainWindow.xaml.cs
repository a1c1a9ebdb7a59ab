/*
 * Starts the game from the application's base directory and opens the settings dialog only after
 * confirming that copy of the game is not running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace MuSuite.Launcher;

public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
    }

    private void Jugar_Click(object sender, RoutedEventArgs e)
    {
        Process.Start(new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, App.Juego)) { WorkingDirectory = AppContext.BaseDirectory });
    }

    private void Ajustes_Click(object sender, RoutedEventArgs e)
    {
        if (AjustesWindow.AsegurarJuegoCerrado(this, AppContext.BaseDirectory))
        {
            new AjustesWindow(AppContext.BaseDirectory) { Owner = this }.ShowDialog();
        }
    }
}
