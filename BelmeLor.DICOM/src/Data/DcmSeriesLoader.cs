/*
 * Loads DICOM files from a folder, a path list or a DICOMDIR index into the shared DcmDataManager,
 * usually on a background task, and reports progress through an event. The folder and index entry
 * points collect file paths and pass them to Load(IEnumerable<string>), which parses each file,
 * adds it to the manager and finally sorts every series the manager holds. A DICOMDIR found in a
 * list is loaded through Load_DICOMDIR in blocking mode, so that nested load runs to its end
 * inside the outer loop. Status, ErrorString, the counters and the cancel flag are instance state
 * shared by all of these calls.
 */
using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.IO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BelmeLor.DICOM.Data
{
    public class DcmSeriesLoader
    {
        /// <summary>
        /// None before a load starts, Loading while a task body runs, Done once the path list
        /// finishes without error, and Error when an exception leaves the task body.
        /// </summary>
        public enum State
        {
            None,
            Loading,
            Done,
            Error,
        }

        private DcmDataManager m_Manager;

        /// <summary>
        /// Set by Cancel and read after the path list is built and before each file.
        /// </summary>
        private bool m_bCancel = false;
        private int m_nFileCount = 0;
        private int m_nLoadedCount = 0;

        /// <summary>
        /// Tells the starting method whether to wait on its task before it returns.
        /// </summary>
        private bool m_bIsBlocking = false;
        private State m_nStatus = State.None;
        private string m_strError;


        public int FileCount { get { return m_nFileCount; } }
        private void SetFileCount(int value) { m_nFileCount = value; }

        public int LoadedCount { get { return m_nLoadedCount; } }
        private void SetLoadedCount(int value) { m_nLoadedCount = value; }

        public bool IsBlocking {
            get { return m_bIsBlocking; }
            protected set { m_bIsBlocking = value; }
        }
        public State Status {
            get { return m_nStatus; }
            protected set { m_nStatus = value; }
        }
        public string ErrorString {
            get { return m_strError; }
            protected set { m_strError = value; }
        }

        /// <summary>
        /// Receives the loaded count and the total. It is raised once with zero before the first
        /// file and again after each file, including files whose DcmException was swallowed.
        /// </summary>
        public delegate void LoadingStatusChange(int complate, int total);
        private LoadingStatusChange m_Handle;
        /// <summary>
        /// Add and remove read the current delegate, build the combined one and swap it in only if
        /// the field still holds what was read, retrying otherwise, so two concurrent subscribers
        /// do not overwrite each other.
        /// </summary>
        public event LoadingStatusChange LoadingStatusChangeHandle {
            add
            {
                LoadingStatusChange prevHandler, newHandler;
                do
                {
                    prevHandler = m_Handle;
                    newHandler = (LoadingStatusChange)Delegate.Combine(prevHandler, value);
                }
                while (Interlocked.CompareExchange(ref m_Handle, newHandler, prevHandler) != prevHandler);
            }
            remove
            {
                LoadingStatusChange prevHandler, newHandler;
                do
                {
                    prevHandler = m_Handle;
                    newHandler = (LoadingStatusChange)Delegate.Remove(prevHandler, value);
                }
                while (Interlocked.CompareExchange(ref m_Handle, newHandler, prevHandler) != prevHandler);
            }
        }

        public DcmSeriesLoader(DcmDataManager manager)
        {
            m_Manager = manager;

            this.SetFileCount(0);
            this.SetLoadedCount(0);
            this.Status = State.None;
            this.ErrorString = string.Empty;
        }

        /// <summary>
        /// Only raises the flag. The loop stops at its next check, and the series added by that
        /// pass are then removed.
        /// </summary>
        public void Cancel()
        {
            m_bCancel = true;
        }

        /// <summary>
        /// Reads the index, takes its SERIES records and, for each IMAGE entry, reads element
        /// (0004,1500), the referenced file ID, resolving it against the folder that holds the
        /// DICOMDIR. For example, with path C:\data\DICOMDIR the base becomes C:\data\.
        /// </summary>
        public void Load_DICOMDIR(string path, bool isBlocking)
        {
            this.Status = State.None;
            this.ErrorString = string.Empty;
            this.IsBlocking = isBlocking;

            // The task body catches every exception itself, so a blocking Wait does not throw for
            // load failures; they show up in Status and ErrorString instead.
            var task = Task.Factory.StartNew(() =>
            {
                this.Status = State.Loading;
                try
                {

                    // The trailing separator makes the Uri a directory; without it, resolving a
                    // relative ID would replace the last segment, data, instead of appending to
                    // it.
                    var root = Path.GetDirectoryName(Path.GetFullPath(path)) + @"\";
                    var uri = new Uri(root);

                    var arFiles = new List<string>();
                    var items = new DcmDIR(path).GetItems(DcmDIR.eDirectroyRecordType.SERIES);
                    if (m_bCancel == true)
                        return;

                    foreach (var record in items)
                    {
                        foreach (var item in record)
                        {
                            if (item.RecordType == DcmDIR.eDirectroyRecordType.IMAGE)
                            {
                                var element = item[4, 0x1500];
                                if (element != null)
                                {
                                    var uri_path = new Uri(uri, element.GetString());
                                    arFiles.Add(uri_path.LocalPath);
                                }
                            }
                        }
                    }

                    // A DICOMDIR found inside the file list re-enters Load_DICOMDIR with blocking
                    // set, so the nested load finishes before the outer loop puts its own counters
                    // back and moves on.
                    Load(arFiles);
                    // A nested index load that failed has set Error already, which stays.
                    if (this.Status != State.Error)
                        this.Status = State.Done;
                }
                catch (Exception ex)
                {
                    this.Status = State.Error;
                    if (!string.IsNullOrEmpty(ex.Message))
                        this.ErrorString = ex.Message;
                    else if (ex.InnerException != null)
                        this.ErrorString = ex.InnerException.Message;
                }
            });

            // Nested index loads called from Load depend on this wait to finish before the outer
            // loop restores its counters.
            if (this.IsBlocking == true)
            {
                task.Wait();
            }
        }

        /// <summary>
        /// Same work as Load(folder, false), but it returns the task to the caller and leaves
        /// IsBlocking unchanged.
        /// </summary>
        public Task LoadAsync(string folder)
        {
            this.Status = State.None;
            this.ErrorString = string.Empty;
            this.SetLoadedCount(0);

            return Task.Run(new Action(() =>
            {
                this.Status = State.Loading;
                try
                {
                    // GetFiles without a pattern lists only the files directly in the folder, not
                    // those in subfolders.
                    string[] arFiles = Directory.GetFiles(folder);
                    if (m_bCancel == true)
                        return;

                    Load(arFiles);
                    // A nested index load that failed has set Error already, which stays.
                    if (this.Status != State.Error)
                        this.Status = State.Done;
                }
                catch (Exception ex)
                {
                    this.Status = State.Error;
                    if (!string.IsNullOrEmpty(ex.Message))
                        this.ErrorString = ex.Message;
                    else if (ex.InnerException != null)
                        this.ErrorString = ex.InnerException.Message;
                }
            }));
        }

        /// <summary>
        /// Loads a folder's files on a task and, if isBlocking is true, waits for that task to end
        /// before returning.
        /// </summary>
        public void Load(string folder,
            bool isBlocking)
        {
            this.Status = State.None;
            this.ErrorString = string.Empty;
            this.IsBlocking = isBlocking;
            this.SetLoadedCount(0);

            var task = Task.Factory.StartNew(() =>
            {

                this.Status = State.Loading;
                try
                {
                    string[] arFiles = Directory.GetFiles(folder);
                    if (m_bCancel == true)
                        return;

                    Load(arFiles);
                    // A nested index load that failed has set Error already, which stays.
                    if (this.Status != State.Error)
                        this.Status = State.Done;
                }
                catch (Exception ex)
                {
                    this.Status = State.Error;
                    if (!string.IsNullOrEmpty(ex.Message))
                        this.ErrorString = ex.Message;
                    else if (ex.InnerException != null)
                        this.ErrorString = ex.InnerException.Message;
                }
            });

            if (this.IsBlocking == true)
            {
                task.Wait();
            }
        }

        /// <summary>
        /// Runs on the caller's thread. The sequence is enumerated twice, once by Count and once by
        /// the loop, so it must give the same items both times.
        /// </summary>
        public void Load(IEnumerable<string> files)
        {
            // Counters restart per call; the outer list's counters, and its status unless the
            // nested load failed, are put back after a nested index load.
            this.SetLoadedCount(0);
            this.SetFileCount(files.Count());
            if (m_Handle != null)
                m_Handle(this.LoadedCount, this.FileCount);

            List<DcmSeries> dcm_series = new List<DcmSeries>();
            foreach (var file in files)
            {
                if (m_bCancel == true)
                    break;

                DcmSeries series;
                try
                {
                    if (DcmDIR.IsDICOMDIR(file))
                    {
                        // Snapshot of the outer list's progress and status, taken before the
                        // nested call overwrites them.
                        int nFileCount = this.FileCount, nLoadedCount = this.LoadedCount;
                        State nStatus = this.Status;
                        this.Load_DICOMDIR(file, true);
                        this.SetFileCount(nFileCount);
                        this.SetLoadedCount(nLoadedCount);
                        if (this.Status != State.Error)
                            this.Status = nStatus;
                    }
                    else
                    {
                        // Parsing happens in the constructor. The plane type is then derived from
                        // the parsed file and stored on it before the file is handed to the
                        // manager.
                        var dicom = new DcmFile(file);
                        dicom.Plane = DcmFile.GetPlaneType(dicom);
                        // Only non-null results are kept, so that a cancel can remove exactly what
                        // this pass added.
                        series = m_Manager.Add(dicom);

                        if (series != null)
                            dcm_series.Add(series);
                    }
                }
                catch (DcmException ex)
                {
                    // A GeneralException is rethrown, which ends the whole list and reaches the
                    // task's catch, setting Error. Any other DcmException code skips the file,
                    // which is still counted. Exceptions of other types are not caught here.
                    if (ex.Error == ErrorCode.GeneralException)
                    {
                        throw;
                    }
                }

                // Inc Count..
                this.SetLoadedCount(this.LoadedCount+1);
                if (m_Handle != null)
                    m_Handle(this.LoadedCount, this.FileCount);
            }

            // Series added by a nested index load sit in that load's own list and are handled by
            // its own pass.
            if (m_bCancel == true)
            {
                // remove data series..
                foreach (var ds in dcm_series)
                {
                    m_Manager.Remove(ds);
                }
            }
            else
            {
                // sort series..
                foreach (DcmSeries ds in m_Manager)
                {
                    // Every series in the manager is sorted, including series that existed before
                    // this call.
                    ds.Sort();
                }
            }
        }
    }
}
