// Stand-in for the DTM GUI library: the DTM's parameters as the screen edits and applies them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ISFDTTEMPLATE4Lib;

namespace JaldeMex.DtmGuiLibrary
{
    public interface IParameterData
    {
        int GetParameterHandle();
        string GetControlString();
        void SetControlString(string value);
    }

    /// <summary>One DTM parameter and its pending edit.</summary>
    public class ParameterData : IParameterData
    {
        private readonly IisFdtParameterHandler4 handler;
        private string edit;

        internal ParameterData(IisFdtParameterHandler4 handler, string parameterId, int handle)
        {
            this.handler = handler;
            ParameterId = parameterId;
            ParameterHandle = handle;
        }

        /// <summary>Raised by an edit and when the edit is applied.</summary>
        public event EventHandler Changed;

        public int ParameterHandle { get; }
        public string ParameterId { get; }
        public string Label => handler.GetParameterLabel(ParameterHandle);
        public bool IsChanged { get; private set; }
        public bool IsReadOnly => handler.IsParameterReadOnly(ParameterHandle);

        public int GetParameterHandle()
        {
            return ParameterHandle;
        }

        public bool GetEnumEntries(out string[] values, out string[] labels)
        {
            return handler.GetParameterEnumEntries(ParameterHandle, out values, out labels);
        }

        /// <summary>The edited value while changed, else the DTM's value ("" for null).</summary>
        public string GetControlString()
        {
            return IsChanged ? edit : DtmString();
        }

        public void SetControlString(string value)
        {
            edit = value;
            IsChanged = value != DtmString();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        internal void Apply()
        {
            handler.SetParameterValue(ParameterHandle, GetControlString());
            IsChanged = false;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private string DtmString()
        {
            return Convert.ToString(handler.GetParameterValue(ParameterHandle), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The screen's view of the DTM's parameters: one ParameterData per id.</summary>
    public class DataManagement
    {
        private readonly IisFdtParameterHandler4 handler;
        private readonly Dictionary<string, ParameterData> parameters = new Dictionary<string, ParameterData>();

        public DataManagement(IisFdtParameterHandler4 handler)
        {
            this.handler = handler;
        }

        /// <summary>False (and null) when the DTM has no such parameter.</summary>
        public bool GetParameterData(string id, out ParameterData data)
        {
            if (!parameters.TryGetValue(id, out data))
            {
                int handle = handler.GetParameterHandle(id);
                if (handle < 0) return false;
                parameters[id] = data = new ParameterData(handler, id, handle);
            }
            return true;
        }

        public List<ParameterData> GetChangedParameterData()
        {
            return parameters.Values.Where(p => p.IsChanged).ToList();
        }

        /// <summary>Writes each edit to the DTM; they are no longer changed.</summary>
        public void ApplyChanges(List<ParameterData> list, out bool applied)
        {
            foreach (ParameterData data in list) data.Apply();
            applied = true;
        }
    }
}
