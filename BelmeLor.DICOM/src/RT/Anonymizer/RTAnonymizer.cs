using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BelmeLor.Common;
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.IO;
using BelmeLor.DICOM.Util;

namespace BelmeLor.DICOM.RT.Anonymizer;

public class RTAnonymizer {
    private readonly DicomRT m_source;

    public RTAnonymizer(DicomRT source) {
        m_source = source;
    }

    public Task<List<RTAnoymizeResult>> ExecuteAsync(AnonymizeSetting setting, IProgress<RTAnoymizeResult> progress = null) =>
        Task.Run(() => Execute(setting, progress));

    public List<RTAnoymizeResult> Execute(AnonymizeSetting setting, IProgress<RTAnoymizeResult> progress = null) {
        Dictionary<string, string> uidDictionary = new Dictionary<string, string>();
        IRTAnonymizer[] anonymizers = {
            new ModalityAnonymizer(m_source),
            new PatientAnonymizer(m_source),
            new StudyAnonymizer(m_source),
            new SeriesAnonymizer(m_source),
            new FrameOfReferenceAnonymizer(m_source)
        };

        var results = new List<RTAnoymizeResult>();
        foreach (var anonymizer in anonymizers) {
            results.AddRange(anonymizer.Run(setting, uidDictionary, progress));
        }

        return results;
    }


    public void RemovePrivateTag() {
        foreach (DcmFile file in m_source.EnumAllFiles()) {
            RemovePrivateTag(file);
        }
    }


    private static void RemovePrivateTag(DcmFile file) {
        file.Elements.Remove(file.Elements.EnumPrivateElements().ToList());

        foreach (var sq in file.Elements.EnumSequences().ToList()) {
            RemovePrivateTag(file, sq);
        }

        file.Elements.UpdateGroupLength();
    }

    private static void RemovePrivateTag(DcmFile file, DataElement sq) {
        var transferSyntax = file.TransferSyntax;
        foreach (var item in sq.Sequence) {
            RemovePrivateTag(file, item);
        }

        sq.UpdateSQBufferSize(transferSyntax);
    }

    private static void RemovePrivateTag(DcmFile file, SequenceItem item) {
        var transferSyntax = file.TransferSyntax;

        foreach (var el in item.Elements.EnumPrivateElements().ToList()) {
            item.Elements.Remove(el);
        }

        foreach (var sq in item.Elements.EnumSequences().ToList()) {
            RemovePrivateTag(file, sq);
        }

        item.UpdateBufferSize(transferSyntax);
    }

    internal static void ChangeUID(DcmFile file, Dictionary<string, string> dic) {
        if (file is null) {
            return;
        }

        var index = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        //UID群の匿名化
        var sop = file[DcmTag.SOPInstanceUID.Group, DcmTag.SOPInstanceUID.Element];
        sop?.SetString(dic.GetOrCreate(file.SOPInstanceUID, _ => DcmHelper.CreateInstanceUid(index++)));

        var study = file[DcmTag.StudyInstanceUID.Group, DcmTag.StudyInstanceUID.Element];
        study?.SetString(dic.GetOrCreate(file.StudyInstanceUID, _ => DcmHelper.CreateInstanceUid(index++)));

        var series = file[DcmTag.SeriesInstanceUID.Group, DcmTag.SeriesInstanceUID.Element];
        series?.SetString(dic.GetOrCreate(file.SeriesInstanceUID, _ => DcmHelper.CreateInstanceUid(index++)));

        var frameOfReference = file[DcmTag.FrameOfReferenceUID.Group, DcmTag.FrameOfReferenceUID.Element];
        frameOfReference?.SetString(dic.GetOrCreate(file.FrameOfReferenceUID, _ => DcmHelper.CreateInstanceUid(index++)));
    }

    internal static List<RTAnoymizeResult> Execute(IEnumerable<DcmFile> files, Action<DcmFile> execute, Dictionary<string, string> uidDictionary, IProgress<RTAnoymizeResult> progress) {
        var results = new List<RTAnoymizeResult>();
        if (files == null || !files.Any()) {
            return results;
        }

        files.ForEach(E => {
            RTAnoymizeResult item = null;
            var sopInstanceUID = LoadedUID(E.SOPInstanceUID, uidDictionary);
            try {
                execute(E);
                item = RTAnoymizeResult.Success(E, sopInstanceUID);
            }
            catch (Exception ex) {
                item = RTAnoymizeResult.Fail(E, ex, sopInstanceUID);
            }
            finally {
                results.Add(item);
                progress?.Report(item);
            }
        });

        return results;
    }

    /// <summary>
    /// The UID the file was loaded with: a UID an earlier step already changed is found by its new value.
    /// </summary>
    private static string LoadedUID(string uid, Dictionary<string, string> uidDictionary) =>
        uidDictionary?.FirstOrDefault(E => E.Value == uid).Key ?? uid;

    /// <summary>
    /// The files the ModalityAnonymizer does not cover: plans, structure sets, doses and images.
    /// </summary>
    internal static IEnumerable<DcmFile> EnumRTFiles(DicomRT rt) =>
        new[] { rt.Plan, rt.Structure, rt.Dose, rt.Image }.SelectMany(E => E);

