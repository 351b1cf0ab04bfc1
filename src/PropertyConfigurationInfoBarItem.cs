using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Item, which can be used in the status bar to provide property configuration information.
    /// </summary>
    public class PropertyConfigurationInfoBarItem
    {
        #region member variables
        private ToolStripStatusLabel statusLabel;
        private string label;
        private string value;
        /// <summary>
        /// Keys are the subscribed handlers; the bool value is never read. Subscribing the same
        /// delegate twice keeps one entry, so it is called only once.
        /// </summary>
        private Dictionary<EventHandler<EventArgs>, bool> visibleChangedHandlers = new Dictionary<EventHandler<EventArgs>, bool>();
        #endregion member variables

        #region constructor
        /// <summary>
        /// Constructor for property configuration information bar item.
        /// </summary>
        /// <param name="text">Info text be displayed.</param>
        public PropertyConfigurationInfoBarItem(string text) : this(string.Empty, text)
        {
        }

        /// <summary>
        /// Constructor for the property configuration information bar item.
        /// If the label are not emtpy the format is '[label]: [value]'.
        /// </summary>
        /// <param name="label">Label for the visibility.</param>
        /// <param name="value">Text to be displayed.</param>
        public PropertyConfigurationInfoBarItem(string label, string value)
        {
            this.label = label;
            this.value = value;
            // The label and value fields must be set before this line, because FormattedText reads
            // them.
            statusLabel = new ToolStripStatusLabel(FormattedText);
            statusLabel.BorderSides = ToolStripStatusLabelBorderSides.All;
            statusLabel.BorderStyle = Border3DStyle.SunkenInner;
            statusLabel.Alignment = ToolStripItemAlignment.Left;
            statusLabel.AutoSize = true;
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            statusLabel.AutoToolTip = true;
            // Spring makes the label take up the free width of the status strip, and AutoToolTip
            // shows the full text when it is cut off.
            statusLabel.Spring = true;
            // The Tag points back to this item, so code that only holds the ToolStripItem can find
            // its wrapper.
            statusLabel.Tag = this;
        }

        #endregion constructor

        #region public 
        /// <summary>
        /// Eventhandler for changing the visibility of the item.
        /// </summary>
        public event EventHandler<EventArgs> VisibleChangedHandler
        {
            add
            {
                lock (visibleChangedHandlers)
                {
                    // The status label event is hooked only when the first handler arrives.
                    if (visibleChangedHandlers.Count == 0)
                    {
                        statusLabel.VisibleChanged += statusLabel_VisibleChanged;
                    }

                    // Indexer assignment rather than Add, so adding a duplicate handler does not
                    // throw.
                    visibleChangedHandlers[value] = true;
                }
            }
            remove
            {
                lock (visibleChangedHandlers)
                {
                    if (visibleChangedHandlers.ContainsKey(value))
                    {
                        visibleChangedHandlers.Remove(value);
                    }

                    // The status label event is unhooked once the last handler has gone.
                    if (visibleChangedHandlers.Count == 0)
                    {
                        statusLabel.VisibleChanged -= statusLabel_VisibleChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Displayed text
        /// </summary>
        public string Text
        {
            get
            {
                // Invoke if statuslabel ownder (dsStatusBar is create)
                if (!InvokeRequired)
                {
                    return statusLabel.Text;
                }
                else
                {
                    // Before the label has an Owner, InvokeRequired is false and the label is read
                    // directly on the calling thread.
                    return this.InvokeThreadSafePropertyGetter<string>(delegate
                    {
                        return statusLabel.Text;
                        });
                }
            }
            set
            {
                // Setting Text clears the label, so the result is the bare value without a "label:
                // " prefix.
                label = string.Empty;
                this.value = value;
                // Invoke if statuslabel ownder (dsStatusBar is create)
                if (!InvokeRequired)
                {
                    UpdateText(FormattedText);
                }
                else
                {
                    // FormattedText is worked out on the calling thread, and only the assignment
                    // runs on the owner's thread.
                    this.InvokeThreadSafePropertySetter(UpdateText, FormattedText);
                }
            }
        }

        /// <summary>
        /// Label for the visibility.
        /// </summary>
        public string Label
        {
            get { return label; }
            set
            {
                label = value;
                // Invoke if statuslabel ownder (dsStatusBar is create)
                if (!InvokeRequired)
                {
                    UpdateText(FormattedText);
                }
                else
                {
                    this.InvokeThreadSafePropertySetter(UpdateText, FormattedText);
                }
            }
        }

        /// <summary>
        /// The value be displayed.
        /// </summary>
        public string Value
        {
            get { return value; }
            set 
            {
                this.value = value;
                // Invoke if statuslabel ownder (dsStatusBar is create)
                if (!InvokeRequired)
                {
                    UpdateText(FormattedText);
                }
                else
                {
                    this.InvokeThreadSafePropertySetter(UpdateText, FormattedText);
                }
            }
        }

        /// <summary>
        /// Textcolor of the item.
        /// </summary>
        public Color ForeColor
        {
            get
            {
                // Invoke if statuslabel ownder (dsStatusBar is create)
                if (!InvokeRequired)
                {
                    return statusLabel.ForeColor;
                }
                else
                {
                    return this.InvokeThreadSafePropertyGetter<Color>(delegate
                    {
                        return statusLabel.ForeColor;
                    });
                }
            }
            set
            {
                // Invoke if Label is create (dsStatusBar is create)
                if (!InvokeRequired)
                {
                    statusLabel.ForeColor = value;
                }
                else
                {
                    // Invoke is synchronous, so the setter returns only after the owner's thread
                    // has applied the colour.
                    this.InvokeThreadSafePropertySetter<Color>((val) =>
                        {
                            statusLabel.ForeColor = val;
                        }, value);
                }
            }
        }

        /// <summary>
        /// Visibility of the view of the item.
        /// </summary>
        public bool Visible
        {
            get 
            {
                if (!InvokeRequired)
                {
                    return statusLabel.Visible;
                }
                    
                return this.InvokeThreadSafePropertyGetter<bool>(delegate
                    {
                        return statusLabel.Visible;
                    });
            }
            set
            {
                if (!InvokeRequired)
                {
                    statusLabel.Visible = value;
                }
                else
                {
                    this.InvokeThreadSafePropertySetter<bool>((val) =>
                    {
                        statusLabel.Visible = val;
                    }, value);
                }
            }
        }

        /// <summary>
        /// Gets the the items of the toolstrip item.
        /// </summary>
        internal ToolStripItem ToolStripItem
        {
            get
            {
                return statusLabel;
            } 
        }
        #endregion public

        #region private 
        /// <summary>
        /// Changes the text of the statuslabel
        /// </summary>
        /// <param name="newText">new text</param>
        private void UpdateText(string newText)
        {

            statusLabel.Text = newText;
        }

        /// <summary>
        /// called when the visbile state is changed. Calls all registered eventhandler.
        /// </summary>
        /// <param name="sender">ToolstripStatuslabel</param>
        /// <param name="e">empty Eventargs</param>
        void statusLabel_VisibleChanged(object sender, EventArgs e)
        {
            lock (visibleChangedHandlers)
            {
                // Handlers run while the lock is held, over a copy of the keys, so a handler may
                // add or remove a handler.
                foreach (EventHandler<EventArgs> key in new List<EventHandler<EventArgs>>(visibleChangedHandlers.Keys))
                {
                    // A handler that throws is ignored, so the handlers after it are still called.
                    try //not all handler are inwoked so that one excepetion doesn't affect all handles a try catch is used
                    {
                        key(this, e);
                    }
                    catch (Exception){ }
                }
            }
        }

        /// <summary>
        /// Thread safe invokation for the getter, so that property grid is not called by a from from another thread then the main thread.
        /// </summary>
        /// <typeparam name="T">return type of the property</typeparam>
        /// <param name="method">The execution methode</param>
        /// <returns>value of the property</returns>
        private T InvokeThreadSafePropertyGetter<T>(PropertyGetter<T> method)
        {
            // This may only be called when Owner is not null, which InvokeRequired guarantees at
            // every call site.
            return (T)this.statusLabel.Owner.Invoke(method);
        }

        /// <summary>
        /// Thread safe invokation for the setter, so that property grid is not called by a from from another thread then the main thread.
        /// </summary>
        /// <typeparam name="T">return type of the method</typeparam>
        /// <param name="method">The execution method</param>
        /// <param name="val">The value</param>
        private void InvokeThreadSafePropertySetter<T>(PropertySetter<T> method, T val)
        {
            this.statusLabel.Owner.Invoke(method, val);
        }

        /// <summary>
        /// gets the formatted statuslabel text string
        /// </summary>
        private string FormattedText
        {
            get
            {
                // For example, label "Port" and value "COM1" give "Port: COM1". An empty label
                // gives just "COM1".
                if (!string.IsNullOrEmpty(this.label))
                {
                    return string.Format("{0}: {1}", label, value);
                }
                else
                {
                    return value;
                }
            }
        }

        /// <summary>
        /// Indicates whether the statusLabel need to be invoked for thread safty.
        /// </summary>
        private bool InvokeRequired 
        {
            // An item not yet added to a ToolStrip has no Owner and is always treated as already
            // on the right thread.
            get { return statusLabel.Owner != null && this.statusLabel.Owner.InvokeRequired; } 
        }
        #endregion private
    }
}
