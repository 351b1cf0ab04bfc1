/*
 * Builds an error-severity message stamped with PropertyConfigurator's module name and numbers,
 * code 27, and a dialog with technical detail, info detail and clipboard copy.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.PropertyConfiguration.Messages
{
  public class PropertyConfigurationException : BaseMessage
  {
    public PropertyConfigurationException(string ExceptionType, string Remarks, string ExceptionText)
      : base(Severity.Error)
    {
      ModuleName = PropertyConfigurator.ModuleName;
      MainModuleNumber = PropertyConfigurator.MainModuleNumber;
      SubModuleNumber = PropertyConfigurator.SubModuleNumber;
      MessageCode = 27;

      DialogFormat = DialogFormat.TECHNICAL_DETAIL | DialogFormat.INFO_DETAIL | DialogFormat.CLIPBOARD;

      // The exception type, remarks and text are added as parameters in that fixed order.
      AddParameter(ExceptionType);
      AddParameter(Remarks);
      AddParameter(ExceptionText);
    }
  }
}
