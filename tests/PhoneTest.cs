/*
 * Base for xunit tests that run App through a Host: the constructor sends Console output into a
 * buffer that Output reads back, and Dispose restores the saved writer and culture. Launch must
 * come first, since it writes the gamesetting.txt state with Store and only then builds and
 * launches the host that Run and Named use. Store and Stored share one file in the application's
 * isolated storage.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using Phone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MyApp8.Tests
{
    /// <summary>
    /// Drives App through the phone stand-in's host, with gamesetting.txt set up beforehand and
    /// standard output captured.
    /// </summary>
    public abstract class PhoneTest : IDisposable
    {
        private const string FileName = "gamesetting.txt";
        private readonly TextWriter console = Console.Out;
        /// <summary>
        /// Captured at construction so Dispose can undo any culture change a test makes.
        /// </summary>
        private readonly CultureInfo culture = CultureInfo.CurrentCulture;
        private readonly StringWriter output = new StringWriter();
        protected Host host;

        protected PhoneTest()
        {
            Console.SetOut(output);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            CultureInfo.CurrentCulture = culture;
        }

        protected string Output => output.ToString();

        protected App App => (App)Application.Current;

        /// <summary>
        /// Writes the state line, or removes the file for null.
        /// </summary>
        protected static void Store(string line)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // Deleting first means a null line leaves no file at all.
                store.DeleteFile(FileName);
                if (line != null)
                {
                    using (var writer = new StreamWriter(store.CreateFile(FileName)))
                    {
                        writer.WriteLine(line);
                    }
                }
            }
        }

        protected static string Stored()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var reader = new StreamReader(store.OpenFile(FileName, FileMode.Open)))
            {
                // Only the first line is returned, and FileMode.Open throws if the file is absent.
                return reader.ReadLine();
            }
        }

        protected void Launch(string stored)
        {
            Store(stored);
            host = new Host(() => new App());
            host.Launch();
        }

        protected void Run(params string[] commands)
        {
            // Commands reach the host one at a time, in the given order.
            Array.ForEach(commands, host.Run);
        }

        protected T Named<T>(string name)
        {
            return (T)host.Page.FindName(name);
        }
    }
}
