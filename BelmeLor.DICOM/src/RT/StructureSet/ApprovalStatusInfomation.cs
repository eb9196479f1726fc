/*
 * Holds the approval status, review time and reviewer of an RT structure set, read from the
 * approval tags in group 300E of a DcmFile. A new instance starts as UNAPPROVED with no reviewer
 * or time. Load fills all three fields from the file and supplies a default only for the status.
 * IsApproved compares a normalized status with "APPROVED".
 */
using BelmeLor.DICOM.IO;
using System;

namespace BelmeLor.DICOM.RT.StructureSet
{
    //https://dicom.innolitics.com/ciods/rt-structure-set/rt-roi-observations/30060080/30060082
    //https://dicom.innolitics.com/ciods/rt-structure-set/structure-set/300a03fc
    //https://dicom.nema.org/medical/dicom/current/output/chtml/part03/sect_C.36.3.html
    public class ApprovalStatusInfomation
    {
        private ApprovalStatusInfomation()
        { }

        public ApprovalStatusInfomation(ApprovalStatusInfomation src) => Update(src);


        //https://dicom.innolitics.com/ciods/rt-structure-set/rt-roi-observations/30060080/300600b2
        public static readonly string StatusApproved = "APPROVED";
        public static readonly string StatusUnApproved = "UNAPPROVED";
        public static readonly string StatusRejceted = "REJECTED";


        /// <summary>
        /// Surrounding spaces and letter case are ignored, so " approved" counts as approved. Null
        /// gives false, and so do REJECTED and UNAPPROVED.
        /// </summary>
        public static bool IsApproved(string value) => (value?.Trim()?.ToUpper() ?? string.Empty) == StatusApproved;

        public string Status { get; set; } = StatusUnApproved;

        public DateTime? ReviewDateTime { get; set; } = null;

        public string ReviewerName { get; set; } = null;




        public static ApprovalStatusInfomation CreateUnApproved() => new ApprovalStatusInfomation();

        public static ApprovalStatusInfomation CreateApproved(DateTime dateTime, string approvedBy)
        {
            return new ApprovalStatusInfomation() { Status = StatusApproved, ReviewDateTime = dateTime, ReviewerName = approvedBy };
        }

        /// <summary>
        /// Copies all three values. The copy constructor relies on this method, so a null src fails
        /// here with NullReferenceException.
        /// </summary>
        public void Update(ApprovalStatusInfomation src)
        {
            this.Status = src.Status;
            this.ReviewDateTime = src.ReviewDateTime;
            this.ReviewerName = src.ReviewerName;
        }

        public bool IsApproved() => IsApproved(this.Status);


        public static ApprovalStatusInfomation Load(DcmFile dcmStruct)
        {
            if (dcmStruct is null)
            {
                throw new ArgumentNullException();
            }

            // The status string is kept as read, without trimming or checking it against the three
            // constants.
            var status = dcmStruct.GetStringValue(0x300E, 0x0002) ?? StatusUnApproved;
            var reviewer = dcmStruct.GetStringValue(0x300E, 0x0008);
            var review = GetReviewDateTime(dcmStruct);

            return new ApprovalStatusInfomation() { Status = status, ReviewDateTime = review, ReviewerName = reviewer};
        }

        private static DateTime? GetReviewDateTime(DcmFile dcmStruct)
        {
            var date = dcmStruct.GetDateTimeValue(0x300E, 0x0004);
            if (date == null)
            {
                return null;
            }

            var time = dcmStruct.GetDateTimeValue(0x300E, 0x0005);
            if (time == null)
            {
                return date;
            }

            // The date part of the first value is joined with the time of day of the second. When
            // the time is missing, the date value keeps whatever time it already carries.
            return date.Value.Date + time.Value.TimeOfDay;
        }
    }
}
