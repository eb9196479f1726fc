using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.IO;

namespace RenteVio.Tests.DIR;

public class DcmDIRTests
{
    [Fact]
    public void DcmDIR_GivesPatientStudySeriesImages_AndTheFilesOnDisk()
    {
        var folder = NewFolder();
        try
        {
            var dicomdir = MakeDicomdir(folder);

            Assert.Equal(@"PATIENT > [STUDY > [SERIES 1 > [IMAGE DATA\IMG00001, IMAGE DATA\IMG00002], SERIES 2 > [IMAGE DATA\IMG00003]]]",
                Tree(Assert.Single(dicomdir.Children)));
            var files = dicomdir.GetItems(DcmDIR.eDirectroyRecordType.IMAGE).Select(dicomdir.GetReferencedFilePath).ToArray();
            Assert.Equal(new[] { "IMG00001", "IMG00002", "IMG00003" }.Select(n => Path.Combine(folder, "DATA", n)), files);
            Assert.All(files, f => Assert.True(File.Exists(f)));

            Assert.ThrowsAny<DcmException>(() => new DcmDIR(Path.Combine(folder, "DATA", "IMG00001")));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void DcmDIR_LinksLowerLevelsThroughOffsets_NotRecordOrder()
    {
        // DIRLINK.dump stores the records out of tree order; only (0004,1400) and (0004,1420) give the tree.
        var folder = NewFolder();
        try
        {
            var path = Path.Combine(folder, "DICOMDIR");
            Run(folder, "dump2dcm", Path.Combine(DataFolder(), "DIRLINK.dump"), path);

            var dicomdir = new DcmDIR(path);

            Assert.Equal(@"PATIENT > [STUDY > [SERIES 1 > [IMAGE DATA\IMG00001, IMAGE DATA\IMG00002], SERIES 2 > [IMAGE DATA\IMG00003]]]",
                Tree(Assert.Single(dicomdir.Children)));

            // The same header with an empty record sequence: a directory with no records.
            var empty = Path.Combine(folder, "EMPTY.dump");
            File.WriteAllLines(empty, File.ReadLines(Path.Combine(DataFolder(), "DIRLINK.dump")).Take(14)
                .Select(l => l.StartsWith("(0004,120") ? l[..15] + "0" : l).Append("(fffe,e0dd) na"));
            Run(folder, "dump2dcm", empty, Path.Combine(folder, "EMPTY"));
            Assert.Empty(new DcmDIR(Path.Combine(folder, "EMPTY")).Children);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void DcmDIR_ReadsRecordTextInTheRecordsOwnCharacterSet()
    {
        // The image files' patient name is Latin-1 (ISO_IR 100); dcmmkdir puts a (0008,0005) in
        // each record that holds text, and none at the top of the DICOMDIR.
        var folder = NewFolder();
        try
        {
            var dicomdir = MakeDicomdir(folder);

            Assert.Null(dicomdir[0x0008, 0x0005]);
            var patient = Assert.Single(dicomdir.GetItems(DcmDIR.eDirectroyRecordType.PATIENT));
            Assert.Equal("Müller^Jürgen", patient[0x0010, 0x0010].GetString().Trim());
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    // A DICOMDIR made by dcmmkdir over the three images in DATA.
    private static DcmDIR MakeDicomdir(string folder)
    {
        Directory.CreateDirectory(Path.Combine(folder, "DATA"));
        foreach (var name in new[] { "IMG00001", "IMG00002", "IMG00003" })
        {
            Run(folder, "dump2dcm", "+te", Path.Combine(DataFolder(), name + ".dump"), Path.Combine(folder, "DATA", name));
        }
        Run(folder, "dcmmkdir", "+r", "DATA");
        return new DcmDIR(Path.Combine(folder, "DICOMDIR"));
    }

    // Record type, then its series number or referenced file ID, then its lower level.
    private static string Tree(DcmDIR.DirItem item)
    {
        var id = item[0x0020, 0x0011] ?? item[0x0004, 0x1500];
        var text = item.RecordType + (id == null ? "" : " " + id.GetString().Trim());
        return item.Children.Count == 0 ? text : text + " > [" + string.Join(", ", item.Children.Select(Tree)) + "]";
    }

    private static string DataFolder([CallerFilePath] string source = "") => Path.GetDirectoryName(source)!;

    private static string NewFolder()
    {
        var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        return folder;
    }

    private static void Run(string folder, string tool, params string[] args) => Dicom.Dcmtk.RunIn(folder, tool, args);
}
