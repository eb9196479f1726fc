using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace RenteVio.Tests.RT;

/// <summary>
/// A temporary folder holding the RT set made from the dumps beside this file with dump2dcm
/// (implicit VR little endian): ct1, ct2, rs, rp, rd of one study and other of a second study.
/// Reads files back with dcmdump.
/// </summary>
internal sealed class RTSet : IDisposable
{
    public static readonly string[] Names = { "ct1", "ct2", "rs", "rp", "rd", "other" };

    public readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public RTSet()
    {
        Directory.CreateDirectory(Source);
        foreach (var name in Names)
        {
            Run("dump2dcm", "+ti", Path.Combine(DataFolder(), name + ".dump"), Path.Combine(Source, name + ".dcm"));
        }
    }

    public string Source => Path.Combine(Folder, "src");

    public string PathOf(string name) => Path.Combine(Source, name + ".dcm");

    public void Dispose() => Directory.Delete(Folder, true);

    /// <summary>
    /// Every element with this tag at any depth, as "path=value", e.g.
    /// "(3006,0039).(3006,0040).(3006,0016).(0008,1155)=1.2.3.1.1.1".
    /// </summary>
    public string[] Values(string path, string tag) =>
        Run("dcmdump", "-Un", "+p", "+P", tag, path).Split('\n', StringSplitOptions.RemoveEmptyEntries)
            .Select(l => l.Substring(0, l.IndexOf(' ')) + "=" + Value(l)).ToArray();

    /// <summary>
    /// The value of the top-level element with this tag, or null when it is absent.
    /// </summary>
    public string Value(string path, string tag) =>
        Values(path, tag).Where(v => v.StartsWith("(" + tag + ")=")).Select(v => v.Substring(tag.Length + 3)).FirstOrDefault();

    /// <summary>
    /// All lines dcmdump prints for the file; warnings fail the test.
    /// </summary>
    public string[] Dump(string path) => Run("dcmdump", "-Un", "+L", path).Split('\n', StringSplitOptions.RemoveEmptyEntries);

    private static string Value(string line)
    {
        var start = line.IndexOf(' ') + 4;
        var value = line.Substring(start, line.LastIndexOf('#') - start).TrimEnd();
        return value.StartsWith('[') ? value.Substring(1, value.Length - 2) : value == "(no value available)" ? "" : value;
    }

    public string Run(string tool, params string[] args) => Dicom.Dcmtk.RunIn(Folder, tool, args);

    private static string DataFolder([CallerFilePath] string source = "") => Path.GetDirectoryName(source)!;
}
