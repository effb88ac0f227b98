// Stand-in for the DTM GUI library: runtime interfaces, datatype descriptors, filters and control states.
using System;
using System.ComponentModel;

namespace JaldeMex.DtmGuiLibrary
{
    /// <summary>The host side of a DTM screen.</summary>
    public interface IRuntime
    {
        object GetDtmInterface();
    }

    public interface IOnTheFlyLocalization
    {
        bool UpdateLanguage();
    }

    public class ErrorItem
    {
        public ErrorItem(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }

    public class DatatypeDescriptor
    {
        public string datatypeID;
        public string elementName;

        public string SimpleTypeName { get; protected set; }
    }

    public class DatatypeDescriptorEnum : DatatypeDescriptor
    {
        public DatatypeDescriptorEnum(string simpleTypeName, string[] values, string[] labels, string[] descriptions, string baseTypeName, string datatypeID)
        {
            SimpleTypeName = simpleTypeName;
            Values = values;
            Labels = labels;
            Descriptions = descriptions;
            BaseTypeName = baseTypeName;
            this.datatypeID = datatypeID;
        }

        public string[] Values { get; }
        public string[] Labels { get; }
        public string[] Descriptions { get; }
        public string BaseTypeName { get; }
    }

    public class DatatypeDescriptorStruct : DatatypeDescriptor
    {
    }

    /// <summary>Describes the complex datatypes of parameters.</summary>
    public interface IComplexDatatype
    {
        ErrorItem GetParameterComplexDatatype(int parameterHandle, out DatatypeDescriptor datatypeDescriptor);
        ErrorItem GetNestedComplexDatatype(int parameterHandle, String datatypeID, out DatatypeDescriptor datatypeDescriptor);
        ErrorItem GetDatatypeSimplified(int parameterHandle, out String datatype, out bool isSimple);
        ErrorItem GetLabel(DatatypeDescriptorStruct dts, string elementName, out string label);
    }

    /// <summary>Lets a dc control take its datatype (for instance its enum entries) from code.</summary>
    public class CustomDataFilter : Component
    {
        protected IParameterData DataConnector { get; private set; }

        public virtual void SetDataConnector(IParameterData dataConnector)
        {
            DataConnector = dataConnector;
        }

        public virtual IComplexDatatype GetDatatypeInterface()
        {
            return null;
        }

        public virtual DatatypeDescriptor GetComplexDatatype()
        {
            return null;
        }
    }

    public enum ControlState { Normal, Hide }

    public enum ValueState { Cat3 }

    public enum ToolTipState { NoToolTip, Cat3 }

    public enum ParameterDataState { NoError, Hide, Cat2 }

    /// <summary>Returned by an OnControlEvent handler to show a message at the control.</summary>
    public class StatesOverride
    {
        public StatesOverride(ControlState controlState, ValueState valueState, ToolTipState toolTipState, ParameterDataState parameterDataState, string message)
        {
            ControlState = controlState;
            ValueState = valueState;
            ToolTipState = toolTipState;
            ParameterDataState = parameterDataState;
            Message = message;
        }

        public ControlState ControlState { get; }
        public ValueState ValueState { get; }
        public ToolTipState ToolTipState { get; }
        public ParameterDataState ParameterDataState { get; }
        public string Message { get; }
    }

    public delegate StatesOverride DtmControlEventHandler(object sender, EventArgs e);

    public class DtmEventArg : EventArgs
    {
        private readonly bool isUpdateValue;

        public DtmEventArg(bool isUpdateValue, string value)
        {
            this.isUpdateValue = isUpdateValue;
            Value = value;
        }

        public bool IsUpdateValue()
        {
            return isUpdateValue;
        }

        public string Value { get; }
    }
}