    internal static void Anonymize(DcmFile dcmFile, AnonymizeSetting setting) {
        var list = new List<DataElement>();
        foreach (var item in setting.EnumActiveAnonymizeItem()) {
            var anonymizing = dcmFile.Elements[item.Group, item.Element];
            if (anonymizing == null) {
                continue;
            }

            var removeTarget = Anonymize(anonymizing, item);
            if (removeTarget != null) {
                list.Add(removeTarget);
            }
        }

        foreach (var remove in list.Where(E => E != null)) {
            dcmFile.Remove(remove);
        }

        AnonymizeSequences(dcmFile, setting);
    }

    internal static void AnonymizeSequences(DcmFile dicomFile, AnonymizeSetting setting) {
        foreach (var sq in dicomFile.Elements.EnumSequences()) {
            AnonymizeSequence(sq, dicomFile.TransferSyntax, setting);
        }
    }

    internal static void AnonymizeSequence(DataElement el, DcmTransferSyntax transferSyntax, AnonymizeSetting setting) {
        UpdateSequenceItems(el, transferSyntax, item => {
            var removeTargets = new List<DataElement>();
            foreach (var chElement in item.Elements.EnumElements()) {
                if (chElement.IsSequenceTag) {
                    AnonymizeSequence(chElement, transferSyntax, setting);
                }
                else {
                    var anonymizeItem = setting.Find(chElement.Group, chElement.Element);
                    if (anonymizeItem == null) {
                        continue;
                    }

                    var remove = Anonymize(chElement, anonymizeItem);
                    if (remove != null) {
                        removeTargets.Add(remove);
                    }
                }
            }

            foreach (var el in removeTargets) {
                item.Elements.Remove(el);
            }
        });
    }

    internal static DataElement Anonymize(DataElement el, AnonymizeItem item) {
        DataElement removeTarget = null;
        var execute = new Dictionary<AnonymizeItem.AnonymizingAction, Action<DataElement, AnonymizeItem>>() {
            [AnonymizeItem.AnonymizingAction.Replace] = (e, i) => { e.SetString(i.ReplaceValue); },
            [AnonymizeItem.AnonymizingAction.Empty] = (e, i) => { e.SetString(string.Empty); },
            [AnonymizeItem.AnonymizingAction.Remove] = (e, i) => { removeTarget = e; }
        };
        execute[item.Action].Invoke(el, item);

        return removeTarget;
    }

    internal static void ChangeReferencedSOPInstanceUID(DcmFile dicomFile, ushort group, ushort element, Dictionary<string, string> dictionary) {
        var el = dicomFile[group, element];
        if (el == null || !el.Sequence.Any()) {
            return;
        }

        var transferSyntax = dicomFile.TransferSyntax;
        UpdateSequenceItems(el, transferSyntax, item => {
            var referenced = item.Elements[0x08, 0x1155]; //ReferencedSOPInstanceUID
            if (referenced == null) {
                return;
            }

            var uid = referenced.GetString();

            var changedUID = dictionary.GetOrCreate(uid, _ => DcmHelper.CreateInstanceUid());
            referenced.SetString(changedUID);
        });
    }

    internal static void ChangeFrameOfReferenceUID(DcmFile file, Dictionary<string, string> dictionary) {
        var el = file[DcmTag.FrameOfReferenceUID.Group, DcmTag.FrameOfReferenceUID.Element];
        if (el == null) {
            return;
        }

        ChangeUID(el, dictionary);
    }

    internal static void ChangeUID(DataElement el, Dictionary<string, string> dictionary) {
        if (el == null) {
            return;
        }

        var uid = el.GetString();
        if (string.IsNullOrEmpty(uid)) {
            return;
        }

        var changedUID = dictionary.GetOrCreate(uid, _ => DcmHelper.CreateInstanceUid());
        el.SetString(changedUID);
    }

    /// <summary>
    /// Re-maps the UIDs with one of the tags in the items of every sequence of the file, at any depth.
    /// </summary>
    internal static void ChangeReferencedUID(DcmFile file, Dictionary<string, string> dictionary, params (ushort group, ushort element)[] tags) {
        foreach (var sq in file.Elements.EnumSequences().ToList()) {
            ChangeReferencedUID(sq, file.TransferSyntax, dictionary, tags);
        }
    }

    internal static void ChangeReferencedUID(DataElement sq, DcmTransferSyntax transferSyntax, Dictionary<string, string> dictionary, (ushort group, ushort element)[] tags) {
        UpdateSequenceItems(sq, transferSyntax, item => {
            foreach (var el in item.Elements.EnumElements().ToList()) {
                if (el.IsSequenceTag) {
                    ChangeReferencedUID(el, transferSyntax, dictionary, tags);
                }
                else if (tags.Contains((el.Group, el.Element))) {
                    ChangeUID(el, dictionary);
                }
            }
        });
    }

    internal static void UpdateSequenceItems(DataElement el, DcmTransferSyntax transferSyntax, Action<SequenceItem> update) {
        if (el == null) {
            return;
        }

        if (el.Sequence?.Any() != true) {
            return;
        }

        foreach (var item in el.Sequence) {
            update(item);

            item.UpdateBufferSize(transferSyntax);
        }

        el.UpdateSQBufferSize(transferSyntax);
    }
}
