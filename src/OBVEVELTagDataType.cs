using System;
using System.Collections;
namespace BradeVel.Drivers.OBVEVEL.TagData
{
    /// <summary>
    /// Per Tag Type Data Class
    /// </summary>
    public class OBVEVEL_TagDataType : BaseClasses.EditDriver.TagData.TagDataType
    {
        public OBVEVEL_TagDataType(bool UseUnicode) : base(UseUnicode) { }

        /// <summary>
        /// A Maximum data size for STRING
        /// </summary>
        public override uint GetMaxDataSize4String()
        {
            // The size is counted in bits, so 255 bytes gives 255 * 8 = 2040.
            return 255 * 8; // max 255 bytes
        }

        /// <summary>
        /// Checking Data Type Name
        /// </summary>
        public override bool IsValidName(string strName, int MaxNameLength)
        {
            // The MaxNameLength argument is ignored and every data type name is checked against a
            // fixed limit of 255.
            return OBVEVEL_TAG_Def.IsValidIECNames(strName, 255, OBVEVEL_TAG_Def.TagNameTypes.NAME_DATATYPE, IsUseUnicodeString);
        }

        /// <summary>
        /// Supported base data type basic definitions
        /// </summary>
        protected override bool IsSupportBasicDataType(string typename)
        {
            // Only the exact upper-case names listed here count as basic types; any other spelling
            // returns false.
            bool isStandardDataType = false;
            switch(typename)
            {
                case "BOOL": // 1 bit
                case "WORD": // 16 bit
                case "INT":  // 16 bit
                case "DWORD":// 32 bit
                case "DINT": // 32 bit
                case "REAL": // 32 bit
                case "TIME": // 32 bit
                case "BYTE": // 8bit
                case "SINT": // 8bit
                case "USINT":// 8bit
                case "UINT": // 16 bit
                case "UDINT":// 32 bit
                case "TIME_OF_DAY":// 32bit
                case "DATE": // 16bit
                case "DATE_AND_TIME": // 64bit
                case "LREAL":// 64bit
                case "BOOL1":// 1bit
                case "BOOL8":// 8bit
                case "LINT": // 64bit
                case "ULINT":// 64bit
                case "LTIME":// 64bit
                case "LWORD":// 64bit
                    isStandardDataType = true;
                    break;
            }

            return isStandardDataType;
        }
        /// <summary>
        /// A Sub-Range information processing class.
        /// </summary>
        protected override BaseClasses.EditDriver.TagData.BaseSubDataType NewSubRangeInfoHelper() { return new OBVEVEL_SubRangeInfo(IsUseUnicodeString); }

        /// <summary>
        /// Support a user-defined data type(ex. struct,array) specified by the driver DLL
        /// </summary>
        protected override bool IsSupportUserDefinedBasementDataType(string typename)
        {
            // These are the type kinds the driver lets users build themselves, apart from the
            // basic types above.
            bool isUserDefined = false;
            switch (typename)
            {
                case "STRING":
                case "ARRAY":
                case "STRUCT":
                case "ENUM":
                case "POINTER":
                case "ALIAS":
                case "SUBRANGE":
                    isUserDefined = true;
                    break;
            }
            return isUserDefined;
        }
        /// <summary>
        /// A new Structure Object
        /// </summary>
        protected override BaseClasses.EditDriver.TagData.BaseSubDataType NewStructureInfoHelper() { return new OBVEVEL_StructureInfo(IsUseUnicodeString); }
        /// <summary>
        /// A new Array Object
        /// </summary>
        protected override BaseClasses.EditDriver.TagData.BaseSubDataType NewArrayInfoHelper() { return new OBVEVEL_ArrayInfo(IsUseUnicodeString); }

        /// <summary>
        /// A new TagDataType Object
        /// </summary>
        protected override BaseClasses.EditDriver.TagData.TagDataType NewTagDataTypeHelper() { return new OBVEVEL_TagDataType(IsUseUnicodeString); }

        /// <summary>
        /// A new TagInfo Object
        /// </summary>
        protected virtual BaseClasses.EditDriver.TagData.TagInfo NewTagInfoHelper() { return new OBVEVEL_TagInfo(IsUseUnicodeString); }
    }

