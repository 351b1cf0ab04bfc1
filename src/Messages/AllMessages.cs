using torneTec.Common.MessageHandler;

namespace torneTec.Common.PropertyConfiguration.Messages
{
    /// <summary>
    /// Message: Validation failed because parameter is too short
    /// </summary>
    public class ValidationErrorTextLength : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="paramName">Name of parameter</param>
        /// <param name="minValue">Min text length</param>
        public ValidationErrorTextLength(object paramName, object minValue)
            : base(Severity.Error)
        {
            // All messages in this file share the module name and the numbers 201/11; only
            // MessageCode tells them apart, so each code must stay unique within that pair.
            base.ModuleName = PropertyConfigurator.ModuleName;
            base.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            base.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            base.MessageCode = 17;
            base.DialogFormat = DialogFormat.Ok;
            // Parameters are added in order, so paramName is the first argument and minValue the
            // second when the message text is formatted.
            base.AddParameter(paramName);
            base.AddParameter(minValue);
        }
    }

    /// <summary>
    /// Message: Validation failed because not in min/max range
    /// </summary>
    public class ValidationErrorMinMaxLeftOpen : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="paramName">Name of parameter</param>
        /// <param name="minValue">Min value</param>
        /// <param name="maxValue">Max value</param>
        /// <param name="paramValue">Parameter value</param>        
        public ValidationErrorMinMaxLeftOpen(object paramName, object minValue, object maxValue, object paramValue)
            : base(Severity.Error)
        {
            // Code 18 takes the same four values as codes 19 and 20, but a different code selects
            // a different message text.
            base.ModuleName = PropertyConfigurator.ModuleName;
            base.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            base.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            base.MessageCode = 18;
            base.DialogFormat = DialogFormat.Ok;
            // Order here is name, min, max, value; the constructor with code 20 puts the value
            // first, so the two are not interchangeable.
            base.AddParameter(paramName);
            base.AddParameter(minValue);
            base.AddParameter(maxValue);
            base.AddParameter(paramValue);
        }
    }

    /// <summary>
    /// Message: Validation failed because not in min/max range
    /// </summary>
    public class ValidationErrorMinMaxRightOpen : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="paramName">Name of parameter</param>
        /// <param name="minValue">Min value</param>
        /// <param name="maxValue">Max value</param>
        /// <param name="paramValue">Parameter value</param>        
        public ValidationErrorMinMaxRightOpen(object paramName, object minValue, object maxValue, object paramValue)
            : base(Severity.Error)
        {
            base.ModuleName = PropertyConfigurator.ModuleName;
            base.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            base.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            base.MessageCode = 19;
            base.DialogFormat = DialogFormat.Ok;
            base.AddParameter(paramName);
            base.AddParameter(minValue);
            base.AddParameter(maxValue);
            base.AddParameter(paramValue);
        }
    }

    /// <summary>
    /// Message: Validation failed because not in min/max range
    /// </summary>
    public class ValidationErrorMinMaxLefRightOpen : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="paramValue">Parameter value</param>        
        /// <param name="paramName">Name of parameter</param>
        /// <param name="minValue">Min value</param>
        /// <param name="maxValue">Max value</param>
        public ValidationErrorMinMaxLefRightOpen(object paramValue, object paramName, object minValue, object maxValue)
            : base(Severity.Error)
        {
            // Unlike codes 18 and 19, this message receives paramValue as its first parameter.
            base.ModuleName = PropertyConfigurator.ModuleName;
            base.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            base.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            base.MessageCode = 20;
            base.DialogFormat = DialogFormat.Ok;
            // Parameter order follows the constructor signature, which starts with paramValue, not
            // paramName.
            base.AddParameter(paramValue);
            base.AddParameter(paramName);
            base.AddParameter(minValue);
            base.AddParameter(maxValue);
        }
    }

    /// <summary>
    /// Message: Failed to create an adapter instance
    /// </summary>
    public class FailCreateAdapterInstance : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pluginTypeName">Plugin type name</param>        
        public FailCreateAdapterInstance(object pluginTypeName)
            : base(Severity.Error)
        {
            base.ModuleName = PropertyConfigurator.ModuleName;
            base.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            base.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            base.MessageCode = 21;
            // Details format, unlike the Ok format used by the validation messages above.
            base.DialogFormat = DialogFormat.Details;
            base.AddParameter(pluginTypeName);
        }
    }

    /// <summary>
    /// Message: parameter list is null or empty
    /// </summary>
    public class EmptyParameterList : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EmptyParameterList()
            : base(Severity.Error)
        {
            // No parameters are added, so the message text cannot refer to any argument.
            base.ModuleName = PropertyConfigurator.ModuleName;
            base.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            base.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            base.MessageCode = 22;
            base.DialogFormat = DialogFormat.Details;
        }
    }

    /// <summary>
    /// Message: Try to lookup the adapter plugins
    /// </summary>
    public class LookUpAdapterPlugins2 : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LookUpAdapterPlugins2()
            : base(Severity.Information)
        {
            // The only message in this file with Information severity; the others are errors.
            base.ModuleName = PropertyConfigurator.ModuleName;
            base.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            base.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            base.MessageCode = 23;
            base.DialogFormat = DialogFormat.Details;
        }
    }

    /// <summary>
    /// Message: Plugin type has more then one DataSourceAdapterPlugin attribute
    /// </summary>
    public class AmbiguousAdapterPluginAttribute : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AmbiguousAdapterPluginAttribute(string type)
            : base(Severity.Error)
        {
            base.ModuleName = PropertyConfigurator.ModuleName;
            base.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            base.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            base.MessageCode = 24;
            base.DialogFormat = DialogFormat.Details;
            base.AddParameter(type);
        }
    }
    /// <summary>
    /// Message: Error in the plugin attribute of a type
    /// </summary>
    public class TypePluginAttributeError : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TypePluginAttributeError(string type)
            : base(Severity.Error)
        {
            base.ModuleName = PropertyConfigurator.ModuleName;
            base.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            base.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            base.MessageCode = 25;
            base.DialogFormat = DialogFormat.Details;
            base.AddParameter(type);
        }
    }

    /// <summary>
    /// Message: Validation failed because parameter is too short
    /// </summary>
    public class ValidationErrorTextLengthLeftOpen2 : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="paramName">Name of parameter</param>
        /// <param name="minValue">Min text length</param>
        /// <param name="maxValue">Max text length</param>
        public ValidationErrorTextLengthLeftOpen2(object paramName, object minValue, object maxValue)
            : base(Severity.Error)
        {
            // Same text-length topic as code 17, but it carries a max length as a third parameter.
            base.ModuleName = PropertyConfigurator.ModuleName;
            base.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            base.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            base.MessageCode = 26;
            base.DialogFormat = DialogFormat.Ok;
            base.AddParameter(paramName);
            base.AddParameter(minValue);
            base.AddParameter(maxValue);
        }
    }
}
