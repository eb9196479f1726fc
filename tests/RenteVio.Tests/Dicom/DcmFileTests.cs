using System;
using System.Globalization;
using System.IO;
using System.Linq;
using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.Data.VRValues;
using BelmeLor.DICOM.IO;

namespace RenteVio.Tests.Dicom;

/// <summary>
/// The jobs of the DICOM core: read, typed values, edit and save, non-DICOM input, character sets.
/// </summary>
public class DcmFileTests
{
    [Theory]
    [InlineData("+te")]
    [InlineData("+ti")]
    [InlineData("+tb")]
    public void DcmFile_ReadsTheValuesDcmdumpShows_InEachTransferSyntax(string syntax)
    {
        using var dcmtk = new Dcmtk();
        var path = dcmtk.Make("ct.dump", syntax);
        var dump = dcmtk.DataSet(path);

        var file = new DcmFile(path);

        Assert.Equal(Dcmtk.Value(dump, "(0010,0010)"), file.PatientName);
        Assert.Equal(Dcmtk.Value(dump, "(0010,0020)"), file.PatientID);
        Assert.Equal(Dcmtk.Value(dump, "(0020,000d)"), file.StudyInstanceUID);
        Assert.Equal(Dcmtk.Value(dump, "(0008,0060)"), file.Modality);
        Assert.Equal(Dcmtk.Value(dump, "(0028,0010)"), file.Height.ToString());
        Assert.Equal(Dcmtk.Value(dump, "(0028,0011)"), file.Width.ToString());
        Assert.Equal(new DateTime(2024, 1, 31, 13, 45, 1, 250), file.StudyDateTime);
        Assert.Equal(Dcmtk.Value(dump, "(0010,1010)"), new ASValue(file[0x0010, 0x1010]!.GetString().Trim()).ValueString);
        var item = Assert.Single(file[0x0008, 0x1140]!.Sequence);
        Assert.Equal(Dcmtk.Value(dump, "    (0008,1155)"), item[0x0008, 0x1155]!.GetString());
    }