    /// <summary>
    /// Per Tag Structure Type Class
    /// </summary>
    public class OBVEVEL_StructureInfo : BaseClasses.EditDriver.TagData.StructureInfo
    {
        /// <summary>
        /// A Constructor
        /// </summary>
        public OBVEVEL_StructureInfo(bool UseUnicode) : base(UseUnicode) { }

        /// <summary>
        /// Check the Structure element.
        /// </summary>
        /// <param name="error_member">A member to make error</param>
        /// <returns>status code</returns>
        public override uint IsValid(out BaseClasses.EditDriver.TagData.TagInfo error_member)
        {
            uint ret = BaseClasses.EditDriver.UPIError.NO_ERROR;
            error_member = null;
            // A structure must have from 1 to 65535 members; an empty or larger member list fails
            // with code 27 and no member is reported.
            if (MemberList.Count < 1 || 65535 < MemberList.Count) return 27;

            // Member names seen so far, used to catch duplicates; the comparison is exact and
            // case-sensitive.
            ArrayList NameList = new ArrayList();
            foreach (BaseClasses.EditDriver.TagData.TagInfo info in MemberList)
            {
                // A bad name is reported before a duplicate, so a member that is both gets code 29
                // rather than 28.
                if (!OBVEVEL_TAG_Def.IsValidIECNames(info.Name, 255, OBVEVEL_TAG_Def.TagNameTypes.NAME_TAG, IsUseUnicodeString))
                {
                    error_member = info;
                    ret = 29;
                    break;
                }

                // The second member with a repeated name is the one reported, and checking stops
                // at the first error.
                if (NameList.Contains(info.Name))
                {
                    error_member = info;
                    ret = 28;
                    break;
                }
                NameList.Add(info.Name);
            }
            return ret;
        }
    }

    /// <summary>
    /// Per Tag Array Type Class
    /// </summary>
    public class OBVEVEL_ArrayInfo : BaseClasses.EditDriver.TagData.ArrayInfo
    {
        /// <summary>
        /// A Maximum Array element(Support up to three dimension)
        /// </summary>
        public const int MAX_ARRAY_DIM = 3;
        /// <summary>
        ///A Constructor
        /// </summary>
        public OBVEVEL_ArrayInfo(bool UseUnicode) : base(UseUnicode) { }

        /// <summary>
        /// Checks the maximum and minimum values of array elements.
        /// </summary>
        protected override bool ChkDimInfoBound(DimensionInfo dinfo)
        {
            // Both bounds must fit in Int32, because the tree view stores the current index of
            // each dimension in an int array.
            if ((dinfo.LowerBound < Int32.MinValue || Int32.MaxValue < dinfo.LowerBound) ||
                (dinfo.UpperBound < Int32.MinValue || Int32.MaxValue < dinfo.UpperBound)) return false;

            return true;
        }

        /// <summary>
        /// Check the Array information
        /// </summary>
        /// <returns>status code</returns>
        public override uint IsValid()
        {
            // Zero dimensions, or more than MAX_ARRAY_DIM, fail with code 25 before the base
            // checks run.
            if (DimensionList.Count == 0 || DimensionList.Count > MAX_ARRAY_DIM) return 25;

            return base.IsValid();
        }
    }

    /// <summary>
    /// Per Tag Sub Data Type Class
    /// </summary>
    public class OBVEVEL_SubRangeInfo : BaseClasses.EditDriver.TagData.SubRangeInfo
    {
        /// <summary>
        /// A Constructor
        /// </summary>
        public OBVEVEL_SubRangeInfo(bool UseUnicode) : base(UseUnicode) { }

