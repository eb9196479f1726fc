using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.Data.VRValues;
using BelmeLor.DICOM.IO;

namespace RenteVio.Tests.Dicom;

/// <summary>
/// The rules reading and saving rest on: length styles, VR checks, transfer syntaxes.
/// </summary>
public class DcmRuleTests
{
    /// <summary>
    /// (0008,1140) with an empty item and two items of (0008,1155), then (0010,0010), with defined
    /// (false) and undefined (true) lengths mixed between the sequence and its items, which dcmtk
    /// does not write; the same styles throughout are read and saved in the tests with dcmtk's files.
    /// </summary>
    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void SequenceAndItems_WithMixedLengthStyles_ReadAndSave(bool undefinedSequence, bool undefinedItems)
    {
        using var dcmtk = new Dcmtk();
        var item = Element(0x0008, 0x1155, "UI", "1.2.3.9.9\0");
        var items = Item(Array.Empty<byte>(), false).Concat(Item(item, undefinedItems)).Concat(Item(item, undefinedItems)).ToArray();
        var path = WriteFile(dcmtk, Sequence(0x0008, 0x1140, items, undefinedSequence).Concat(Element(0x0010, 0x0010, "PN", "After^Sequence")));

        var file = new DcmFile(path);

        var sequence = file[0x0008, 0x1140]!.Sequence;
        Assert.Equal(new int[] { 0, 1, 1 }, sequence.Select(i => i.Elements.EnumElements().Count()));
        Assert.All(sequence.Skip(1), i => Assert.Equal("1.2.3.9.9", i[0x0008, 0x1155]!.GetString()));
        Assert.Equal("After^Sequence", file.PatientName);
        var output = dcmtk.PathOf("out.dcm");
        file.Save(output);
        Assert.Equal(dcmtk.DataSet(path), dcmtk.DataSet(output));
    }

    [Fact]
    public void EncapsulatedPixelData_EndsAtTheSequenceDelimiter()
    {
        using var dcmtk = new Dcmtk();
        var rle = dcmtk.PathOf("rle.dcm");
        dcmtk.Run("dcmcrle", dcmtk.Make("ct.dump", "+te"), rle);
        var padded = dcmtk.PathOf("padded.dcm");
        dcmtk.Run("dcmconv", "+p", "256", "0", rle, padded);

        var file = new DcmFile(padded);

        Assert.Equal(DcmTransferSyntax.eFormat.Encapsulated, file.TransferSyntax.Format);
        var fragments = file[0x7FE0, 0x0010]!.Sequence;
        Assert.Equal(3, fragments.Count);
        Assert.True(SequenceItem.IsEndOfSeqElement(fragments[2].Group, fragments[2].Element));
        Assert.NotNull(file[0xFFFC, 0xFFFC]);
        var output = dcmtk.PathOf("out.dcm");
        file.Save(output);
        Assert.Equal(dcmtk.DataSet(padded), dcmtk.DataSet(output));
        // Fragments set by code, with no delimiter among them, are saved with one.
        fragments.RemoveAt(2);
        file.Save(output);
        Assert.Equal(dcmtk.DataSet(padded), dcmtk.DataSet(output));
    }

    [Fact]
    public void ValueChecks_AcceptEmptyValues_AndRejectWrongOnes()
    {
        using var dcmtk = new Dcmtk();
        var file = new DcmFile(dcmtk.Make("ct.dump", "+te"));

        file[0x0020, 0x0011]!.SetString("");
        file[0x0010, 0x1020]!.SetString("");
        Assert.Null(file.HaveValue(0x0020, 0x0011));
        Assert.Null(file.HaveValue(0x0010, 0x1020));
        file[0x0010, 0x0010]!.SetPN(new PNValue());
        Assert.Null(file.HaveValue(0x0010, 0x0010));

        Assert.ThrowsAny<DcmException>(() => file[0x0020, 0x0011]!.SetString("12a"));
        Assert.ThrowsAny<DcmException>(() => file[0x0010, 0x1020]!.SetString("1.5e"));
        Assert.ThrowsAny<DcmException>(() => file[0x0008, 0x0060]!.SetString("ct"));
        Assert.ThrowsAny<DcmException>(() => file[0x0008, 0x0020]!.SetString("20241345"));
        Assert.Throws<DcmVRException>(() => file[0x0010, 0x0010]!.GetInt());
        Assert.Throws<DcmVRException>(() => file[0x0028, 0x0010]!.GetString());
        // The still empty Series Number is removed by its tag as any other element.
        file.Remove(0x0020, 0x0011);
        Assert.Null(file[0x0020, 0x0011]);
    }

