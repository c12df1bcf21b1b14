// Stand-in for the host editor: the tag dialogs that the driver's forms derive from.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData.Control;

namespace BradeVel.BaseClasses.EditDriver.TagData.Form
{
    public class FilterOptionForm : HostDialog
    {
        protected FilterOptionControl _FilterOption;

        public FilterOptionForm()
        {
            Text = "Filter";
            _FilterOption = NewFilterOptionControl();
            AddFill(_FilterOption);
        }

        protected virtual FilterOptionControl NewFilterOptionControl() { return new FilterOptionControl(); }

        public string FilterName { get { return _FilterOption.FilterName; } }
    }

    /// <summary>Imports a tag file into the open one, or exports the open one, on OK.</summary>
    public class TagImportForm : HostDialog
    {
        protected TagImportControl _TagImport;
        public TagFile TagFileObj;

        public TagImportForm()
        {
            Text = "Import/export tags";
            _TagImport = NewTagImportControl();
            AddFill(_TagImport);
            _OKBtn.Click += (s, e) => ImportExport();
        }

        protected virtual TagImportControl NewTagImportControl() { return new TagImportControl(); }

        private void ImportExport()
        {
            try
            {
                if (!_TagImport.IsImport) TagFileObj.Save(_TagImport.FileName);
                else
                {
                    List<string> refused = TagFileObj.Load(_TagImport.FileName);
                    if (refused.Count > 0) MessageHook.Show("Refused:" + Environment.NewLine + string.Join(Environment.NewLine, refused));
                }
            }
            catch (SystemException ex) { MessageHook.Show(ex.Message); }
        }
    }

    /// <summary>The tag dialog.</summary>
    public class TagMainInfoForm : HostDialog
    {
        protected TagMainInfoControl _TagMainInfo;

        public TagMainInfoForm()
        {
            Text = "Tags";
            _TagMainInfo = NewTagMainInfoControl();
            AddFill(_TagMainInfo);
        }

        protected virtual TagMainInfoControl NewTagMainInfoControl() { return new TagMainInfoControl(); }

        public void Initialize(DriverTagData TagData) { _TagMainInfo.Initialize(TagData); }
    }
}
