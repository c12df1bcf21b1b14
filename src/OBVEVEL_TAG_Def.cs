namespace BradeVel.Drivers.OBVEVEL.TagData
{
    /// <summary>
    /// Name rules of the driver's tags and data types.
    /// </summary>
    public class OBVEVEL_TAG_Def
    {
        /// <summary>
        /// What a name is checked for.
        /// </summary>
        public enum TagNameTypes
        {
            NAME_TAG,
            NAME_DATATYPE,
        }

        /// <summary>
        /// Checks an IEC 61131-3 identifier: a letter or an underscore first, then letters, digits
        /// and single underscores, never ending in an underscore; 1 to MaxLength characters.
        /// Letters outside ASCII are allowed only when UseUnicode is true.
        /// </summary>
        public static bool IsValidIECNames(string strName, int MaxLength, TagNameTypes NameType, bool UseUnicode)
        {
            if (string.IsNullOrEmpty(strName) || strName.Length > MaxLength) return false;
            for (int i = 0; i < strName.Length; i++)
            {
                char c = strName[i];
                if (c == '_')
                {
                    if (i + 1 == strName.Length || strName[i + 1] == '_') return false;
                }
                else if ('0' <= c && c <= '9')
                {
                    if (i == 0) return false;
                }
                else if (c < 0x80 ? !('a' <= (c | 0x20) && (c | 0x20) <= 'z') : !(UseUnicode && char.IsLetter(c)))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
