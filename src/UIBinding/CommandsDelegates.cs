namespace UIBinding
{
    /// <summary>
    /// Base method for Binding Command (Behaviour)
    /// </summary>
    public delegate void Command();

    /// <summary>
    /// Base method for Binding Command (Behaviour)
    /// </summary>
    public delegate void ParamsCommand(object[] param);

    /// <summary>
    /// This method should be called by the Model when any property of the Model has been changed
    /// </summary>
    public delegate void NotifyPropertyChanged();

}
