using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using BelmeLor.DICOM.RT;

namespace BelmeLor.DICOM.IO
{
    /// <summary>
    /// Writes the files of a DicomRT back: over their source files, or into a zip file.
    /// </summary>
    public static class DataStore
    {
        /// <summary>
        /// Overwrites every file of the set at the path it was loaded from. Files not yet written
        /// when the token is cancelled keep their old content.
        /// </summary>
        public static void SaveDicomFiles(DicomRT rt, CancellationToken cancellationToken)
        {
            foreach (var file in rt.EnumAllFiles())
            {
                cancellationToken.ThrowIfCancellationRequested();
                file.Save(file.Path);
            }
        }

        /// <summary>
        /// Writes every file of the set, named as DicomRT.Save names them, into the zip file
        /// "StudyInstanceUID.zip" in the folder. A cancelled or failed export leaves no zip file
        /// behind.
        /// </summary>
        public static void SaveZipFile(DicomRT rt, string folder, CancellationToken cancellationToken)
        {
            var files = rt.EnumAllFiles().ToList();
            var zipPath = Path.Combine(folder, $"{files.FirstOrDefault()?.StudyInstanceUID}.zip");
            try
            {
                using (var zip = new ZipArchive(new FileStream(zipPath, FileMode.Create), ZipArchiveMode.Create))
                {
                    foreach (var file in files)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        using (var entry = zip.CreateEntry(DicomRT.GetFileName(file)).Open())
                        {
                            file.Save(entry);
                        }
                    }
                }
            }
            catch (Exception)
            {
                File.Delete(zipPath);
                throw;
            }
        }
    }
}
