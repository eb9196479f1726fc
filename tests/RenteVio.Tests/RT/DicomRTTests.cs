using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using BelmeLor.DICOM.IO;
using BelmeLor.DICOM.RT;
using BelmeLor.DICOM.RT.Anonymizer;
using BelmeLor.DICOM.RT.StructureSet;

namespace RenteVio.Tests.RT;

public class DicomRTTests
{
    private static readonly string[] Study = { "ct1", "ct2", "rs", "rp", "rd" };

    [Fact]
    public async Task LoadFromFolder_GroupsTheFilesByStudy_IntoTheListOfTheirKind()
    {
        using var set = new RTSet();
        // A DICOM file without a SOP Class UID, as a DICOMDIR is, is of no kind.
        var noClass = new DcmFile(set.PathOf("ct1"));
        noClass.Remove(0x0008, 0x0016);
        noClass.Save(Path.Combine(set.Source, "DICOMDIR"));

        var studies = await DicomRT.LoadFromFolderAsync(set.Source, DicomRTSetting.GetDefaultSetting());

        Assert.Equal(2, studies.Count);
        var rt = studies.Single(s => s.Modality.Count == 2);
        Assert.Equal(new[] { "ct1", "ct2" }, rt.Modality.Select(Name).OrderBy(n => n));
        Assert.Equal("rp", Name(Assert.Single(rt.Plan)));
        Assert.Equal("rs", Name(Assert.Single(rt.Structure)));
        Assert.Equal("rd", Name(Assert.Single(rt.Dose)));
        Assert.Empty(rt.Image);
        var other = studies.Single(s => s != rt);
        Assert.Equal("other", Name(Assert.Single(other.EnumAllFiles())));
        Assert.Equal("1.2.3.2", other.Modality[0].StudyInstanceUID);
    }

    [Fact]
    public void Anonymize_WithTheDefaultSetting_EmptiesTheTags_GivesNewUids_AndRemovesPrivateTags()
    {
        using var set = new RTSet();
        var rt = Load(set);
        var setting = AnonymizeSetting.CreateDefaultSetting();

        var anonymizer = new RTAnonymizer(rt);
        var results = anonymizer.Execute(setting);
        anonymizer.RemovePrivateTag();
        rt.Save(Path.Combine(set.Folder, "out"));

        Assert.All(results, r => Assert.Equal(RTAnoymizeResult.AnoymizeResult.Success, r.Result));
        // Every result names its file by the SOP Instance UID the file was loaded with.
        Assert.Equal(Study.Select(n => set.Value(set.PathOf(n), "0008,0018")).OrderBy(u => u),
            results.Select(r => r.SOPInstanceUID).Distinct().OrderBy(u => u));
        var outputs = Directory.GetFiles(Path.Combine(set.Folder, "out"));
        Assert.Equal(5, outputs.Length);
        var newUids = outputs.SelectMany(f => new[] { "0008,0018", "0020,000d", "0020,000e", "0020,0052" }.Select(t => set.Value(f, t))).ToList();
        Assert.All(newUids, u => Assert.Matches(@"^2\.25\.[1-9][0-9]*(\.[0-9]+)?$", u));
        Assert.All(newUids, u => Assert.True(u.Length <= 64));
        Assert.Equal(5, outputs.Select(f => set.Value(f, "0008,0018")).Distinct().Count());
        Assert.Single(outputs.Select(f => set.Value(f, "0020,000d")).Distinct());
        foreach (var file in outputs)
        {
            Assert.Equal("", set.Value(file, "0010,0010"));
            Assert.Equal("", set.Value(file, "0010,0020"));
            Assert.Equal("", set.Value(file, "0008,0020"));
            Assert.Equal(set.Value(file, "0008,0018"), set.Value(file, "0002,0003"));
            Assert.DoesNotContain(set.Dump(file), l => Regex.IsMatch(l.TrimStart(), @"^\((0009|3007),"));
            Assert.Equal(Path.GetFileName(file), $"{set.Value(file, "0008,0060")}.{set.Value(file, "0008,0018")}.dcm");
        }
        var ct = outputs.Single(f => set.Value(f, "0008,0018") == rt.Modality[0].SOPInstanceUID);
        Assert.Equal("", set.Value(ct, "0010,1020")); // DS
        Assert.Equal("", set.Value(ct, "0020,0011")); // IS
        Assert.Equal("", set.Value(ct, "0008,0080"));
        Assert.Equal("", set.Value(ct, "0008,103e"));
        Assert.Equal("CT", set.Value(ct, "0008,0060"));
    }

