/*
 * A submitted message adds its display text, recent texts, time and type to the base message, and
 * sits in a parent/child hierarchy. HasErrors and HasWarnings are separate members from
 * IsErrorMessage and IsWarningMessage. A child can be added either as a message that is already
 * submitted or as a base message together with its display text.
 */
using System;
using System.Collections.Generic;

namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
    public interface IVeosSubmittedMessage : IVeosBaseMessage
    {
        string MessageText { get; set; }

        string[] RecentMessageTexts { get; }

        bool IsErrorMessage { get; }

        bool IsWarningMessage { get; }

        DateTime Time { get; }

        IVeosSubmittedMessage Parent { get; }

        IEnumerable<IVeosSubmittedMessage> ChildMessages { get; }

        VeosMessageType MessageType { get; }

        bool HasErrors { get; }

        bool HasWarnings { get; }

        void AddChildMessage(IVeosSubmittedMessage message);

        void AddChildMessage(IVeosBaseMessage message, string messageDisplayText);
    }
}
