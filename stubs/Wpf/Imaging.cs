// Stand-in for WPF's imaging types (PresentationCore), which Mono does not carry: the pixel formats
// of a tile layer and the converter that reads a format's name.
using System;
using System.Linq;
using System.Reflection;

namespace System.Windows.Media
{
    public struct PixelFormat
    {
        internal PixelFormat(string name)
        {
            Name = name;
        }

        internal string Name { get; }
    }

    public static class PixelFormats
    {
        public static PixelFormat Gray8 => new PixelFormat(nameof(Gray8));
        public static PixelFormat Gray16 => new PixelFormat(nameof(Gray16));
        public static PixelFormat Bgr24 => new PixelFormat(nameof(Bgr24));
        public static PixelFormat Bgra32 => new PixelFormat(nameof(Bgra32));
    }

    public class PixelFormatConverter
    {
        /// <summary>
        /// Gives the format of that name from PixelFormats; an unknown name throws.
        /// </summary>
        public object ConvertFromString(string text)
        {
            PropertyInfo format = typeof(PixelFormats).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(p => p.Name == text?.Trim());
            if (format == null)
                throw new NotSupportedException($"Unknown pixel format '{text}'.");
            return format.GetValue(null);
        }
    }

    public struct Color
    {
    }
}
