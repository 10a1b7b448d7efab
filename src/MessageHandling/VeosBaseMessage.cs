using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
  /// <summary>
  /// Basic message implementation for VEOS logging and error handling.
  /// </summary>
  [Serializable]
  public class VeosBaseMessage : IVeosBaseMessage, IVeosSubmitMessage
  {
    /// <summary>Constructor</summary>
    public VeosBaseMessage()
      : this(Severity.Info)
    {
    }

    /// <summary>Constructor</summary>
    protected VeosBaseMessage(Severity severity)
    {
      // -1 marks a message with no identity; looking it up finds no text unless a resource really
      // defines -1.
      ModuleName = string.Empty;
      MainModuleNumber = -1;
      SubModuleNumber = -1;
      MessageCode = -1;
      Severity = severity;
      DialogFormat = DialogFormat.OK;

      Parameters = new List<IVeosMessageParameter>();
    }

    #region IVeosBaseMessageIF

    /// <inheritdoc />
    public DialogFormat DialogFormat { get; set; }

    /// <inheritdoc />
    public int MainModuleNumber { get; set; }

    /// <inheritdoc />
    public int MessageCode { get; set; }

    /// <inheritdoc />
    public string ModuleName { get; set; }

    /// <inheritdoc />
    public IList<IVeosMessageParameter> Parameters { get; private set; }

    /// <inheritdoc />
    public Severity Severity { get; set; }

    /// <inheritdoc />
    public int SubModuleNumber { get; set; }

    #endregion IVeosBaseMessageIF

    /// <summary>
    /// Creates a new instance with the values of all members. The parameter list is shared with this instance.
    /// </summary>
    /// <returns>Cloned instance</returns>
    public VeosBaseMessage Clone()
    {
      // The parameter list is shared, not copied, so parameters added after cloning show up in
      // both instances.
      return new VeosBaseMessage()
      {
        DialogFormat = DialogFormat,
        MainModuleNumber = MainModuleNumber,
        MessageCode = MessageCode,
        ModuleName = ModuleName,
        Parameters = Parameters,
        Severity = Severity,
        SubModuleNumber = SubModuleNumber,
      };
    }

    #region IVeosSubmitMessageIF
    /// <inheritdoc />
    public IVeosSubmittedMessage Submit()
    {
      // The fallback keeps the return value non-null even if no subscriber set a result.
      return VeosMessageForwarder.Default.Submit(this).SubmittedMessage ?? new VeosSubmittedMessage(this, string.Empty, VeosMessageType.SubmitMessage, null);
    }

    /// <inheritdoc />
    public IVeosSubmittedMessage SubmitWithContext(bool submitAsRootMessage = false)
    {
      var messageForwarder = VeosMessageForwarder.Default;
      // A root submission clears all open contexts on the forwarder; otherwise a nested context is
      // pushed under the current one.
      return submitAsRootMessage
        ? messageForwarder?.SubmitAsRoot(this).SubmittedMessage
          ?? new VeosSubmittedMessage(this, string.Empty, VeosMessageType.SetContext, null)
        : messageForwarder?.OpenNewContextAndSubmit(this).SubmittedMessage
          ?? new VeosSubmittedMessage(this, string.Empty, VeosMessageType.SetContext, null);
    }

    /// <inheritdoc />
    public IVeosSubmittedMessage SubmitAndRemoveContext()
    {
      var messageForwarder = VeosMessageForwarder.Default;
      // The message is submitted inside the context first and the context is closed afterwards, so
      // the message becomes the last child of that context.
      var submittedMessage = messageForwarder?.Submit(this).SubmittedMessage 
        ?? new VeosSubmittedMessage(this, string.Empty, VeosMessageType.RemoveContext, null);
      messageForwarder?.RemoveContext();
      return submittedMessage;
    }

    /// <summary>
    /// Removes the current message context of the default message forwarder.
    /// </summary>
    public static void RemoveContext()
    {
      var messageForwarder = VeosMessageForwarder.Default;
      messageForwarder?.RemoveContext();
    }

    #endregion IVeosSubmitMessageIF

    /// <summary>
    /// Stores a parameter for the messsage.
    /// </summary>
    /// <param name="value">Value of the parameter.</param>
    /// <param name="path">Path the parameter links to.</param>
    protected void AddParameter(object value, string path)
    {
      // Null values are replaced by the shared empty value, which formats as an empty string in
      // message texts.
      var messageParameter = new VeosMessageParameter()
      {
        Value = value ?? VeosMessageParameterValue.Empty,
        ParameterType = ParameterType.PathLink,
        LinkValue = path
      };
      Parameters.Add(messageParameter);
    }

    /// <summary>
    /// Stores a file link to a file for the messsage.
    /// </summary>
    /// <param name="value">Path of the file.</param>
    protected void AddParameterFileLink(string value)
    {
      // Only the file name becomes the visible value; the full path is kept as the link.
      AddParameter(Path.GetFileName(value), value);
    }

    /// <summary>
    /// Stores a folder link to a folder for the message.
    /// </summary>
    /// <param name="value">Path of the folder.</param>
    protected void AddParameterFolderLink(string value)
    {
      // A folder keeps its full path both as the shown value and as the link.
      AddParameter(value, value);
    }

    /// <summary>
    /// Stores a parameter for the message.
    /// </summary>
    /// <param name="value">Value of the parameter.</param>
    /// <param name="guid">Guid the parameter links to.</param>
    protected void AddParameter(object value, Guid guid)
    {
      var messageParameter = new VeosMessageParameter()
      {
        Value = value ?? VeosMessageParameterValue.Empty,
        ParameterType = ParameterType.GuidLink,
        LinkValue = guid
      };
      Parameters.Add(messageParameter);
    }

    /// <summary>
    /// Stores a parameter for the message.
    /// </summary>
    /// <param name="value">Value of the parameter.</param>
    protected void AddParameter(object value)
    {
      var messageParameter = new VeosMessageParameter()
      {
        Value = value ?? VeosMessageParameterValue.Empty,
        ParameterType = ParameterType.Normal,
        LinkValue = null
      };
      Parameters.Add(messageParameter);
    }
  }
}
