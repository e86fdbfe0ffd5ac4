using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs a test in an empty working folder, as the programs find their files relative to it;
    /// Copy brings a file shipped beside the programs into it.
    /// </summary>
    public class WorkingFolder : IDisposable
    {
        private readonly string previous = Environment.CurrentDirectory;
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());

        public WorkingFolder()
        {
            Directory.CreateDirectory(Path);
            Environment.CurrentDirectory = Path;
        }

        public static string Shipped(string name) => System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);

        public void Copy(string name)
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.Combine(Path, name)));
            File.Copy(Shipped(name), System.IO.Path.Combine(Path, name));
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previous;
            Directory.Delete(Path, true);
        }
    }
}
