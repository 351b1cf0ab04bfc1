namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Define a toplevel dialog move facility for another guiding feature the configurator is supposed to 
    /// be embedded in - it is possible to combine horizontal/vertical and invisible/visible location splitters
    /// to an editor like view...
    /// </summary>
    public enum PropertyConfiguratorSplitterOrientation
    {
        /// <summary>
        /// Horizontal move facility (changing height)
        /// </summary>
        Horizontal,
        /// <summary>
        /// Vertical move facility (changing width)
        /// </summary>
        Vertical
    }
}
