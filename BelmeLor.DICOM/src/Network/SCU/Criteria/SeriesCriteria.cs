using BelmeLor.DICOM.Data;
using System.Text;

namespace BelmeLor.DICOM.Network.SCU.Criteria
{
    /// <summary>
    /// Series 단계 Query Criteria를 구현합니다.
    /// </summary>
    /// 이 클래스는 실제 쿼리 수행시 사용될 View로 구현된 클래스 입니다.<br />
    /// C-FIND 명령 수행에 필요한 필수 정보를 정의 하고 있으며 파라미터로 사용될 수 있도록 지원 합니다.<br />
    public class SeriesCriteria : ICriteria
    {
        /// <summary>
        /// Default values come from the constructor: empty match keys, Environment.MaxResult and
        /// the default transfer syntax.
        /// </summary>
        private DcmTransferSyntax _transferSyntax;
        private int _maxResult;
        private string _studyID;
        private string _studyInstanceUID;
        private string _seriesInstanceUID;

        public SeriesCriteria()
        {
            this.StudyID = string.Empty;
            this.StudyInstanceUID = string.Empty;
            this.SeriesInstanceUID = string.Empty;

            MaxResult = Environment.MaxResult;

            TransferSyntax = DcmTransferSyntax.Default;
        }

        #region ICriteria 멤버

        /// <summary>
        /// Transfer Syntax
        /// </summary>
        public DcmTransferSyntax TransferSyntax { get => _transferSyntax; set => _transferSyntax = value; }

        /// <summary>
        /// Series Query에 사용되는 Dataset을 Byte배열로 변환하여 반환 합니다.
        /// </summary>
        /// <returns>Byte 배열</returns>
        public byte[] Bytes => Create().Bytes;

        /// <summary>
        /// Query Level을 반환합니다.
        /// </summary>
        public QueryLevel Level => QueryLevel.Series;

        /// <summary>
        /// Max Result
        /// </summary>
        public int MaxResult { get => _maxResult; set => _maxResult = value; }

        /// <summary>
        /// Study ID
        /// </summary>
        public string StudyID { get => _studyID; set => _studyID = value; }

        /// <summary>
        /// Study Instance UID
        /// </summary>
        public string StudyInstanceUID { get => _studyInstanceUID; set => _studyInstanceUID = value; }

        /// <summary>
        /// Series Instance UID
        /// </summary>
        public string SeriesInstanceUID { get => _seriesInstanceUID; set => _seriesInstanceUID = value; }
        #endregion

        /// <summary>
        /// Query Parameter를 기록(로그)으로 남김니다.
        /// </summary>
        public void WriteLog()
        {
            // Create builds a new dataset on each call, so the log shows the current property
            // values.
            StringBuilder log = new StringBuilder("Identifier");
            log.AppendLine();
            foreach (DataElement e in Create())
                log.AppendLine($"     {e.ToString()}");

            NetworkLogger.Info(log.ToString());
        }

        /// <summary>
        /// Query Parameter를 DataSet으로 변환 합니다.
        /// </summary>
        /// <returns>DataSet</returns>
        private DcmDataset Create()
        {
            DcmTransferSyntax ts = TransferSyntax;
            DcmDataset ret = new DcmDataset(ts);

            // Query level is written in upper case as the retrieve level, for example SERIES.
            ret.AddNew(new DataElement(0x0008, 0x0052, ts, Level.ToString().ToUpper()));
            // Empty match values mean no filter on that key; the three keys are always sent even
            // when empty.
            ret.AddNew(new DataElement(0x0020, 0x0010, ts, StudyID));
            ret.AddNew(new DataElement(0x0020, 0x000D, ts, StudyInstanceUID));
            ret.AddNew(new DataElement(0x0020, 0x000E, ts, SeriesInstanceUID));

            // Empty return keys ask the archive to fill these attributes into each series result.
            ret.AddNew(new DataElement(0x0008, 0x0060, ret.TransferSyntax, string.Empty));
            ret.AddNew(new DataElement(0x0020, 0x0011, ret.TransferSyntax, string.Empty));
            ret.AddNew(new DataElement(0x0008, 0x0021, ret.TransferSyntax, string.Empty));
            ret.AddNew(new DataElement(0x0008, 0x103E, ret.TransferSyntax, string.Empty));
            ret.AddNew(new DataElement(0x0008, 0x0005, ret.TransferSyntax, string.Empty));
            ret.AddNew(new DataElement(0x0018, 0x0015, ret.TransferSyntax, string.Empty));
            ret.AddNew(new DataElement(0x0010, 0x0010, ret.TransferSyntax, string.Empty));
            ret.AddNew(new DataElement(0x0010, 0x0020, ret.TransferSyntax, string.Empty));

            return ret;
        }
    }
}
