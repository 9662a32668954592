using System;
using System.IO;
using Xunit;

// The shell, the registry and the phone's drive are one per process, as on the phone.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CustomSystemSounds.Tests
{
    /// <summary>
    /// Starts the app through the phone's shell on a C: drive of its own, whose sounds folder
    /// holds the given files, and hands it the user's touches. The registry lives for the whole
    /// test run, so each test works on events of its own.
    /// </summary>
    public sealed class Device : IDisposable
    {
        public readonly string Drive = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly Phone.Shell shell;

        public Device(params string[] sounds)
        {
            Directory.CreateDirectory(Path.Combine(Drive, "Data"));
            if (sounds.Length > 0)
                Directory.CreateDirectory(Path.Combine(Drive, "Programs/CommonFiles/Sounds"));
            foreach (var sound in sounds)
                File.WriteAllText(Path.Combine(Drive, "Programs/CommonFiles/Sounds", sound), "");
            Environment.SetEnvironmentVariable("PHONE_DRIVE_C", Drive);
            shell = Phone.Shell.Start();
        }

        // runs the commands, one a line, and returns what they printed
        public string Do(params string[] commands)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            foreach (var command in commands)
                shell.Execute(command);
            Console.SetOut(console);
            return output.ToString().Trim().Replace("\r", "");
        }

        public void Dispose()
        {
            Directory.Delete(Drive, true);
        }
    }
}
