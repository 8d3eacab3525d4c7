/*
 * Chooses between a dark and a light color set for WinForms windows, controls, editor margins and
 * syntax highlighting, and turns colors into frozen WPF brushes. Every color property and the
 * Fluent theme name branch on IsDark, which reads Variant. The first read of Variant runs theme
 * detection once under a lock and caches the result for the rest of the process, so later changes
 * to the environment or the OS theme are not picked up. Detection checks the DRARITIX_APP_THEME
 * environment variable for Dark or Light in any letter case. If neither is set, it reads the
 * current user's AppsUseLightTheme registry value, and it falls back to Light.
 */
using System;
using System.Drawing;
using Microsoft.Win32;

namespace Draritix.Producer.Windows.Forms
{
/// <summary>
/// Some theme detection.
/// </summary>
public static class AppTheme
{
    #region >>> WinForms Properties <<<
    
    public static Color WindowBackground  => IsDark ? Color.FromArgb(255, 31, 31, 31) : Color.FromArgb(255, 255, 255, 255);
    public static Color WindowText        => IsDark ? Color.FromArgb(255, 240, 240, 240) : Color.FromArgb(255, 0, 0, 0);
    

    public static Color ControlBackground => IsDark ? Color.FromArgb(255, 45, 45, 48) : Color.FromArgb(255, 240, 240, 240);
    public static Color ControlText       => IsDark ? Color.FromArgb(255, 240, 240, 240) : Color.FromArgb(255, 0, 0, 0);
    
    public static Color Border            => IsDark ? Color.FromArgb(255, 63, 63, 70) : Color.FromArgb(255, 171, 173, 179);

    /// <summary>
    /// In light mode the highlight pair comes from SystemColors, so it follows the system palette;
    /// dark mode uses fixed values.
    /// </summary>
    public static Color Highlight         => IsDark ? Color.FromArgb(255, 9, 71, 113) : SystemColors.Highlight;
    public static Color HighlightText     => IsDark ? Color.FromArgb(255, 255, 255, 255) : SystemColors.HighlightText;
    
    public static Color Accent            => IsDark ? Color.FromArgb(255, 63, 155, 216) : Color.FromArgb(255, 0, 128, 195);
    public static Color DimmedText        => IsDark ? Color.FromArgb(255, 154, 154, 154) : Color.FromArgb(255, 109, 109, 109);
    public static Color DisabledText      => IsDark ? Color.FromArgb(255, 150, 150, 150) : Color.FromArgb(255, 100, 100, 100); // Greyish
    public static Color ErrorText         => IsDark ? Color.FromArgb(255, 255, 128, 128) : Color.FromArgb(255, 178, 34, 34);   // Red
    
    public static Color EditorMarginBackground => IsDark ? Color.FromArgb(255, 45, 45, 48) : Color.FromArgb(255, 228, 228, 228);
    public static Color EditorMarginText       => IsDark ? Color.FromArgb(255, 133, 133, 133) : Color.FromArgb(255, 128, 128, 128);
    public static Color EditorMarkerBackground => IsDark ? Color.FromArgb(255, 61, 53, 23) : Color.LightYellow;
    
    public static Color SyntaxComment => IsDark ? Color.FromArgb(255, 106, 153, 85) : Color.Green;
    public static Color SyntaxNumber  => IsDark ? Color.FromArgb(255, 255, 128, 128) : Color.Red;

    public static Color SyntaxKeyword => IsDark ? Color.FromArgb(255,   86, 156, 214) : Color.FromArgb(255, 9  , 138, 222);
    
    public static Color SyntaxFunction => IsDark ? Color.FromArgb(255, 220, 220, 170) : Color.FromArgb(255, 52  , 61, 238);

    public static Color SyntaxOperatorWord => IsDark ? Color.FromArgb(255, 197, 134, 192) : Color.FromArgb(255, 0, 128, 192);