        /// <summary>
        /// Support a sub range data type
        /// </summary>
        public override bool IsSupportSubrangeBaseDataType(BaseClasses.EditDriver.Def.TypeID id)
        {
            // These cases override the base class: the first group is always allowed and the
            // second never is, whatever the base would say.
            bool ret = false;
            switch (id)
            {
                case BaseClasses.EditDriver.Def.TypeID.ID_BYTE:
                case BaseClasses.EditDriver.Def.TypeID.ID_USINT:
                case BaseClasses.EditDriver.Def.TypeID.ID_UINT:
                case BaseClasses.EditDriver.Def.TypeID.ID_UDINT:
                    ret = true;
                    break;

                case BaseClasses.EditDriver.Def.TypeID.ID_SINT:
                case BaseClasses.EditDriver.Def.TypeID.ID_INT:
                case BaseClasses.EditDriver.Def.TypeID.ID_DINT:
                case BaseClasses.EditDriver.Def.TypeID.ID_LREAL:
                case BaseClasses.EditDriver.Def.TypeID.ID_LINT:
                case BaseClasses.EditDriver.Def.TypeID.ID_ULINT:
                    ret = false;
                    break;

                default:
                    ret = base.IsSupportSubrangeBaseDataType(id);
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Returns a minimum and maximum value for sub range data type
        /// </summary>
        public override bool GetRange(BaseClasses.EditDriver.Def.TypeID id, out decimal MinLowRange, out decimal MaxHighRange)
        {
            MinLowRange = 0; MaxHighRange = 0;

            // Unsupported types return false with both bounds left at 0.
            if (!IsSupportSubrangeBaseDataType(id)) return false;

            switch (id)
            {
                // USINT is 8 bit, the same range that BYTE gets below.
                case BaseClasses.EditDriver.Def.TypeID.ID_USINT:  MinLowRange = 0; MaxHighRange = 255; break;
                case BaseClasses.EditDriver.Def.TypeID.ID_BYTE:  MinLowRange = 0; MaxHighRange = 0xff; break;
                // UDINT covers the full 32-bit unsigned range, 0 to 4294967295.
                case BaseClasses.EditDriver.Def.TypeID.ID_UDINT: MinLowRange = 0; MaxHighRange = 0xffffffff; break;
                // Every other supported type takes its range from the base class.
                default: return base.GetRange(id, out MinLowRange, out MaxHighRange);
            }
            return true;
        }
    }

    /// <summary>
    /// Tag Per File Class
    ///     For IEC Type definition,       DataTypes[element] is processed from '[0]' by ID number.
    ///     For Non-IEC Type definition,   DataTypes[element + ID_USER_DEFINED_DATA_TYPE_BASEMENT] is processed from '[0]' by ID number.
    /// </summary>
    public class OBVEVEL_TagFile : BaseClasses.EditDriver.TagData.TagFile
    {
        /// <summary>
        /// Pre-Defined Data Types name for MELSEC-Qseries structure
        /// </summary>
        public static string[] PreDefinedStuctureNames = { "TIMER", "RETENTIVETIMER", "COUNTER","LTIMER","LRETENTIVETIMER","LCOUNTER","STRING" };
        /// <summary>
        /// Each row matches PreDefinedStuctureNames by index and holds name/type pairs. The STRING
        /// row instead holds only its length in bytes, so 32 gives a DataSize of 256 bits.
        /// </summary>
        public string[][] PreDefinedStructureMembers = { 
                                                  new string[]{"C","BOOL","S","BOOL","N","WORD"},
                                                  new string[]{"C","BOOL","S","BOOL","N","WORD"},
                                                  new string[]{"C","BOOL","S","BOOL","N","WORD"},
                                                  new string[]{"C","BOOL","S","BOOL","N","DWORD"},
                                                  new string[]{"C","BOOL","S","BOOL","N","DWORD"},
                                                  new string[]{"C","BOOL","S","BOOL","N","DWORD"},
														new string[]{"32"} 
															
                                                 };

        /// <summary>
        /// Non -supported data types for MELSEC plc address
        /// </summary>
        public static string[] NonSupportedDataTypes = { "POINTER", "LREAL", "WSTRING" };

        /// <summary>
        /// A Constructor
        /// </summary>
        public OBVEVEL_TagFile(bool UseUnicode) : base(UseUnicode)
        {
            // The built-in timer, counter and string types are added as soon as a tag file is
            // created, so they exist before any user types are loaded.
            SetDefaultPreDefinedDataTypes();
        }

        public override bool IsSuportScopeInfo { get { return false; } }


        /// <summary>
        /// New TagInfo Object 
        /// </summary>
        public override BaseClasses.EditDriver.TagData.TagInfo NewTagInfoHelper()
        {
            return new OBVEVEL_TagInfo(_UseUnicode);
        }

        /// <summary>
        /// Returns the check status of the TagInfo information
        /// </summary>
        public override uint IsValidTagInfo(BaseClasses.EditDriver.TagData.TagInfo info, bool OverWrite)
        {
            // Base checks come first; the PLC address check runs only on tags that already pass
            // them.
            uint ret = base.IsValidTagInfo(info, OverWrite);
            if (ret != BaseClasses.EditDriver.UPIError.NO_ERROR) return ret;

            //Check the conflict about PLC address.
            if (IsPLCAddress(info.Name))
                return 9;

            return BaseClasses.EditDriver.UPIError.NO_ERROR;
        }


        /// <summary>
        /// New User-Defined Data Type(TagDataType) Object
        /// </summary>
        public override BaseClasses.EditDriver.TagData.TagDataType NewTagDataTypeHelper()
        {
            return new OBVEVEL_TagDataType(IsUseUnicodeString);
        }

        /// <summary>
        /// Returns the check status of the TagDataType information
        /// </summary>
        /// <param name="DataType">A TagDataType object</param>
        public override uint IsValidDataType(BaseClasses.EditDriver.TagData.TagDataType DataType, bool OverWrite)
        {
            uint ret = base.IsValidDataType(DataType, OverWrite);
            if (ret != BaseClasses.EditDriver.UPIError.NO_ERROR) return ret;

            if (DataType.MemberList != null)
            {
                // No check for pre-defined structure members.
                for (int i = 0; i < PreDefinedStuctureNames.Length; i++)
                {
                    if (PreDefinedStuctureNames[i] == DataType.Name) return BaseClasses.EditDriver.UPIError.NO_ERROR;
                }
                // Check uniqueness with PLC Address name.
                foreach (BaseClasses.EditDriver.TagData.TagInfo member in DataType.MemberList)
                {
                    // The first member name that parses as a device address fails the whole type
                    // with code 30.
                    if (IsPLCAddress(member.Name))
                        return 30;
                }
            }

            return BaseClasses.EditDriver.UPIError.NO_ERROR;
        }

        /// <summary>
        /// Returns if member types of prey type data are previously declared.
        /// </summary>
        /// <param name="DataTypeList">A list of TaDataType</param>
        /// <param name="DataType">A TaDataType object to check.</param>
        protected override bool IsChildDataTypeAdded(ArrayList DataTypeList, BaseClasses.EditDriver.TagData.TagDataType DataType)
        {
            // A type with no member list has no child types to wait for, so it counts as ready.
            if (DataType.MemberList != null)
            {
                bool ret = true;
                foreach (BaseClasses.EditDriver.TagData.TagInfo info in DataType.MemberList)
                {
                    // Basic and built-in member types are always available; only user types need
                    // to appear earlier in DataTypeList.
                    if (!IsBaseDataType(info.Type) && !IsPreDefinedDataTypes(info.TypeName))
                    {
                        // An empty list can never hold the needed child type, so the check fails
                        // at once.
                        if (DataTypeList.Count == 0) return false;
                        foreach (BaseClasses.EditDriver.TagData.TagDataType chInfo in DataTypeList)
                        {
                            if (chInfo.Name.CompareTo(info.TypeName) == 0)
                            {
                                ret = true;
                                break;
                            }
                            // This stays false until a name matches; a match breaks out of the
                            // loop, so ret is true only when a match was found.
                            ret = false;
                        }
                        if (!ret) return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Check Pre-Defined data types list.
        /// </summary>
        public bool IsPreDefinedDataTypes(string strName)
        {
            for (int i = 0; i < PreDefinedStuctureNames.Length; i++)
            {
                if (PreDefinedStuctureNames[i] == strName) return true;
            }
            return false;
        }

        /// <summary>
        /// Make Pre-Defined data types
        /// </summary>
        public void SetDefaultPreDefinedDataTypes()
        {
            for (int i = 0; i < PreDefinedStuctureNames.Length; i++)
            {
                BaseClasses.EditDriver.TagData.TagDataType DataType = NewTagDataTypeHelper();
                DataType.Name = PreDefinedStuctureNames[i];

                // Any built-in name starting with "STRING" is set up as a string sized from its
                // row; all others become structures.
                if (PreDefinedStuctureNames[i].Length >= 6 && PreDefinedStuctureNames[i].Substring(0, 6) == "STRING")
                {
                    DataType.Type = (uint)BaseClasses.EditDriver.TagData.TagDataType.TypeID.ID_STRING;
                    DataType.DataSize = uint.Parse(PreDefinedStructureMembers[i][0]) * 8;
                }
                else
                {
                    DataType.Type = (uint)BaseClasses.EditDriver.TagData.TagDataType.TypeID.ID_STRUCT;
                    BaseClasses.EditDriver.TagData.StructureInfo SubInfo = DataType.CreateSubInfo(BaseClasses.EditDriver.TagData.TagDataType.TypeID.ID_STRUCT) as BaseClasses.EditDriver.TagData.StructureInfo;
                    SubInfo.AdditionalInfo = 0;

                    ArrayList MemberList = new ArrayList();
                    // Members are read in pairs, name then type, so each row must have an even
                    // length.
                    for (int j = 0; j < PreDefinedStructureMembers[i].Length; j += 2)
                    {
                        BaseClasses.EditDriver.TagData.TagInfo info = NewTagInfoHelper();
                        info.Name = PreDefinedStructureMembers[i][j];
                        info.TypeName = PreDefinedStructureMembers[i][j + 1];

                        // This assumes every member type name is a basic type.
                        info.Type = (uint)BaseClasses.EditDriver.TagData.TagDataType.GetBaseDataTypeID(info.TypeName, true);
                        MemberList.Add(info);
                    }
                    SubInfo.MemberList = MemberList;
                    DataType.SubInfo = SubInfo;
                }

                // The last argument is false, so these types are added without overwriting.
                AddTagDataType(DataType, GetAddressInfoList(DataType), false);
            }
        }

        /// <summary>
        /// A Checker for non-supported data types
        /// </summary>
        /// <param name="DataTypeName">Data type name</param>
        /// <returns>If non-supported data type, returns is true</returns>
        public static bool IsNonSupportedDataType(string DataTypeName)
        {
            foreach (string name in NonSupportedDataTypes)
            {
                if (DataTypeName == name) return true;
            }
            return false;
        }

        private BaseClasses.EditDriver.IDriverAPIs _DrvAPIs;

        /// <summary>
        /// An interface of the driver DLL 
        /// </summary>
        private BaseClasses.EditDriver.IDriverAPIs GetDriverAPIs()
        {
            // The interface is fetched on first use and then cached for later calls.
            if (_DrvAPIs == null) _DrvAPIs = DriverAPIs;
            return _DrvAPIs;
        }
        /// <summary>
        /// A Checker for PLC address
        /// </summary>
        /// <param name="DeviceAddr">PLC address Name</param>
        /// <returns>If PLC address, returns is true</returns>
        public bool IsPLCAddress(string DeviceAddr)
        {
            // The buffer is sized by GetAddressInfoSize and only receives the parse result; its
            // contents are not used here.
            byte[] DeviceInfo = new byte[GetAddressInfoSize()];

            // The process CPU flag is cleared from Model before parsing. The name is tried with
            // the last argument set to true and then to false, and it counts as an address if
            // either call succeeds.
            if (GetDriverAPIs().StringToDeviceItem((ushort)(Model & ~MELSEC_Def.CPU_TYPE_PROCESS), DeviceAddr, ref DeviceInfo, true) == BaseClasses.EditDriver.UPIError.NO_ERROR ||
                GetDriverAPIs().StringToDeviceItem((ushort)(Model & ~MELSEC_Def.CPU_TYPE_PROCESS), DeviceAddr, ref DeviceInfo, false) == BaseClasses.EditDriver.UPIError.NO_ERROR)
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Tag Data Control Class
    /// 
    /// </summary>
    public class OBVEVEL_DriverTagData : BaseClasses.EditDriver.TagData.DriverTagData
    {
        /// <summary>
        /// A Constructor
        /// </summary>
        public OBVEVEL_DriverTagData(uint MyPlcCode, bool UseUnicode, DriverProperty dp) : base(MyPlcCode, UseUnicode, dp) { }
        /// <summary>
        /// New TagFile Object 
        /// </summary>
        public override BaseClasses.EditDriver.TagData.TagFile NewTagFileHelper() { return new OBVEVEL_TagFile(_UseUnicode); }
    }
}