    [Fact]
    public void BareDataset_ReadsAsImplicitLittleEndian_AndSavesAsPart10()
    {
        using var dcmtk = new Dcmtk();
        var bare = dcmtk.Make("ct.dump", "-F", "+ti");

        var file = new DcmFile(bare);

        Assert.False(DcmFile.IsDicomFile(bare));
        Assert.Equal(DcmTransferSyntax.Default, file.TransferSyntax);
        Assert.Equal("Doe^John^^Dr.^Jr.", file.PatientName);
        var output = dcmtk.PathOf("out.dcm");
        file.Save(output);
        Assert.True(DcmFile.IsDicomFile(output));
        var meta = dcmtk.Dump(output);
        Assert.Equal(DcmUID.ImplicitVRLittleEndian.UID, Dcmtk.Value(meta, "(0002,0010)"));
        Assert.Equal("1.2.3.4.5.6.1.1", Dcmtk.Value(meta, "(0002,0003)"));
        Assert.Equal(dcmtk.DataSet(bare), dcmtk.DataSet(output));
    }

    [Theory]
    [InlineData("+te", "Little Endian Explicit")]
    [InlineData("+ti", "Little Endian Implicit")]
    [InlineData("+tb", "Big Endian Explicit")]
    public void Save_KeepsTheTransferSyntaxOfTheFile(string syntax, string name)
    {
        using var dcmtk = new Dcmtk();
        var path = dcmtk.Make("ct.dump", syntax, "-e");
        var output = dcmtk.PathOf("out.dcm");
        // Loading into a file that already holds another one takes the new file's meta header.
        var file = new DcmFile(dcmtk.Make("ct.dump", syntax == "+tb" ? "+te" : "+tb"));
        file.Load(path);

        file.Save(output);

        Assert.Contains("# Used TransferSyntax: " + name, dcmtk.Dump(output).SkipWhile(l => !l.StartsWith("# Dicom-Data-Set")));
        Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(output));
    }

    private static string WriteFile(Dcmtk dcmtk, IEnumerable<byte> dataset)
    {
        var meta = Element(0x0002, 0x0001, "OB", "\0\u0001").Concat(Element(0x0002, 0x0010, "UI", DcmUID.ExplicitVRLittleEndian.UID + "\0")).ToArray();
        var path = dcmtk.PathOf("mixed.dcm");
        File.WriteAllBytes(path, new byte[128].Concat(Encoding.ASCII.GetBytes("DICM")).Concat(Element(0x0002, 0x0000, "UL", meta.Length)).Concat(meta)
            .Concat(Element(0x0008, 0x0018, "UI", "1.2.3.7\0")).Concat(dataset).ToArray());
        return path;
    }

    // Explicit VR little endian encodings.
    private static IEnumerable<byte> Element(ushort group, ushort element, string vr, object value)
    {
        var bytes = value is int number ? BitConverter.GetBytes(number) : Encoding.Latin1.GetBytes((string)value);
        var head = Tag(group, element).Concat(Encoding.ASCII.GetBytes(vr));
        return vr == "OB" ? head.Concat(new byte[2]).Concat(BitConverter.GetBytes(bytes.Length)).Concat(bytes)
            : head.Concat(BitConverter.GetBytes((ushort)bytes.Length)).Concat(bytes);
    }

    private static IEnumerable<byte> Item(IEnumerable<byte> body, bool undefined) =>
        Tag(0xFFFE, 0xE000).Concat(BitConverter.GetBytes(undefined ? -1 : body.Count())).Concat(body)
            .Concat(undefined ? Tag(0xFFFE, 0xE00D).Concat(new byte[4]) : Array.Empty<byte>());

    private static IEnumerable<byte> Sequence(ushort group, ushort element, byte[] items, bool undefined) =>
        Tag(group, element).Concat(Encoding.ASCII.GetBytes("SQ")).Concat(new byte[2]).Concat(BitConverter.GetBytes(undefined ? -1 : items.Length)).Concat(items)
            .Concat(undefined ? Tag(0xFFFE, 0xE0DD).Concat(new byte[4]) : Array.Empty<byte>());

    private static IEnumerable<byte> Tag(ushort group, ushort element) => BitConverter.GetBytes(group).Concat(BitConverter.GetBytes(element));
}