    public static Color SyntaxString => IsDark ? Color.FromArgb(255, 206, 145, 120) : Color.FromArgb(255, 255, 114, 20);

    /// <summary>
    /// Operators use the plain window text color in both variants rather than a color of their own.
    /// </summary>
    public static Color SyntaxOperator => WindowText;

    public static Color SyntaxDataType => IsDark ? Color.FromArgb(255,  78, 201, 176) : Color.FromArgb(255,   0, 128, 128);

    public static Color SyntaxObjectName => IsDark ? Color.FromArgb(255, 156, 220, 254) : Color.FromArgb(255,  64,  64, 128);
    
    public static Color SyntaxLocalStatement => IsDark ? Color.FromArgb(255, 215, 186, 125) : Color.FromArgb(255, 128,  64,   0);
    
    #endregion
    #region >>> WPF Helpers (for brush usage) <<<

    /// <summary>
    /// Copies alpha, red, green and blue one by one into a WPF color. Freezing makes the brush
    /// unmodifiable, and in WPF that also lets it be shared across threads.
    /// </summary>
    public static System.Windows.Media.SolidColorBrush ToBrush(Color color)
    {
        var brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
        brush.Freeze();
        return brush;
    }

    public static String FluentThemeName => IsDark ? "Dark.Blue" : "Light.Blue";

    #endregion

    #region >>> OS Theme Detection <<<

    private const string AppThemeEnvironmentVariable = "DRARITIX_APP_THEME";
    
    private static readonly Object _lock = new Object();
    /// <summary>
    /// Null means detection has not run yet; once set it never changes.
    /// </summary>
    private static AppThemeVariant? _appThemeVariant = null;
    
    public static AppThemeVariant Variant {
        get
        {
            // Fast path: after the first detection, reads return the cached value without taking
            // the lock.
            if( _appThemeVariant != null )
            {
                return _appThemeVariant.Value;
            }

            lock( _lock )
            {
                // Checks again inside the lock so that callers racing on the first read run
                // GetThemeVariant only once.
                if( _appThemeVariant == null )
                {
                    _appThemeVariant = GetThemeVariant();
                } // if( _appThemeVariant == null )
            } // lock( _lock )
                
            return _appThemeVariant.Value;
        }
    }
    
    public static bool IsDark => Variant == AppThemeVariant.Dark;
    
    private static AppThemeVariant GetThemeVariant()
    {
        String? overrideMode =
            Environment.
                GetEnvironmentVariable( AppThemeEnvironmentVariable );

        // The override matches "Dark" or "Light" ignoring case; an unset variable (null) or any
        // other text falls through to the registry check.
        if( String.Equals(
                a: overrideMode,
                b: nameof(AppThemeVariant.Dark),
                comparisonType: StringComparison.OrdinalIgnoreCase
            )
        )
        {
            return AppThemeVariant.Dark;
        }

        if( String.Equals(
                a: overrideMode,
                b: nameof(AppThemeVariant.Light),
                comparisonType: StringComparison.OrdinalIgnoreCase
            )
        )
        {
            return AppThemeVariant.Light;
        }

       const string RegistryKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize";
       const string RegistryValueName = "AppsUseLightTheme";

       // A missing key yields a null key, so GetValue is skipped and the value is null; that case
       // and any exception while reading both end in Light.
       try
       {
           using RegistryKey?
               key =
                   Registry.
                       CurrentUser.
                       OpenSubKey( RegistryKeyPath );

           Object? foundRegistryValue =
               key?.
                   GetValue(
                       RegistryValueName
                   );

           // Only an integer value counts: 0 gives Dark and any other integer, such as 1, gives
           // Light; a value of another type falls through to Light.
           if( foundRegistryValue is Int32 detectedRegistryValue )
            {
                return detectedRegistryValue == 0
                    ? AppThemeVariant.Dark
                    : AppThemeVariant.Light;
            }
        }
        catch( Exception )
        {
            // ignored
        }

        return AppThemeVariant.Light;
    }

    #endregion
}
}
