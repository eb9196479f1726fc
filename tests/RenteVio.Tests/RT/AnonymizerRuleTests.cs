using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BelmeLor.DICOM.IO;
using BelmeLor.DICOM.RT;
using BelmeLor.DICOM.RT.Anonymizer;
using static BelmeLor.DICOM.RT.Anonymizer.AnonymizeItem;

namespace RenteVio.Tests.RT;

public class AnonymizerRuleTests
{
    [Fact]
    public void RemovePrivateTag_RemovesNestedPrivateTags_AlsoWhenTheTopLevelHasNone_AndKeepsGroupLengths()
    {
        using var set = new RTSet();
        var withLengths = Path.Combine(set.Folder, "lengths.dcm");
        set.Run("dcmconv", "+g", set.PathOf("ct1"), withLengths);
        var ct = new DcmFile(withLengths);
        ct.Remove(0x0009, 0x0000);
        ct.Remove(0x0009, 0x0010);
        ct.Remove(0x0009, 0x1001);
        var rt = new DicomRT();
        rt.Add(DicomRTSetting.GetDefaultSetting(), ct);

        new RTAnonymizer(rt).RemovePrivateTag();
        var output = Path.Combine(set.Folder, "out.dcm");
        ct.Save(output);

        var dump = set.Dump(output);
        Assert.DoesNotContain(dump, l => l.TrimStart().StartsWith("(0009,"));
        Assert.Contains(dump, l => l.TrimStart().StartsWith("(0008,1150)"));
        // dcmconv +g writes the group lengths it counts itself.
        var counted = Path.Combine(set.Folder, "counted.dcm");
        set.Run("dcmconv", "+g", output, counted);
        Assert.Equal(set.Values(counted, "0008,0000"), set.Values(output, "0008,0000"));
    }

    [Fact]
    public void Anonymize_OfACompressedImage_TakesItsPixelDataForNoSequence()
    {
        using var set = new RTSet();
        var rle = Path.Combine(set.Folder, "rle.dcm");
        set.Run("dcmcrle", set.PathOf("ct1"), rle);
        var rt = new DicomRT();
        rt.Add(DicomRTSetting.GetDefaultSetting(), new DcmFile(rle));

        var anonymizer = new RTAnonymizer(rt);
        var results = anonymizer.Execute(AnonymizeSetting.CreateDefaultSetting());
        anonymizer.RemovePrivateTag();
        rt.Save(Path.Combine(set.Folder, "out"));

        Assert.All(results, r => Assert.Equal(RTAnoymizeResult.AnoymizeResult.Success, r.Result));
        var output = Directory.GetFiles(Path.Combine(set.Folder, "out")).Single();
        Assert.Equal("", set.Value(output, "0010,0010"));
        Assert.Equal(set.Dump(rle).SkipWhile(l => !l.StartsWith("(7fe0,0010)")), set.Dump(output).SkipWhile(l => !l.StartsWith("(7fe0,0010)")));
        Assert.DoesNotContain(set.Dump(output), l => l.TrimStart().StartsWith("(0009,"));
    }

