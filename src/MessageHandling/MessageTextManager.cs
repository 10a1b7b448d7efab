using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using torneTec.Veos.Libraries.VeosCore.Properties;

namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
  /// <summary>
  /// Manager for error message texts.
  /// </summary>
  public class MessageTextManager
  {
    /// <summary>
    /// Set by CollectMessages even when no file was read, so that lookups report "text not found"
    /// rather than "not initialized".
    /// </summary>
    private bool isInitialized;

    /// <summary>Gets the singleton instance of the MessageTextManager.</summary>
    public static MessageTextManager Instance { get; } = new MessageTextManager();

    /// <summary>
    /// The texts are indexed by main module number, then submodule number, then message code.
    /// </summary>
    private readonly Dictionary<int, Dictionary<int, Dictionary<int, string>>> messages = new Dictionary<int, Dictionary<int, Dictionary<int, string>>>();

    private MessageTextManager()
    {
    }

    /// <summary>
    /// Gets the text of a message.
    /// </summary>
    /// <param name="message">Message you want the text of.</param>
    /// <returns>Message text.</returns>
    public string GetMessageText(IVeosBaseMessage message)
    {
      if (!isInitialized)
      {
        return Resources.MessageTextManagerNotInitialized;
      }

      if (message == null)
      {
        return string.Empty;
      }

      // If the modules are known but the code is not, messageText is null, and the not-found
      // text is returned as for an unknown module.
      if (messages.TryGetValue(message.MainModuleNumber, out var mainModule) && mainModule.TryGetValue(message.SubModuleNumber, out var subModule))
      {
        if (subModule.TryGetValue(message.MessageCode, out var messageText))
        {
          // Placeholders are numbered from 1 in parameter order. For example, two parameters "a"
          // and "b" turn "%1 in %2" into "a in b".
          var count = 1;
          foreach (var parameter in message.Parameters)
          {
            // A placeholder followed by a digit is left alone, so %1 does not corrupt %10.
            messageText = Regex.Replace(messageText, "%" + count.ToString(CultureInfo.InvariantCulture) + "(?![0-9])", match => string.Format(CultureInfo.InvariantCulture, "{0}", parameter.Value));
            count++;
          }
        }

        return messageText ?? Resources.MessageTextNotFound;
      }

      return Resources.MessageTextNotFound;
    }

    /// <summary>
    /// Collects all message texts from the *.msgres files in the given folder.
    /// </summary>
    /// <param name="pathToMessagesFolder">Path of the folder the message resource files are stored in.</param>
    public void CollectMessages(string pathToMessagesFolder)
    {
      if (!string.IsNullOrWhiteSpace(pathToMessagesFolder) && Directory.Exists(pathToMessagesFolder))
      {
        foreach (var file in Directory.EnumerateFiles(pathToMessagesFolder, "*.msgres"))
        {
          // A null resolver keeps external entities and DTDs from being fetched while a file
          // loads.
          var doc = new XmlDocument { XmlResolver = null };
          try
          {
            doc.Load(file);
          }
          catch (Exception)
          {
            // A file that cannot be read or parsed is skipped, so one bad file does not stop the
            // others from loading.
            continue;
          }

          var mainModule = doc.SelectSingleNode("/MessageResource/MessageModule/@MainModuleNumber");
          var subModule = doc.SelectSingleNode("/MessageResource/MessageModule/@SubModuleNumber");
          var messageNodes = doc.SelectNodes("/MessageResource/Message");
          if (mainModule != null && subModule != null && messageNodes != null &&
              int.TryParse(mainModule.InnerText, out var mainModuleNumber))
          {
            // Files that share a main or submodule number merge into the same dictionaries; a
            // later file overwrites duplicate IDs.
            if (false == messages.ContainsKey(mainModuleNumber))
            {
              messages[mainModuleNumber] = new Dictionary<int, Dictionary<int, string>>();
            }

            var mainModuleDictionary = messages[mainModuleNumber];
            if (int.TryParse(subModule.InnerText, out var subModuleNumber))
            {
              if (false == mainModuleDictionary.ContainsKey(subModuleNumber))
              {
                mainModuleDictionary[subModuleNumber] = new Dictionary<int, string>();
              }

              var subModuleDictionary = mainModuleDictionary[subModuleNumber];
              foreach (XmlNode messageNode in messageNodes)
              {
                var messageIDNode = messageNode.SelectSingleNode("@ID");
                var messageTextNode = messageNode.SelectSingleNode("MessageBlock/MessageText");
                if (messageIDNode != null && messageTextNode != null)
                {
                  if (int.TryParse(messageIDNode.InnerText, out var messageID))
                  {
                    // When IDs repeat, the last text with that ID wins.
                    subModuleDictionary[messageID] = messageTextNode.InnerText;
                  }
                }
              }
            }
          }
        }
      }   
    
      // This runs even for a missing or blank folder, so the manager then counts as initialized
      // with no texts.
      isInitialized = true;
    }
  }
}
