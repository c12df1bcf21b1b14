/*
 * Tests the driver's tag file: its predefined types, name checks, the TYPE/TAG line format, and
 * loading and saving. Load writes the given lines to a temporary file and returns the refused
 * lines as "line N: code C". Tag builds a tag through the file's own factory, so the checks run on
 * the driver's tag class.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.Drivers;
using BradeVel.Drivers.OBVEVEL.TagData;
using Xunit;

public class TagDataTests
{
    /// <summary>The tag file as the host gets it from the driver.</summary>
    public static TagFile NewTagFile()
    {
        return new OBVEVEL_DriverTagData(0, false, new DriverProperty { DriverAPIs = new DriverRuntimeAPIs() }).TagFile;
    }

    /// <summary>Loads the lines as a tag file; the refused lines.</summary>
    public static List<string> Load(TagFile file, params string[] lines)
    {
        string path = Path.GetTempFileName();
        File.WriteAllLines(path, lines);
        // The list holds one entry for each refused line, and it is empty when every line was
        // taken.
        return file.Load(path);
    }

    static TagInfo Tag(TagFile file, string name, string type)
    {
        TagInfo tag = file.NewTagInfoHelper();
        tag.Name = name;
        tag.TypeName = type;
        return tag;
    }

    [Fact]
    public void NewTagFileHoldsThePredefinedTypes()
    {
        // The seven predefined types come in this order; the test also checks LTIMER's three
        // members, the 256-byte STRING and the driver's tag class for members.
        TagFile file = NewTagFile();
        List<TagDataType> types = file.DataTypes.Cast<TagDataType>().ToList();
        Assert.Equal(new[] { "TIMER", "RETENTIVETIMER", "COUNTER", "LTIMER", "LRETENTIVETIMER", "LCOUNTER", "STRING" }, types.Select(type => type.Name));
        Assert.Equal("C:BOOL S:BOOL N:DWORD", string.Join(" ", types[3].MemberList.Cast<TagInfo>().Select(member => member.Name + ":" + file.GetTypeName(member.Type))));
        Assert.Equal(256u, types[6].DataSize);
        Assert.Equal("OBVEVEL_TagInfo", types[0].MemberList[0].GetType().Name);
    }

    [Fact]
    public void TagCheckRefusesDeviceNamesAfterTheHostRules()
    {
        TagFile file = NewTagFile();
        // Device-like names are refused with 9 even in lower case ("dy7"), while names that only
        // begin like one ("D", "Dtemp", "X1G") pass. The type is checked before the name, so D100
        // with an unknown type reports the type.
        foreach (string device in new[] { "D100", "M0", "X1F", "SW1A", "dy7" })
            Assert.Equal(9u, file.IsValidTagInfo(Tag(file, device, "INT"), false));
        foreach (string name in new[] { "Pump", "X1G", "D", "Dtemp" })
            Assert.Equal(0u, file.IsValidTagInfo(Tag(file, name, "TIMER"), false));
        Assert.Equal(UPIError.ERR_UNKNOWN_TYPE, file.IsValidTagInfo(Tag(file, "D100", "NOTYPE"), false));
    }

    /// <summary>
    /// Names start with a letter or underscore and hold letters, digits and single inner
    /// underscores. Empty names, "__" and a trailing "_" are refused, non-ASCII letters pass only
    /// with the unicode flag, and 256 characters exceed the limit of 255.
    /// </summary>
    [Theory]
    [InlineData("a1", false, true)]
    [InlineData("_Motor_2", false, true)]
    [InlineData("", false, false)]
    [InlineData("1a", false, false)]
    [InlineData("a__b", false, false)]
    [InlineData("a_", false, false)]
    [InlineData("a-b", false, false)]
    [InlineData("\u00e9t\u00e9", false, false)]
    [InlineData("\u00e9t\u00e9", true, true)]
    public void IecNames(string name, bool unicode, bool valid)
    {
        Assert.Equal(valid, OBVEVEL_TAG_Def.IsValidIECNames(name, 255, OBVEVEL_TAG_Def.TagNameTypes.NAME_TAG, unicode));
        Assert.False(OBVEVEL_TAG_Def.IsValidIECNames(new string('a', 256), 255, OBVEVEL_TAG_Def.TagNameTypes.NAME_DATATYPE, unicode));
    }

    /// <summary>
    /// Array bounds must fit in Int32, with at most three dimensions; a subrange must fit its base
    /// type; a string holds at most 255. A bad member name (29) is reported before a duplicate
    /// (28), and a subrange over INT is refused as an unknown type.
    /// </summary>
    [Theory]
    [InlineData("TYPE,9S,STRUCT,a:INT", UPIError.ERR_INVALID_NAME)]
    [InlineData("TYPE,S,STRUCT,a:INT,1b:INT", 29u)]
    [InlineData("TYPE,S,STRUCT,a:INT,a:INT", 28u)]
    [InlineData("TYPE,S,STRUCT,a:INT,1a:INT,1a:INT", 29u)]
    [InlineData("TYPE,S,STRUCT,a:INT,M10:BOOL", 30u)]
    [InlineData("TYPE,A,ARRAY,INT,0..1,0..1,0..1", 0u)]
    [InlineData("TYPE,A,ARRAY,INT,0..1,0..1,0..1,0..1", 25u)]
    [InlineData("TYPE,A,ARRAY,INT,-2147483648..2147483647", 0u)]
    [InlineData("TYPE,A,ARRAY,INT,0..2147483648", UPIError.ERR_RANGE)]
    [InlineData("TYPE,A,ARRAY,INT,-2147483649..0", UPIError.ERR_RANGE)]
    [InlineData("TYPE,R,SUBRANGE,USINT,0..255", 0u)]
    [InlineData("TYPE,R,SUBRANGE,USINT,0..256", UPIError.ERR_RANGE)]
    [InlineData("TYPE,R,SUBRANGE,UDINT,0..4294967295", 0u)]
    [InlineData("TYPE,R,SUBRANGE,UINT,0..65535", 0u)]
    [InlineData("TYPE,R,SUBRANGE,WORD,0..65536", UPIError.ERR_RANGE)]
    [InlineData("TYPE,R,SUBRANGE,INT,0..1", UPIError.ERR_UNKNOWN_TYPE)]
    [InlineData("TYPE,T,STRING,255", 0u)]
    [InlineData("TYPE,T,STRING,256", UPIError.ERR_STRING_SIZE)]
    public void DataTypeCheck(string line, uint code)
    {
        Assert.Equal(code == 0 ? new string[0] : new[] { "line 1: code " + code }, Load(NewTagFile(), line));
    }

    [Fact]
    public void EmptyStructureIsRefusedAndPredefinedTypesKeepDeviceMembers()
    {
        TagFile file = NewTagFile();
        TagDataType empty = file.NewTagDataTypeHelper();
        empty.Name = "Empty";
        empty.Type = (uint)TagDataType.TypeID.ID_STRUCT;
        empty.SubInfo = empty.CreateSubInfo(TagDataType.TypeID.ID_STRUCT);
        Assert.Equal(27u, file.IsValidDataType(empty, false));
        TagDataType timer = file.GetDataType("TIMER");
        ((TagInfo)timer.MemberList[0]).Name = "D0";
        Assert.Equal(0u, file.IsValidDataType(timer, true));
    }

    [Fact]
    public void TypeNamesAreTheDriversBasicTypesAndTheFilesTypes()
    {
        TagFile file = NewTagFile();
        // The driver's 22 basic names plus the 7 predefined types make 29.
        Assert.Equal(22 + 7, file.GetTypeNames().Count);
        Assert.Contains("DATE_AND_TIME", file.GetTypeNames());
        Assert.Contains("LCOUNTER", file.GetTypeNames());
        Assert.Equal(new[] { true, true, true, false }, new[] { "POINTER", "LREAL", "WSTRING", "INT" }.Select(OBVEVEL_TagFile.IsNonSupportedDataType));
    }

    [Fact]
    public void LoadAddsTypesInDependencyOrderAndReportsRefusedLines()
    {
        TagFile file = NewTagFile();
        string path = Path.GetTempFileName();
        List<string> refused = Load(file,
            "# plant",
            "TYPE,Line,STRUCT,Head:Motor,Speed:Rpm,Name:STRING",
            "TYPE,Motor,STRUCT,Run:BOOL,Count:COUNTER",
            "TYPE,Rpm,SUBRANGE,UINT,0..3000",
            "TYPE,Motors,ARRAY,Motor,1..4",
            "TYPE,Loop,STRUCT,Self:Loop",
            "TAG,Main,Line,main line, west",
            "TAG,Spare,Motors",
            "TAG,D100,INT",
            "TAG,Main,INT",
            "TAG,Lost,NOTYPE",
            "NOTHING");
        Assert.Equal(new[] { "line 6: code 3", "line 9: code 9", "line 10: code 2", "line 11: code 3", "line 12: code 6" }, refused);
        Assert.Equal(new[] { "Motor", "Rpm", "Motors", "Line" }, file.DataTypes.Cast<TagDataType>().Skip(7).Select(type => type.Name));
        // A comment keeps its commas, since everything after the type field belongs to it.
        Assert.Equal("main line, west", ((TagInfo)file.Tags[0]).Comment);
        file.Save(path);
        TagFile again = NewTagFile();
        Assert.Empty(again.Load(path));
        // Saving writes neither predefined types, refused lines nor the comment line, and
        // reloading the result refuses nothing.
        Assert.Equal(File.ReadAllLines(path), new[] {
            "TYPE,Motor,STRUCT,Run:BOOL,Count:COUNTER", "TYPE,Rpm,SUBRANGE,UINT,0..3000", "TYPE,Motors,ARRAY,Motor,1..4",
            "TYPE,Line,STRUCT,Head:Motor,Speed:Rpm,Name:STRING", "TAG,Main,Line,main line, west", "TAG,Spare,Motors" });
    }
}