    [Fact]
    public void Anonymize_AppliesEachActionPerVR_AtTheTopLevelAndInsideSequences_OnlyForTargets()
    {
        using var set = new RTSet();
        var rt = DicomRTTests.Load(set);
        var setting = new AnonymizeSetting
        {
            Items = new()
            {
                new AnonymizeItem(0x0010, 0x0010, "Anon^Patient"),      // PN
                new AnonymizeItem(0x0008, 0x0020, "20000101"),          // DA
                new AnonymizeItem(0x0020, 0x0011, AnonymizingAction.Empty),  // IS
                new AnonymizeItem(0x0010, 0x1020, AnonymizingAction.Empty),  // DS
                new AnonymizeItem(0x0010, 0x1010, AnonymizingAction.Empty),  // AS
                new AnonymizeItem(0x0008, 0x0080, AnonymizingAction.Remove), // LO
                new AnonymizeItem(0x3006, 0x0026, "ROI"),                    // LO in (3006,0020)
                new AnonymizeItem(0x3006, 0x00A6, AnonymizingAction.Empty),  // PN in (3006,0080)
                new AnonymizeItem(0x3006, 0x0036, AnonymizingAction.Remove), // CS in (3006,0020)
                new AnonymizeItem(0x0010, 0x0020, AnonymizingAction.Empty) { IsTarget = false },
            }
        };

        var results = new RTAnonymizer(rt).Execute(setting);
        rt.Save(Path.Combine(set.Folder, "out"));

        Assert.All(results, r => Assert.Equal(RTAnoymizeResult.AnoymizeResult.Success, r.Result));
        var ct = Directory.GetFiles(Path.Combine(set.Folder, "out"), "CT.*").First();
        Assert.Equal("Anon^Patient", set.Value(ct, "0010,0010"));
        Assert.Equal("20000101", set.Value(ct, "0008,0020"));
        Assert.Equal("", set.Value(ct, "0020,0011"));
        Assert.Equal("", set.Value(ct, "0010,1020"));
        Assert.Equal("", set.Value(ct, "0010,1010"));
        Assert.Null(set.Value(ct, "0008,0080"));
        Assert.Equal("PID12345", set.Value(ct, "0010,0020"));
        var rs = Directory.GetFiles(Path.Combine(set.Folder, "out"), "RTSTRUCT.*").Single();
        Assert.Equal("Anon^Patient", set.Value(rs, "0010,0010"));
        Assert.Equal(new[] { "(3006,0020).(3006,0026)=ROI" }, set.Values(rs, "3006,0026"));
        Assert.Equal(new[] { "(3006,0080).(3006,00a6)=" }, set.Values(rs, "3006,00a6"));
        Assert.Empty(set.Values(rs, "3006,0036"));
    }

    [Fact]
    public void Setting_SavedAndLoaded_ComesBackEqual_AndAMissingBrokenOrOtherVersionFileGivesTheDefaults()
    {
        using var set = new RTSet();
        var path = Path.Combine(set.Folder, "new folder", "setting.json");
        var setting = AnonymizeSetting.CreateDefaultSetting();
        setting.RemoveAllPrivateTags = false;
        setting.Items[0] = new AnonymizeItem(0x0010, 0x0010, "Anon^Patient") { IsTarget = false };

        setting.Save(path);
        var loaded = AnonymizeSetting.Load(path);

        Assert.False(loaded.RemoveAllPrivateTags);
        Assert.Equal(Text(setting), Text(loaded));
        Assert.Contains(Text(loaded), t => t == "0010,0010 Replace Anon^Patient False");

        var defaults = Text(AnonymizeSetting.CreateDefaultSetting());
        Assert.Equal(50, defaults.Length);
        Assert.Equal(defaults, Text(AnonymizeSetting.Load(Path.Combine(set.Folder, "missing.json"))));
        File.WriteAllText(path, File.ReadAllText(path).Replace("\"name\": \"1\"", "\"name\": \"2\""));
        Assert.Equal(defaults, Text(AnonymizeSetting.Load(path)));
        File.WriteAllText(path, "{ \"header\": ");
        Assert.Equal(defaults, Text(AnonymizeSetting.Load(path)));
        Assert.True(AnonymizeSetting.Load(path).RemoveAllPrivateTags);

        File.WriteAllText(path, "{ \"uids\": { \"1.2.840.10008.5.1.4.1.1.481.5\": \"Plan\" } }");
        var rtSetting = DicomRTSetting.Load(path);
        Assert.Equal(DicomRT.RTItem.Plan, rtSetting.GetRTItem(new DcmFile(set.PathOf("rp"))));
        Assert.Equal(DicomRT.RTItem.None, rtSetting.GetRTItem(new DcmFile(set.PathOf("ct1"))));
        Assert.Equal(DicomRTSetting.GetDefaultSetting().TransferSyntaxes, rtSetting.TransferSyntaxes);
    }

    private static string[] Text(AnonymizeSetting setting) =>
        setting.Items.Select(i => $"{i.Group:X4},{i.Element:X4} {i.Action} {i.ReplaceValue} {i.IsTarget}").ToArray();
}
