/*
 * Maps DICOM SOP class UIDs to RT item kinds and keeps a list of transfer syntax UIDs, both read
 * from a JSON file under the keys "uids" and "transfersyntaxex". GetDefaultSetting builds a
 * built-in table. Load deserializes a file and fills in only the default transfer syntaxes when
 * the file gives none. GetRTItem looks up a file's class UID in the loaded table. The static
 * Is...File checks compare against fixed UID constants and do not consult the table.
 */
using BelmeLor.Common.Helper;
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.IO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BelmeLor.DICOM.RT
{
    public class DicomRTSetting
    {
        [JsonProperty("uids")]
        public Dictionary<string, DicomRT.RTItem> Uids { get; set; }

        [JsonProperty("transfersyntaxex")]
        public List<string> TransferSyntaxes { get; set; } = new();


        public DicomRTSetting()
        {
        }

        /// <summary>
        /// Each call returns a new instance, so callers may change its dictionary and list freely.
        /// Several class UIDs can share one kind; both plan UIDs, for example, map to Plan.
        /// </summary>
        public static DicomRTSetting GetDefaultSetting()
        {
            return new DicomRTSetting()
            {
                Uids = new Dictionary<string, DicomRT.RTItem>()
                {
                    //MR Image
                    { "1.2.840.10008.5.1.4.1.1.4", DicomRT.RTItem.Modality },
                    //CT Image
                    { "1.2.840.10008.5.1.4.1.1.2", DicomRT.RTItem.Modality },
                    //RT plan
                    { "1.2.840.10008.5.1.4.1.1.481.5", DicomRT.RTItem.Plan },
                    //RT ion plan
                    { "1.2.840.10008.5.1.4.1.1.481.8", DicomRT.RTItem.Plan },
                    //RT structure
                    { "1.2.840.10008.5.1.4.1.1.481.3", DicomRT.RTItem.Structure },
                    //RT dose
                    { "1.2.840.10008.5.1.4.1.1.481.2", DicomRT.RTItem.Dose },
                    { "1.2.5.8.98.0.9.1.101.3", DicomRT.RTItem.Image }
                },
                TransferSyntaxes = new List<string> { 
                    "1.2.840.10008.1.2",  
                    "1.2.840.10008.1.2.1",
                    "1.2.840.10008.1.2.2",
                    "1.2.840.10008.1.2.1.99" 
                }
            };
        }

        public static Task<DicomRTSetting> LoadAsync(string path)
        {
            return Task.Run(() => Load(path));
        }

        public static DicomRTSetting Load(string path)
        {
            // Both null and "" raise ArgumentNullException.
            if (String.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }

            if (!System.IO.File.Exists(path))
            {
                throw new System.IO.FileNotFoundException("The path to the search configuration file was not found: " + path);
            }

            var setting = JsonHelper.Load<DicomRTSetting>(path);
            if (setting != null)
            {
                // When the file lists no transfer syntaxes, the list becomes a copy of the four
                // default UIDs. Uids gets no such fallback, and a null result from JsonHelper is
                // returned as is.
                if (!setting.TransferSyntaxes.Any())
                {
                    var def = GetDefaultSetting();
                    setting.TransferSyntaxes = def.TransferSyntaxes.ToList();
                }
            }
            return setting;
        }

        public DicomRT.RTItem GetRTItem(string path)
        {
            // Any exception from opening the DcmFile or from the lookup is turned into None rather
            // than passed to the caller.
            try
            {
                return GetRTItem(new DcmFile(path));
            }
            catch (Exception)
            {
                return DicomRT.RTItem.None;
            }
        }

        public DicomRT.RTItem GetRTItem(DcmFile dcm)
        {
            // A class UID that is not in the table, or none at all (a DICOMDIR), maps to None.
            return Uids.GetValueOrDefault(dcm.SOPClassUID ?? string.Empty, DicomRT.RTItem.None);
        }




        public static bool IsPlanFile(DcmFile file)
        {
            return file.SOPClassUID == DcmUID.RTPlanStorage.UID;
        }

        public static bool IsDoseFile(DcmFile file)
        {
            return file.SOPClassUID == DcmUID.RTDoseStorage.UID;
        }

        public static bool IsStructureFile(DcmFile file)
        {
            return file.SOPClassUID == DcmUID.RTStructureSetStorage.UID;
        }
    }
}
