using System.ComponentModel; // for ComponentResourceManager
using System.Reflection; // for Reflection
using System.Reflection.Emit;
using System.Globalization;

// for MessageHandling
using torneTec.Common.MessageHandler.MessageWrapper; // for Message
using torneTec.Common.PropertyConfiguration.Adapter;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Class implementing the adapter plugin context interface.
    /// </summary>
    internal sealed class PropertyConfiguratorContext : IPropertyConfiguratorContext
    {
        /// <summary>
        /// Language and message sink are fixed at construction; the class exposes them read-only,
        /// so a different culture or wrapper needs a new context.
        /// </summary>
        private CultureInfo language;
        private IMessageWrapper messageWrapper;
    
        /// <summary>
        /// Stays null when the two-argument constructor is used, so callers of Configurator must
        /// cope with a context that has no owning configurator.
        /// </summary>
        private PropertyConfigurator configurator;

        /// <summary>
        /// Constructor of <see cref="PropertyConfiguratorContext"/>
        /// </summary>
        /// <param name="language">Language in which Messages are to be displayed</param>
        /// <param name="messageWrapper"><see cref="IMessageWrapper"/> to which messages are to be sent</param>
        public PropertyConfiguratorContext(CultureInfo language, IMessageWrapper messageWrapper)
            : this(null, language, messageWrapper)
        {
        }

        /// <summary>
        /// Stores the arguments as given without checking them; a null messageWrapper is only
        /// noticed when something tries to submit a message through it.
        /// </summary>
        public PropertyConfiguratorContext(PropertyConfigurator configurator, CultureInfo language, IMessageWrapper messageWrapper)
        {
            this.configurator = configurator;
            this.language = language;
            this.messageWrapper = messageWrapper;
        }

        #region implementation of the IPropertyConfiguratorContext
      
        /// <summary>
        /// Gets the current <see cref="System.Globalization.CultureInfo"/>
        /// </summary>
        public CultureInfo Language
        {
            get
            {
                return this.language;
            }
        }

        /// <summary>
        /// Gets the current <see cref="IMessageWrapper"/> to send messages to.
        /// </summary>
        public torneTec.Common.MessageHandler.MessageWrapper.IMessageWrapper MessageWrapper
        {
            get
            {
                return this.messageWrapper;
            }
        }

        /// <summary>
        /// Gets the <see cref="PropertyConfigurator"/> using this instance of <see cref="IPropertyConfiguratorContext"/>
        /// </summary>
        public PropertyConfigurator Configurator
        {
            get
            {
                return this.configurator;
            }
        }
        #endregion
       
    }
}
