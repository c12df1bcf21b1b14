namespace BradeVel.Drivers.OBVEVEL.TagData
{
    /// <summary>
    /// Return code for Driver TAG DLL.
    /// </summary>
    public class RETURN_CODE
    {
        /// <summary>
        /// Success is zero and errors are negative; CANCEL is a separate positive result.
        /// </summary>
        public const int SUCCESS = 0;
        public const int CANCEL = 1;
        public const int ERROR = -1;
        public const int DLL_NOT_FOUND = -2;
    }

}