    [Fact]
    public void Anonymize_KeepsEveryReferenceInsideTheSet_PointingAtTheNewUids()
    {
        using var set = new RTSet();
        var rt = Load(set);
        var old = Study.ToDictionary(n => n, n => rt.EnumAllFiles().Single(f => Name(f) == n));
        var ct1Sop = old["ct1"].SOPInstanceUID;

        new RTAnonymizer(rt).Execute(AnonymizeSetting.CreateDefaultSetting());
        rt.Save(Path.Combine(set.Folder, "out"));

        var path = Study.ToDictionary(n => n, n => Path.Combine(set.Folder, "out", DicomRTName(old[n])));
        string Top(string name, string tag) => set.Value(path[name], tag);
        Assert.NotEqual(ct1Sop, Top("ct1", "0008,0018"));
        Assert.Equal(new[]
        {
            "(3006,0010).(3006,0012).(0008,1155)=" + Top("rs", "0020,000d"),
            "(3006,0010).(3006,0012).(3006,0014).(3006,0016).(0008,1155)=" + Top("ct1", "0008,0018"),
            "(3006,0010).(3006,0012).(3006,0014).(3006,0016).(0008,1155)=" + Top("ct2", "0008,0018"),
            "(3006,0039).(3006,0040).(3006,0016).(0008,1155)=" + Top("ct1", "0008,0018"),
        }, set.Values(path["rs"], "0008,1155"));
        Assert.Equal(new[] { "(3006,0010).(3006,0012).(3006,0014).(0020,000e)=" + Top("ct1", "0020,000e") },
            set.Values(path["rs"], "0020,000e").Skip(1));
        Assert.Equal(Top("ct1", "0020,0052"), Top("rs", "0020,0052"));
        Assert.Equal(new[] { "(3006,0010).(0020,0052)=" + Top("ct1", "0020,0052") }, set.Values(path["rs"], "0020,0052").Skip(1));
        Assert.Equal(new[] { "(3006,0020).(3006,0024)=" + Top("ct1", "0020,0052") }, set.Values(path["rs"], "3006,0024"));
        Assert.Equal(new[] { "(300c,0060).(0008,1155)=" + Top("rs", "0008,0018") }, set.Values(path["rp"], "0008,1155"));
        Assert.Equal(new[] { "(300c,0002).(0008,1155)=" + Top("rp", "0008,0018") }, set.Values(path["rd"], "0008,1155"));
        Assert.Equal(new[] { "(0008,1140).(0008,1155)=" + Top("ct2", "0008,0018") }, set.Values(path["ct1"], "0008,1155"));
        Assert.Single(Study.Select(n => Top(n, "0020,000d")).Distinct());
    }

    [Fact]
    public void Export_ToAFolder_ToAZip_AndOverTheSourceFiles_WritesWhatDcmdumpReads()
    {
        using var set = new RTSet();
        var rt = Load(set);
        new RTAnonymizer(rt).Execute(AnonymizeSetting.CreateDefaultSetting());
        var names = rt.EnumAllFiles().Select(f => DicomRTName(f)).OrderBy(n => n).ToArray();
        var sops = rt.EnumAllFiles().ToDictionary(f => f.Path, f => f.SOPInstanceUID);

        var zipFolder = Path.Combine(set.Folder, "zip");
        Directory.CreateDirectory(zipFolder);
        DataStore.SaveZipFile(rt, zipFolder, CancellationToken.None);
        var zip = Assert.Single(Directory.GetFiles(zipFolder));
        Assert.Equal(rt.Modality[0].StudyInstanceUID + ".zip", Path.GetFileName(zip));
        ZipFile.ExtractToDirectory(zip, Path.Combine(set.Folder, "unzipped"));
        var unzipped = Directory.GetFiles(Path.Combine(set.Folder, "unzipped"));
        Assert.Equal(names, unzipped.Select(Path.GetFileName).OrderBy(n => n));
        Assert.All(unzipped, f => Assert.Equal(set.Value(f, "0008,0018") + ".dcm", Path.GetFileName(f).Substring(Path.GetFileName(f).IndexOf('.') + 1)));

        DataStore.SaveDicomFiles(rt, CancellationToken.None);
        foreach (var (source, sop) in sops)
        {
            Assert.Equal(sop, set.Value(source, "0008,0018"));
            Assert.Equal("", set.Value(source, "0010,0010"));
        }
        Assert.Equal("1.2.3.2", set.Value(set.PathOf("other"), "0020,000d"));
    }

    [Fact]
    public void Export_Cancelled_LeavesNoZipAndTheSourceFiles()
    {
        using var set = new RTSet();
        var rt = Load(set);
        new RTAnonymizer(rt).Execute(AnonymizeSetting.CreateDefaultSetting());
        var cancelled = new CancellationToken(true);

        Assert.Throws<OperationCanceledException>(() => DataStore.SaveZipFile(rt, set.Folder, cancelled));
        Assert.Throws<OperationCanceledException>(() => DataStore.SaveDicomFiles(rt, cancelled));

        Assert.Empty(Directory.GetFiles(set.Folder));
        Assert.Equal("Doe^John", set.Value(set.PathOf("ct1"), "0010,0010"));
    }

    [Fact]
    public void StructureSetItems_ReadColourContourAndPhysicalProperty()
    {
        using var set = new RTSet();
        var rs = new DcmFile(set.PathOf("rs"));

        var roi = rs[0x3006, 0x0039].Sequence.Single();
        Assert.Equal(new ROIColor(255, 0, 128), ROIColor.GetInstance(roi));
        var contour = RTContour.GetInstance(roi[0x3006, 0x0040].Sequence.Single());
        Assert.Equal("CLOSED_PLANAR", contour.GeometricType);
        Assert.Equal(new[] { "-10.5\\-10\\0", "10\\-10\\0", "10\\10\\0", "-10\\10\\0" }, contour.Coordinates.Select(c => c.ToString()));
        var property = ROIPhysicalProperties.GetInstance(rs[0x3006, 0x0080].Sequence.Single());
        Assert.Equal("REL_ELEC_DENSITY", property.Type);
        Assert.Equal(1.05, property.Value);
    }

    internal static DicomRT Load(RTSet set)
    {
        var rt = new DicomRT();
        foreach (var name in Study)
        {
            rt.Add(DicomRTSetting.GetDefaultSetting(), new DcmFile(set.PathOf(name)));
        }
        return rt;
    }

    private static string Name(DcmFile file) => Path.GetFileNameWithoutExtension(file.Path);

    private static string DicomRTName(DcmFile file) => $"{file.Modality}.{file.SOPInstanceUID}.dcm";
}
