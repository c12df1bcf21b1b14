// Stand-in for the host editor: the tag data model (tags, data types, the tag file with its
// checks, loader and saver, and the driver's tag data).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BradeVel.BaseClasses.EditDriver.TagData
{
    /// <summary>Host definitions for the tag screens.</summary>
    public class Def
    {
        /// <summary>Tree state flag: the node lies inside a structure.</summary>
        public const uint CHECK_STRUCT_PROJECT = 0x1;
    }

    public class TagInfo
    {
        private readonly bool m_UseUnicode;
        public string Name = "";
        public string TypeName = "";
        /// <summary>A basic type's Def.TypeID, or a user type's id.</summary>
        public uint Type;
        public string Comment = "";
        public bool HasComment;

        public TagInfo(bool UseUnicode) { m_UseUnicode = UseUnicode; }

        public bool IsUseUnicodeString { get { return m_UseUnicode; } }

        protected virtual TagInfo NewTagInfoHelper() { return new TagInfo(m_UseUnicode); }

        public TagInfo Clone()
        {
            TagInfo info = NewTagInfoHelper();
            info.Name = Name; info.TypeName = TypeName; info.Type = Type; info.Comment = Comment; info.HasComment = HasComment;
            return info;
        }

        public void SetCommentFlag() { HasComment = !string.IsNullOrEmpty(Comment); }
    }

    public class BaseSubDataType
    {
        private readonly bool m_UseUnicode;

        public BaseSubDataType(bool UseUnicode) { m_UseUnicode = UseUnicode; }

        public bool IsUseUnicodeString { get { return m_UseUnicode; } }
    }

    public class StructureInfo : BaseSubDataType
    {
        public ArrayList MemberList = new ArrayList();
        public uint AdditionalInfo;

        public StructureInfo(bool UseUnicode) : base(UseUnicode) { }

        public virtual uint IsValid(out TagInfo error_member)
        {
            error_member = null;
            return UPIError.NO_ERROR;
        }
    }

    public class ArrayInfo : BaseSubDataType
    {
        public class DimensionInfo
        {
            public long LowerBound;
            public long UpperBound;
        }

        public ArrayList DimensionList = new ArrayList();
        public string BaseTypeName = "";
        /// <summary>The id of BaseTypeName, set by the tag file's check.</summary>
        public uint BaseType;

        public ArrayInfo(bool UseUnicode) : base(UseUnicode) { }

        protected virtual bool ChkDimInfoBound(DimensionInfo dinfo) { return true; }

        public virtual uint IsValid()
        {
            if (BaseType == 0) return UPIError.ERR_UNKNOWN_TYPE;
            foreach (DimensionInfo dinfo in DimensionList)
                if (!ChkDimInfoBound(dinfo) || dinfo.LowerBound > dinfo.UpperBound) return UPIError.ERR_RANGE;
            return UPIError.NO_ERROR;
        }

        public long ElementCount
        {
            get { return DimensionList.Cast<DimensionInfo>().Aggregate(1L, (count, dinfo) => count * (dinfo.UpperBound - dinfo.LowerBound + 1)); }
        }
    }

    public class SubRangeInfo : BaseSubDataType
    {
        public string BaseTypeName = "";
        public decimal LowerRange;
        public decimal UpperRange;

        public SubRangeInfo(bool UseUnicode) : base(UseUnicode) { }

        public virtual bool IsSupportSubrangeBaseDataType(EditDriver.Def.TypeID id)
        {
            decimal min, max;
            return Range(id, out min, out max);
        }

        public virtual bool GetRange(EditDriver.Def.TypeID id, out decimal MinLowRange, out decimal MaxHighRange)
        {
            return Range(id, out MinLowRange, out MaxHighRange);
        }

        /// <summary>The value range of each integer type.</summary>
        private static bool Range(EditDriver.Def.TypeID id, out decimal min, out decimal max)
        {
            min = 0;
            switch (id)
            {
                case EditDriver.Def.TypeID.ID_SINT: min = sbyte.MinValue; max = sbyte.MaxValue; return true;
                case EditDriver.Def.TypeID.ID_INT: min = short.MinValue; max = short.MaxValue; return true;
                case EditDriver.Def.TypeID.ID_DINT: min = int.MinValue; max = int.MaxValue; return true;
                case EditDriver.Def.TypeID.ID_LINT: min = long.MinValue; max = long.MaxValue; return true;
                case EditDriver.Def.TypeID.ID_BYTE:
                case EditDriver.Def.TypeID.ID_USINT: max = byte.MaxValue; return true;
                case EditDriver.Def.TypeID.ID_WORD:
                case EditDriver.Def.TypeID.ID_UINT: max = ushort.MaxValue; return true;
                case EditDriver.Def.TypeID.ID_DWORD:
                case EditDriver.Def.TypeID.ID_UDINT: max = uint.MaxValue; return true;
                case EditDriver.Def.TypeID.ID_LWORD:
                case EditDriver.Def.TypeID.ID_ULINT: max = ulong.MaxValue; return true;
            }
            max = 0;
            return false;
        }
    }

    public class TagDataType
    {
        /// <summary>Kinds of user-defined types.</summary>
        public enum TypeID : uint { ID_STRING = 100, ID_ARRAY, ID_STRUCT, ID_SUBRANGE }

        /// <summary>A user type's id is this plus its index in TagFile.DataTypes.</summary>
        public const int _USER_DEFINED_DATA_TYPE_BASEMENT_ = 1000;

        private readonly bool m_UseUnicode;
        public string Name = "";
        /// <summary>The kind, a TypeID.</summary>
        public uint Type;
        /// <summary>Size in bits (STRING).</summary>
        public uint DataSize;
        public BaseSubDataType SubInfo;

        public TagDataType(bool UseUnicode) { m_UseUnicode = UseUnicode; }

        public bool IsUseUnicodeString { get { return m_UseUnicode; } }

        public ArrayList MemberList
        {
            get { StructureInfo info = SubInfo as StructureInfo; return info == null ? null : info.MemberList; }
        }

        public virtual uint GetMaxDataSize4String() { return 255 * 8; }

        public virtual bool IsValidName(string strName, int MaxNameLength)
        {
            return strName.Length > 0 && strName.Length <= MaxNameLength;
        }

        protected internal virtual bool IsSupportBasicDataType(string typename)
        {
            return GetBaseDataTypeID(typename, true) != EditDriver.Def.TypeID.ID_UNKNOWN;
        }

        protected internal virtual bool IsSupportUserDefinedBasementDataType(string typename)
        {
            return Enum.IsDefined(typeof(TypeID), "ID_" + typename);
        }

        protected virtual BaseSubDataType NewStructureInfoHelper() { return new StructureInfo(m_UseUnicode); }

        protected virtual BaseSubDataType NewArrayInfoHelper() { return new ArrayInfo(m_UseUnicode); }

        protected virtual BaseSubDataType NewSubRangeInfoHelper() { return new SubRangeInfo(m_UseUnicode); }

        protected virtual TagDataType NewTagDataTypeHelper() { return new TagDataType(m_UseUnicode); }

        public BaseSubDataType CreateSubInfo(TypeID id)
        {
            switch (id)
            {
                case TypeID.ID_STRUCT: return NewStructureInfoHelper();
                case TypeID.ID_ARRAY: return NewArrayInfoHelper();
                case TypeID.ID_SUBRANGE: return NewSubRangeInfoHelper();
            }
            return null;
        }

        public static EditDriver.Def.TypeID GetBaseDataTypeID(string typename, bool CaseSensitive)
        {
            EditDriver.Def.TypeID id;
            return Enum.TryParse("ID_" + typename, !CaseSensitive, out id) ? id : EditDriver.Def.TypeID.ID_UNKNOWN;
        }
    }

    public class TagFile
    {
        public const int MAX_NAME_LENGTH = 255;
        /// <summary>Bits of each Def.TypeID.</summary>
        private static readonly uint[] BasicSizes = { 0, 1, 1, 8, 8, 16, 32, 64, 8, 16, 32, 64, 8, 16, 32, 64, 32, 64, 32, 64, 16, 32, 64 };

        protected bool _UseUnicode;
        public ArrayList DataTypes = new ArrayList();
        public ArrayList Tags = new ArrayList();
        public IDriverAPIs DriverAPIs;
        public ushort Model;
        /// <summary>The types the driver defines itself; saving leaves them out.</summary>
        public int PreDefinedCount;
        private TagDataType m_Rules;

        public TagFile(bool UseUnicode) { _UseUnicode = UseUnicode; }

        public bool IsUseUnicodeString { get { return _UseUnicode; } }

        public virtual bool IsSuportScopeInfo { get { return true; } }

        public virtual TagInfo NewTagInfoHelper() { return new TagInfo(_UseUnicode); }

        public virtual TagDataType NewTagDataTypeHelper() { return new TagDataType(_UseUnicode); }

        /// <summary>The driver's rules for type names.</summary>
        private TagDataType Rules { get { return m_Rules ?? (m_Rules = NewTagDataTypeHelper()); } }

        public int GetAddressInfoSize() { return 8; }

        public object GetAddressInfoList(TagDataType DataType) { return null; }

        public void AddTagDataType(TagDataType DataType, object AddressInfoList, bool OverWrite)
        {
            int index = DataTypes.IndexOf(GetDataType(DataType.Name));
            if (OverWrite && index >= 0) DataTypes[index] = DataType;
            else DataTypes.Add(DataType);
        }

        public TagDataType GetDataType(string name)
        {
            return DataTypes.Cast<TagDataType>().FirstOrDefault(type => type.Name == name);
        }

        public bool IsBaseDataType(uint type) { return type != 0 && type < TagDataType._USER_DEFINED_DATA_TYPE_BASEMENT_; }

        public bool IsUserDefinedDataType(uint type)
        {
            return type >= TagDataType._USER_DEFINED_DATA_TYPE_BASEMENT_ && type - TagDataType._USER_DEFINED_DATA_TYPE_BASEMENT_ < DataTypes.Count;
        }

        /// <summary>The driver's basic types, then the file's types.</summary>
        public List<string> GetTypeNames()
        {
            return Enum.GetNames(typeof(EditDriver.Def.TypeID)).Select(name => name.Substring(3)).Where(Rules.IsSupportBasicDataType)
                .Concat(DataTypes.Cast<TagDataType>().Select(type => type.Name)).ToList();
        }

        /// <summary>The id of a type name, 0 when the file does not accept it.</summary>
        public uint GetTypeID(string name)
        {
            if (Rules.IsSupportBasicDataType(name)) return (uint)TagDataType.GetBaseDataTypeID(name, true);
            int index = DataTypes.IndexOf(GetDataType(name));
            return index < 0 ? 0 : (uint)(TagDataType._USER_DEFINED_DATA_TYPE_BASEMENT_ + index);
        }

        public string GetTypeName(uint type)
        {
            if (IsBaseDataType(type)) return ((EditDriver.Def.TypeID)type).ToString().Substring(3);
            return IsUserDefinedDataType(type) ? UserType(type).Name : "";
        }

        public TagDataType UserType(uint type) { return (TagDataType)DataTypes[(int)type - TagDataType._USER_DEFINED_DATA_TYPE_BASEMENT_]; }

        /// <summary>Size of a type in bits.</summary>
        public uint GetDataSize(uint type)
        {
            if (IsBaseDataType(type)) return BasicSizes[type];
            if (!IsUserDefinedDataType(type)) return 0;
            TagDataType dt = UserType(type);
            ArrayInfo array = dt.SubInfo as ArrayInfo;
            SubRangeInfo range = dt.SubInfo as SubRangeInfo;
            if (array != null) return (uint)(array.ElementCount * GetDataSize(array.BaseType));
            if (range != null) return GetDataSize(GetTypeID(range.BaseTypeName));
            if (dt.MemberList != null) return (uint)dt.MemberList.Cast<TagInfo>().Sum(member => GetDataSize(member.Type));
            return dt.DataSize;
        }

        public virtual uint IsValidTagInfo(TagInfo info, bool OverWrite)
        {
            if (info.Name.Length == 0) return UPIError.ERR_INVALID_NAME;
            if (!OverWrite && Tags.Cast<TagInfo>().Any(tag => tag.Name == info.Name)) return UPIError.ERR_DUPLICATE_NAME;
            info.Type = GetTypeID(info.TypeName);
            return info.Type == 0 ? UPIError.ERR_UNKNOWN_TYPE : UPIError.NO_ERROR;
        }

        public virtual uint IsValidDataType(TagDataType DataType, bool OverWrite)
        {
            if (!DataType.IsValidName(DataType.Name, MAX_NAME_LENGTH)) return UPIError.ERR_INVALID_NAME;
            if (!OverWrite && GetDataType(DataType.Name) != null) return UPIError.ERR_DUPLICATE_NAME;
            switch ((TagDataType.TypeID)DataType.Type)
            {
                case TagDataType.TypeID.ID_STRUCT:
                    TagInfo error_member;
                    uint ret = ((StructureInfo)DataType.SubInfo).IsValid(out error_member);
                    if (ret != UPIError.NO_ERROR) return ret;
                    foreach (TagInfo member in DataType.MemberList)
                        if ((member.Type = GetTypeID(member.TypeName)) == 0) return UPIError.ERR_UNKNOWN_TYPE;
                    return UPIError.NO_ERROR;
                case TagDataType.TypeID.ID_ARRAY:
                    ArrayInfo array = (ArrayInfo)DataType.SubInfo;
                    array.BaseType = GetTypeID(array.BaseTypeName);
                    return array.IsValid();
                case TagDataType.TypeID.ID_SUBRANGE:
                    SubRangeInfo range = (SubRangeInfo)DataType.SubInfo;
                    EditDriver.Def.TypeID id = TagDataType.GetBaseDataTypeID(range.BaseTypeName, true);
                    decimal min, max;
                    if (!range.IsSupportSubrangeBaseDataType(id)) return UPIError.ERR_UNKNOWN_TYPE;
                    if (!range.GetRange(id, out min, out max) || range.LowerRange < min || max < range.UpperRange || range.UpperRange < range.LowerRange) return UPIError.ERR_RANGE;
                    return UPIError.NO_ERROR;
                case TagDataType.TypeID.ID_STRING:
                    return DataType.DataSize == 0 || DataType.DataSize > DataType.GetMaxDataSize4String() ? UPIError.ERR_STRING_SIZE : UPIError.NO_ERROR;
            }
            return UPIError.ERR_UNKNOWN_TYPE;
        }

        /// <summary>Whether the types a data type uses are in DataTypeList already.</summary>
        protected virtual bool IsChildDataTypeAdded(ArrayList DataTypeList, TagDataType DataType)
        {
            return DataType.MemberList == null || DataType.MemberList.Cast<TagInfo>()
                .All(member => IsBaseDataType(member.Type) || DataTypeList.Cast<TagDataType>().Any(type => type.Name == member.TypeName));
        }

        /// <summary>
        /// Adds a tag file's types, in an order where IsChildDataTypeAdded holds, and its tags.
        /// Returns "line N: code C" for each refused line.
        /// </summary>
        public List<string> Load(string FileName)
        {
            SortedDictionary<int, uint> refused = new SortedDictionary<int, uint>();
            List<KeyValuePair<int, TagDataType>> types = new List<KeyValuePair<int, TagDataType>>();
            List<KeyValuePair<int, TagInfo>> tags = new List<KeyValuePair<int, TagInfo>>();
            string[] lines = File.ReadAllLines(FileName);
            for (int number = 1; number <= lines.Length; number++)
            {
                string[] field = lines[number - 1].Trim().Split(',');
                if (field[0].Length == 0 || field[0][0] == '#') continue;
                TagDataType type = field[0] == "TYPE" && field.Length > 3 ? ParseDataType(field) : null;
                if (type != null) types.Add(new KeyValuePair<int, TagDataType>(number, type));
                else if (field[0] == "TAG" && field.Length > 2)
                {
                    TagInfo info = NewTagInfoHelper();
                    info.Name = field[1];
                    info.TypeName = field[2];
                    info.Comment = string.Join(",", field.Skip(3));
                    info.SetCommentFlag();
                    tags.Add(new KeyValuePair<int, TagInfo>(number, info));
                }
                else refused[number] = UPIError.ERR_FORMAT;
            }
            for (bool added = true; added; )
            {
                added = false;
                foreach (KeyValuePair<int, TagDataType> type in types.ToArray())
                {
                    if (!IsChildDataTypeAdded(DataTypes, type.Value)) continue;
                    types.Remove(type);
                    added = true;
                    uint ret = IsValidDataType(type.Value, false);
                    if (ret == UPIError.NO_ERROR) AddTagDataType(type.Value, GetAddressInfoList(type.Value), false);
                    else refused[type.Key] = ret;
                }
            }
            foreach (KeyValuePair<int, TagDataType> type in types) refused[type.Key] = UPIError.ERR_UNKNOWN_TYPE;
            foreach (KeyValuePair<int, TagInfo> tag in tags)
            {
                uint ret = IsValidTagInfo(tag.Value, false);
                if (ret == UPIError.NO_ERROR) Tags.Add(tag.Value);
                else refused[tag.Key] = ret;
            }
            return refused.Select(line => "line " + line.Key + ": code " + line.Value).ToList();
        }

        /// <summary>A TYPE line's type, null when the line does not parse.</summary>
        private TagDataType ParseDataType(string[] field)
        {
            TagDataType.TypeID kind;
            if (!Rules.IsSupportUserDefinedBasementDataType(field[2]) || !Enum.TryParse("ID_" + field[2], out kind)) return null;
            TagDataType type = NewTagDataTypeHelper();
            type.Name = field[1];
            type.Type = (uint)kind;
            type.SubInfo = type.CreateSubInfo(kind);
            try
            {
                if (kind == TagDataType.TypeID.ID_STRING) type.DataSize = uint.Parse(field[3]) * 8;
                else if (kind == TagDataType.TypeID.ID_STRUCT)
                    foreach (string[] pair in field.Skip(3).Select(member => member.Split(':')))
                    {
                        TagInfo member = NewTagInfoHelper();
                        member.Name = pair[0];
                        member.TypeName = pair[1];
                        member.Type = GetTypeID(pair[1]);
                        type.MemberList.Add(member);
                    }
                else if (kind == TagDataType.TypeID.ID_ARRAY)
                {
                    ArrayInfo array = (ArrayInfo)type.SubInfo;
                    array.BaseTypeName = field[3];
                    foreach (string[] bounds in field.Skip(4).Select(Bounds))
                        array.DimensionList.Add(new ArrayInfo.DimensionInfo { LowerBound = long.Parse(bounds[0]), UpperBound = long.Parse(bounds[1]) });
                }
                else
                {
                    SubRangeInfo range = (SubRangeInfo)type.SubInfo;
                    range.BaseTypeName = field[3];
                    string[] bounds = Bounds(field[4]);
                    range.LowerRange = decimal.Parse(bounds[0]);
                    range.UpperRange = decimal.Parse(bounds[1]);
                }
            }
            catch (SystemException) { return null; }
            return type;
        }

        private static string[] Bounds(string text) { return text.Split(new[] { ".." }, StringSplitOptions.None); }

        /// <summary>Writes the file's own types and its tags in the format Load reads.</summary>
        public void Save(string FileName)
        {
            List<string> lines = new List<string>();
            foreach (TagDataType type in DataTypes.Cast<TagDataType>().Skip(PreDefinedCount))
            {
                string line = "TYPE," + type.Name + "," + ((TagDataType.TypeID)type.Type).ToString().Substring(3);
                ArrayInfo array = type.SubInfo as ArrayInfo;
                SubRangeInfo range = type.SubInfo as SubRangeInfo;
                if (array != null) line += "," + array.BaseTypeName + string.Concat(array.DimensionList.Cast<ArrayInfo.DimensionInfo>().Select(dinfo => "," + dinfo.LowerBound + ".." + dinfo.UpperBound));
                else if (range != null) line += "," + range.BaseTypeName + "," + range.LowerRange + ".." + range.UpperRange;
                else if (type.MemberList != null) line += string.Concat(type.MemberList.Cast<TagInfo>().Select(member => "," + member.Name + ":" + member.TypeName));
                else line += "," + type.DataSize / 8;
                lines.Add(line);
            }
            lines.AddRange(Tags.Cast<TagInfo>().Select(tag => "TAG," + tag.Name + "," + tag.TypeName + (tag.HasComment ? "," + tag.Comment : "")));
            File.WriteAllLines(FileName, lines);
        }
    }

    /// <summary>A driver's tag data: creates and holds its tag file.</summary>
    public class DriverTagData
    {
        protected bool _UseUnicode;
        private readonly uint m_PlcCode;
        public readonly Drivers.DriverProperty Property;
        private TagFile m_TagFile;

        public DriverTagData(uint MyPlcCode, bool UseUnicode, Drivers.DriverProperty dp)
        {
            m_PlcCode = MyPlcCode;
            _UseUnicode = UseUnicode;
            Property = dp;
        }

        public virtual TagFile NewTagFileHelper() { return new TagFile(_UseUnicode); }

        public TagFile TagFile
        {
            get
            {
                if (m_TagFile == null)
                {
                    m_TagFile = NewTagFileHelper();
                    m_TagFile.Model = (ushort)m_PlcCode;
                    m_TagFile.DriverAPIs = Property.DriverAPIs;
                    m_TagFile.PreDefinedCount = m_TagFile.DataTypes.Count;
                }
                return m_TagFile;
            }
        }
    }
}
