namespace BradeVel.Drivers.OBVEVEL
{
    /// <summary>
    /// MELSEC model code definitions.
    /// </summary>
    public class MELSEC_Def
    {
        /// <summary>
        /// Process CPU flag of a model code; no series value (0 iQ-R, 1 iQ-F) uses this bit.
        /// </summary>
        public const ushort CPU_TYPE_PROCESS = 0x8000;
    }
}
