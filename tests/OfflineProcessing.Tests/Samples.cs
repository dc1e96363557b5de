using System;
using System.IO;
using BraroTec.ProcessingService.Service;
using Plugin.SEM.Infrastructure;
using ProcessingService.OfflineProcessing.Parsing;

namespace OfflineProcessing.Tests
{
    /// <summary>
    /// The sample projects under tests/data, and parsers joined as a processing service joins them.
    /// </summary>
    internal static class Samples
    {
        public static readonly string Older = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "maps2");
        public static readonly string Newer = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "maps3");

        public static Parser Parse(string folder, IProcessingService service = null)
        {
            var parser = new Parser(service ?? new InMemoryProcessingService()) { Options = new ProcessingOptions() };
            parser.ParseProject(folder);
            return parser;
        }

        /// <summary>
        /// A copy of the sample in a new temporary folder, for variants of it.
        /// </summary>
        public static string Copy(string source)
        {
            string target = Path.Combine(Path.GetTempPath(), "offline-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(target, file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            return target;
        }
    }
}
