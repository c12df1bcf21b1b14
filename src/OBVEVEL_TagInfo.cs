/*
 * A TagInfo subclass whose NewTagInfoHelper returns a new instance of this type carrying the same
 * Unicode setting.
 */
using BradeVel.BaseClasses.EditDriver.TagData;

namespace BradeVel.Drivers.OBVEVEL.TagData
{
    internal class OBVEVEL_TagInfo : TagInfo
    {
        public OBVEVEL_TagInfo(bool UseUnicode) : base(UseUnicode)
        { }

        protected override TagInfo NewTagInfoHelper()
        {
            return new OBVEVEL_TagInfo(IsUseUnicodeString);
        }
    }
}
