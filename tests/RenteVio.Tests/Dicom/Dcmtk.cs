using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace RenteVio.Tests.Dicom;

/// <summary>
/// A temporary folder with dcmtk at hand: makes DICOM files from the dumps in Data/Dicom with
/// dump2dcm and reads files back with dcmdump.
/// </summary>
internal sealed class Dcmtk : IDisposable
{
    public readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public Dcmtk() => Directory.CreateDirectory(Folder);

    public void Dispose() => Directory.Delete(Folder, true);

    /// <summary>
    /// dump2dcm of Data/Dicom/name with the given options. The dumps are UTF-8; one that declares
    /// ISO_IR 100 or 101 is handed over in Latin-1 or Latin-2 bytes.
    /// </summary>
    public string Make(string name, params string[] options)
    {
        var text = File.ReadAllText(Path.Combine(DataFolder(), name));
        var dump = Path.Combine(Folder, name);
        var encoding = text.Contains("[ISO_IR 100]") ? Encoding.Latin1
            : text.Contains("[ISO_IR 101]") ? CodePagesEncodingProvider.Instance.GetEncoding(28592)! : new UTF8Encoding(false);
        File.WriteAllBytes(dump, encoding.GetBytes(text));
        var output = Path.Combine(Folder, Path.GetFileNameWithoutExtension(name) + string.Concat(options).Replace('+', '_') + ".dcm");
        Run("dump2dcm", options.Concat(new[] { dump, output }).ToArray());
        return output;
    }

    public string PathOf(string name) => Path.Combine(Folder, name);

    /// <summary>
    /// dcmdump lines of the data set (values in UTF-8, UIDs as numbers); warnings fail the test.
    /// </summary>
    public string[] DataSet(string path) => Dump(path).SkipWhile(l => !l.StartsWith("# Dicom-Data-Set")).Skip(2).ToArray();

    public string[] Dump(string path) => Run("dcmdump", "+U8", "-Un", "+L", path).Split('\n', StringSplitOptions.RemoveEmptyEntries);

    /// <summary>
    /// The value dcmdump shows for the first element with this tag, e.g. "(0010,0010)", or
    /// "    (0008,1155)" inside a first-level item.
    /// </summary>
    public static string Value(string[] lines, string tag)
    {
        var line = lines.First(l => l.StartsWith(tag));
        var value = line.Substring(tag.Length + 4, line.LastIndexOf('#') - tag.Length - 4).TrimEnd();
        return value.StartsWith('[') ? value.Substring(1, value.Length - 2) : value;
    }

    public string Run(string tool, params string[] args) => RunIn(Folder, tool, args);

    /// <summary>
    /// Runs a dcmtk tool in the folder and gives its output; an exit code or a warning fails the test.
    /// </summary>
    public static string RunIn(string folder, string tool, params string[] args)
    {
        var info = new ProcessStartInfo(tool) { WorkingDirectory = folder, RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (var arg in args) { info.ArgumentList.Add(arg); }
        using var process = Process.Start(info)!;
        var output = process.StandardOutput.ReadToEndAsync();
        var error = process.StandardError.ReadToEnd();
        process.WaitForExit();
        Assert.True(process.ExitCode == 0 && error.Length == 0, tool + ": " + error);
        return output.Result;
    }

    private static string DataFolder([CallerFilePath] string source = "") =>
        Path.Combine(Path.GetDirectoryName(source)!, "..", "Data", "Dicom");
}
