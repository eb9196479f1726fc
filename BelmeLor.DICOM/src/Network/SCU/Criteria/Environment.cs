namespace BelmeLor.DICOM.Network.SCU.Criteria
{
    /// <summary>
    /// Query - Retrieve 작업을 위한 환경 변수를 정의 합니다.
    /// </summary>
    public static class Environment
    {
        /// <summary>
        /// Result의 갯수를 제한한다
        /// 서버에 따라 결과가 많아지면 오류가 발생하므로 제한한다
        /// </summary>
        public static int MaxResult = 300;
    }
}