    [Fact]
    public void DataElement_GivesValuesByType()
    {
        using var dcmtk = new Dcmtk();
        var file = new DcmFile(dcmtk.Make("ct.dump", "+tb"));

        Assert.Equal(1.75, file[0x0010, 0x1020]!.GetDouble());
        Assert.Equal(3, file.SeriesNumber);
        Assert.Equal(new[] { -250, -250, 12.5 }, file.ImagePositionPatient);
        Assert.Equal((ushort)16, file[0x0028, 0x0100]!.GetUShort());
        Assert.False(file[0x0028, 0x0010]!.IsRetiredTag);

        // A decimal string keeps '.' under a culture whose decimal separator is ','.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(1.75, file[0x0010, 0x1020]!.GetDouble());
            Assert.Equal(new[] { -250, -250, 12.5 }, file.ImagePositionPatient);
            file[0x0010, 0x1020]!.SetDouble(1.5);
            Assert.Equal("1.5", file[0x0010, 0x1020]!.GetString().Trim());
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void EnumPlaneType_ListsEveryPlane_TheSelectableOnesLeaveAxialOut()
    {
        Assert.Equal(new[] { DcmFile.PlaneType.Axial, DcmFile.PlaneType.Coronal, DcmFile.PlaneType.Sagittal }, DcmFile.EnumPlaneType());
        Assert.Equal(new[] { DcmFile.PlaneType.Coronal, DcmFile.PlaneType.Sagittal }, DcmFile.EnumSelectablePlaneType());
    }

    [Theory]
    [InlineData("+te")]
    [InlineData("+ti")]
    [InlineData("+tb")]
    public void EditedValues_SaveAsSet_AndTheOtherElementsStay(string syntax)
    {
        using var dcmtk = new Dcmtk();
        var path = dcmtk.Make("ct.dump", syntax);
        var before = dcmtk.DataSet(path);
        var file = new DcmFile(path);

        file[0x0010, 0x0010]!.SetString("Roe^Jane");
        file[0x0008, 0x0090]!.SetString("Zoë^Émile");
        file[0x0020, 0x0011]!.SetInt(12);
        file[0x0008, 0x0020]!.SetDateTime(new DateTime(2001, 2, 3));
        file[0x0010, 0x1010]!.SetAS(new ASValue(ASValue.AgeType.Weeks, 7));
        file.UpdateSopInstanceUid("1.2.3.99");
        var sequence = file[0x0008, 0x1140]!;
        sequence.Sequence[0][0x0008, 0x1155]!.SetString("1.2.3.4.5.6.1.12345");
        sequence.Sequence[0].UpdateBufferSize(file.TransferSyntax);
        sequence.UpdateSQBufferSize(file.TransferSyntax);
        file.Remove(0x0009, 0x1001);
        var output = dcmtk.PathOf("out.dcm");
        file.Save(output);

        var after = dcmtk.DataSet(output);
        Assert.Equal("Roe^Jane", Dcmtk.Value(after, "(0010,0010)"));
        Assert.Equal("Zoë^Émile", Dcmtk.Value(after, "(0008,0090)"));
        Assert.Equal("12", Dcmtk.Value(after, "(0020,0011)"));
        Assert.Equal("20010203", Dcmtk.Value(after, "(0008,0020)"));
        Assert.Equal("007W", Dcmtk.Value(after, "(0010,1010)"));
        Assert.Equal("1.2.3.99", Dcmtk.Value(after, "(0008,0018)"));
        Assert.Equal("1.2.3.99", Dcmtk.Value(dcmtk.Dump(output), "(0002,0003)"));
        Assert.Equal("1.2.3.4.5.6.1.12345", Dcmtk.Value(after, "    (0008,1155)"));
        var changed = new[] { "(0010,0010)", "(0008,0090)", "(0020,0011)", "(0008,0020)", "(0010,1010)", "(0008,0018)", "(0008,1140)", "  (fffe,e000)", "    (0008,1155)", "(0009,1001)" };
        Assert.Equal(before.Where(l => !changed.Any(l.StartsWith)), after.Where(l => !changed.Any(l.StartsWith)));
        Assert.Equal(before.Length - 1, after.Length);
    }

    [Fact]
    public void FileThatIsNotDicom_GivesDcmException()
    {
        using var dcmtk = new Dcmtk();
        var text = dcmtk.PathOf("notes.txt");
        File.WriteAllText(text, "These are notes, not a DICOM file.\n");
        var bytes = File.ReadAllBytes(dcmtk.Make("ct.dump", "+te"));
        var truncated = dcmtk.PathOf("truncated.dcm");
        File.WriteAllBytes(truncated, bytes.Take(bytes.Length - 5).ToArray());

        Assert.ThrowsAny<DcmException>(() => new DcmFile(text));
        Assert.ThrowsAny<DcmException>(() => new DcmFile(truncated));
        Assert.False(DcmFile.IsDicomFile(text));
    }

    /// <summary>
    /// ISO_IR 100 and 192 (also inside a sequence item) as dcmdump shows them; ISO_IR 101 needs
    /// a code page of its own; ISO 2022 IR 87 switches sets with escapes, which dcmdump does not decode.
    /// </summary>
    [Fact]
    public void Names_ReadInTheCharacterSetOfTheFile()
    {
        using var dcmtk = new Dcmtk();
        var latin1 = dcmtk.Make("ct.dump", "+te");
        var utf8 = dcmtk.Make("utf8.dump", "+te");
        var latin2 = dcmtk.Make("latin2.dump", "+te");

        var file = new DcmFile(latin1);
        Assert.Equal(Dcmtk.Value(dcmtk.DataSet(latin1), "(0008,0090)"), file.GetStringValue(0x0008, 0x0090)!.TrimEnd());
        file = new DcmFile(utf8);
        Assert.Equal(Dcmtk.Value(dcmtk.DataSet(utf8), "(0010,0010)"), file.PatientName);
        Assert.Equal(Dcmtk.Value(dcmtk.DataSet(utf8), "(0008,1010)"), file.GetStringValue(0x0008, 0x1010)!.TrimEnd());
        Assert.Equal(Dcmtk.Value(dcmtk.DataSet(utf8), "    (0010,0010)"), file[0x0008, 0x1140]!.Sequence[0][0x0010, 0x0010]!.GetString().TrimEnd());
        Assert.Equal(Dcmtk.Value(dcmtk.DataSet(latin2), "(0010,0010)"), new DcmFile(latin2).PatientName);
        Assert.Equal("Yamada^Tarou=山田^太郎=やまだ^たろう", new DcmFile(dcmtk.Make("jp.dump", "+te")).PatientName);
    }
}
