/*
 * Sets up an array data-type editor. When built with a parent, it allows up to three dimensions
 * and opens both bound columns of the "dgvArrayScale" grid to the full int range. The grid is
 * found by a recursive name search through the child controls. A recursive check reports whether a
 * type, or an array's base type, is user-defined.
 */
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Control.DataGridViewElements;
using BradeVel.BaseClasses.EditDriver.TagData.Control.DataTypes;
using System.ComponentModel;
using System.Windows.Forms;

namespace BradeVel.Drivers.OBVEVEL.TagData.Control.DataTypes
{
    public class OBVEVEL_ArrayDataTypeControl : ArrayDataTypeControl
    {
        private const int OBVEVEL_ARRAY_DIMENSIONS = 3;
        /// <summary>
        /// Both bound columns share these limits, so the low and high cells each accept any int,
        /// for example -5 to 10.
        /// </summary>
        private const int OBVEVEL_ARRAY_MIN_BOUNDS_VALUE = int.MinValue;
        private const int OBVEVEL_ARRAY_MAX_BOUNDS_VALUE = int.MaxValue;
        private IContainer components;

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

        public OBVEVEL_ArrayDataTypeControl(EditDataTypeControl parent)
            : base(parent)
        {
            InitializeComponent();

            MaxDimension = OBVEVEL_ARRAY_DIMENSIONS;
            SetArrayBoundries();
        }

        /// <summary>
        /// Passes a null parent and, unlike the other constructor, leaves MaxDimension and the
        /// bound columns at the base defaults.
        /// </summary>
        public OBVEVEL_ArrayDataTypeControl()
            : base((EditDataTypeControl)null)
        {
            InitializeComponent();
        }

        protected void SetArrayBoundries()
        {
            // If no control with this name exists, the method does nothing.
            DataGridView DGV = ControlGet("dgvArrayScale") as DataGridView;
            if (DGV != null)
            {
                // Column 0 holds the low bound and column 1 the high bound; a column of any other
                // type is left unchanged.
                var Low = DGV.Columns[0] as DGVNumericUpDownColumn;
                if (Low != null)
                {
                    Low.Minimum = OBVEVEL_ARRAY_MIN_BOUNDS_VALUE;
                    Low.Maximum = OBVEVEL_ARRAY_MAX_BOUNDS_VALUE;
                }

                var High = DGV.Columns[1] as DGVNumericUpDownColumn;
                if (High != null)
                {
                    High.Minimum = OBVEVEL_ARRAY_MIN_BOUNDS_VALUE;
                    High.Maximum = OBVEVEL_ARRAY_MAX_BOUNDS_VALUE;
                }
            }
        }

        protected System.Windows.Forms.Control ControlGet(string strName)
        {
            return ControlGetHelper(Controls, strName);
        }

        /// <summary>
        /// Depth-first: each child's descendants are searched before the child's own name is
        /// compared, so a matching descendant wins over a matching parent; returns null when no
        /// control in the tree has the name.
        /// </summary>
        protected System.Windows.Forms.Control ControlGetHelper(ControlCollection ctls, string strName)
        {
            for (int i = 0; i < ctls.Count; i++)
            {
                System.Windows.Forms.Control ctl = ControlGetHelper(ctls[i].Controls, strName);
                if (ctl != null)
                {
                    return ctl;
                }

                else if (ctls[i].Name == strName)
                {
                    return ctls[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Null gives false; an array recurses on its base type, so an array of arrays of a
        /// user-defined type gives true.
        /// </summary>
        private bool ContainsStructure(TagDataType type)
        {
            if (type == null)
            {
                return false;
            }
            if (type.Type == (uint)TagDataType.TypeID.ID_ARRAY)
            {
                // An array is followed through its base type name.
                return ContainsStructure(TagFile.GetDataType((type.SubInfo as ArrayInfo).BaseTypeName));
            }

            else if (type.Type == (uint)DataTypesEnum.USER_DEFINED)
            {
                return true;
            }

            return false;
        }
    }
}
