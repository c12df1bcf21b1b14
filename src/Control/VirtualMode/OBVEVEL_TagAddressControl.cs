/*
 * Builds the virtual-mode tree that lists tag addresses, with one row per array element, and sets
 * the column widths and the address column title. SetTreeListViewNodeArrayDimension calls itself
 * once for each array dimension. It shares the EachCurrentNum index counters across those calls,
 * and only the last dimension adds rows. Each row's element can expand into its struct members.
 * The ref flag OverLimit stops every level once a row cannot be added.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using BradeVel.BaseClasses.EditDriver.TagData;
namespace BradeVel.Drivers.OBVEVEL.TagData.Control.VirtualMode
{
    public class OBVEVEL_TagAddressControl : BaseClasses.EditDriver.TagData.Control.VirtualMode.TagAddressControl
    {
        private System.ComponentModel.IContainer components;

        public OBVEVEL_TagAddressControl(uint DriverID) : base(DriverID)
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Recursive Call function for array dim
        /// </summary>
        protected override bool SetTreeListViewNodeArrayDimension(TagInfo StartTagInfo, int CurrentDimensionPos, ArrayInfo DataArrayInfo, TreeListViewItem ParentNode, int[] EachCurrentNum, uint AddressOffsetTop, uint State, ref bool OverLimit)
        {
            ArrayInfo.DimensionInfo _currentdinfo = (ArrayInfo.DimensionInfo)DataArrayInfo.DimensionList[CurrentDimensionPos];

            int _nextpos = CurrentDimensionPos + 1;

            uint AddressOffset = 0;
            uint BaseTagType = 0;

            // Base data Type
            if (!GetBaseTypeForPointerAlias(DataArrayInfo.BaseType, ref BaseTagType)) return false;

            // The bounds are inclusive and the index is a long, so an UpperBound of Int32.MaxValue
            // still ends the loop instead of wrapping.
            for (long i = _currentdinfo.LowerBound; i <= _currentdinfo.UpperBound; i++)
            {
                // The recursive call's return value is ignored, so this flag is the only way a
                // failure deep in the recursion stops the outer loops.
                if (OverLimit == true) return false;
                // Dimensions before the last only recurse, so every element row goes directly
                // under ParentNode as one flat list rather than a nested one.
                if (_nextpos < DataArrayInfo.DimensionList.Count)
                {
                    SetTreeListViewNodeArrayDimension(StartTagInfo, _nextpos, DataArrayInfo, ParentNode, EachCurrentNum, AddressOffsetTop, State, ref OverLimit);
                }
                else
                {
                    // The offset comes from the whole index tuple in EachCurrentNum, which must
                    // hold the current index of every dimension at this point.
                    AddressOffset = UpdateAddressOffsetArrayDimension(AddressOffsetTop, DataArrayInfo, EachCurrentNum);
                    String[] _columnData = new String[GetTreeListViewColumnCount()];
                    _columnData[0] = GetStringArrayDimension(CurrentDimensionPos, EachCurrentNum);
                    _columnData[1] = GetTagTypeString(DataArrayInfo.BaseType);

                    // When address display is off, column 2 stays null.
                    if (GetTreeListViewAddressDisp())
                    {
                        _columnData[2] = GetAddressStringArrayDimension(StartTagInfo, AddressOffset, DataArrayInfo);
                    }

                    TreeListViewItem ret;
                    // A failed SetItem is treated as reaching the row limit.
                    if (!SetItem(BaseTagType, _columnData, ParentNode, out ret))
                    {
                        OverLimit = true;
                        return false;
                    }

                    if (TagFileObj.IsUserDefinedDataType(DataArrayInfo.BaseType))
                    {
                        // User-defined type IDs start at _USER_DEFINED_DATA_TYPE_BASEMENT_, so
                        // subtracting it gives the position in TagFileObj.DataTypes.
                        int index = (int)DataArrayInfo.BaseType - TagDataType._USER_DEFINED_DATA_TYPE_BASEMENT_;
                        TagDataType chkinfo = (TagDataType)((System.Collections.ArrayList)TagFileObj.DataTypes)[index];
                        SetTreeListViewNodeItemsBranch(StartTagInfo, chkinfo, ret, AddressOffset, State | Def.CHECK_STRUCT_PROJECT);
                    }
                }
                // The index wraps back to LowerBound after passing UpperBound, ready for the
                // caller's next element. For [0..1,0..2], the inner pass lists [0,0], [0,1],
                // [0,2], and its index then wraps to 0 before the outer index becomes 1.
                EachCurrentNum[CurrentDimensionPos]++;
                if (_currentdinfo.UpperBound < EachCurrentNum[CurrentDimensionPos]) EachCurrentNum[CurrentDimensionPos] = (int)_currentdinfo.LowerBound;
            }

            return true;
        }
        protected override void InitializeTreeListView()
        {
            base.InitializeTreeListView();

            //****************************************************************************************
            // Decide column size
            //****************************************************************************************
            int size = 150;
            // For width 900 and 3 columns, this gives 300 - 30 = 270, so column 2 gets 300 and the
            // others 270. A single column keeps 150, drops to 120, and is raised back to the 150
            // floor.
            if (TreeListViewObj.Columns.Count > 1) size = TreeListViewObj.Width / TreeListViewObj.Columns.Count;
            size = size - 30;
            if (size < 150) size = 150;
            foreach (ColumnHeader header in TreeListViewObj.Columns)
            {
                if (header.Index == 2) header.Width = size + 30;
                else header.Width = size;
            }

            TreeListViewObj.UpdateView();
            //****************************************************************************************
        }
        /// <summary>
        /// Returns a title of tagname address column
        /// </summary>
        protected override string GetTreeListViewTagNameColumnName()
        {

            // Each call reads the label from the assembly's TagDataString resources.
            System.Resources.ResourceManager TagFileString = new System.Resources.ResourceManager("BradeVel.Drivers.OBVEVEL.TagData.TagDataString", System.Reflection.Assembly.GetExecutingAssembly());
            return TagFileString.GetString("TAG_ADDRESS_COLUMN_LABEL");
        }
    }
}
